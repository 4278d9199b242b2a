// Stand-in for Aspose.Cells.Drawing.TextBox (not served here): a text shape of a sheet's drawing.
namespace Aspose.Cells.Drawing
{
    public class TextBox
    {
        internal TextBox(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
