// Stand-in for Aspose.Slides.Cell (not served here): a table cell.
namespace Aspose.Slides
{
    public class Cell : ICell
    {
        internal Cell(TextFrame textFrame)
        {
            TextFrame = textFrame;
        }

        public TextFrame TextFrame { get; }
    }
}
