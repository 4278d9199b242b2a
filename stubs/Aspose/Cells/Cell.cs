// Stand-in for Aspose.Cells.Cell (not served here): a cell's value as text.
namespace Aspose.Cells
{
    public class Cell
    {
        internal Cell(string value)
        {
            StringValue = value;
        }

        public string StringValue { get; }
    }
}
