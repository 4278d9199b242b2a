// Stand-in for Aspose.Cells.Charts.Title (not served here): a chart's title text.
namespace Aspose.Cells.Charts
{
    public class Title
    {
        internal Title(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
