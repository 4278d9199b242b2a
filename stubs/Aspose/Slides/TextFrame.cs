// Stand-in for Aspose.Slides.TextFrame (not served here): the text of a text body, a line a
// paragraph.
namespace Aspose.Slides
{
    public class TextFrame
    {
        internal TextFrame(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
