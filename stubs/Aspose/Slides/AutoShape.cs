// Stand-in for Aspose.Slides.AutoShape (not served here): a shape that may hold text.
namespace Aspose.Slides
{
    public class AutoShape : IAutoShape
    {
        internal AutoShape(TextFrame textFrame)
        {
            TextFrame = textFrame;
        }

        // Null for a shape without text.
        public TextFrame TextFrame { get; }
    }
}
