// Stand-in for Aspose.Cells.Worksheet (not served here): a sheet's cells, its drawing's text
// boxes and chart titles, and its header and footer.
using System.Linq;
using Aspose.Cells.Charts;
using Aspose.Cells.Drawing;
using DocumentFormat.OpenXml.Packaging;
using C = DocumentFormat.OpenXml.Drawing.Charts;
using X = DocumentFormat.OpenXml.Spreadsheet;
using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;

namespace Aspose.Cells
{
    public class Worksheet
    {
        internal Worksheet(WorksheetPart part, X.SharedStringItem[] shared)
        {
            foreach (X.Cell cell in part.Worksheet.Descendants<X.Cell>())
            {
                string value;
                if (cell.DataType?.Value == X.CellValues.SharedString)
                    value = shared[int.Parse(cell.CellValue.Text)].InnerText;
                else if (cell.DataType?.Value == X.CellValues.InlineString)
                    value = cell.InlineString?.InnerText;
                else
                    value = cell.CellValue?.Text;
                // This stub stores the raw cell value, so dates and formatted numbers come out
                // unformatted, unlike Aspose StringValue, which applies the number format.
                Cells.Add(cell.CellReference.Value, value);
            }

            DrawingsPart drawings = part.DrawingsPart;
            if (drawings != null)
            {
                foreach (Xdr.Shape shape in drawings.WorksheetDrawing.Descendants<Xdr.Shape>().Where(s => s.TextBody != null))
                    TextBoxes.Add(new TextBox(OpenXmlText.Of(shape.TextBody)));
                foreach (ChartPart chartPart in drawings.ChartParts)
                {
                    C.Title title = chartPart.ChartSpace.GetFirstChild<C.Chart>()?.Title;
                    Charts.Add(new Chart(title == null ? null : new Title(OpenXmlText.Of(title))));
                }
            }

            X.HeaderFooter headerFooter = part.Worksheet.GetFirstChild<X.HeaderFooter>();
            PageSetup = new PageSetup(headerFooter?.OddHeader?.Text, headerFooter?.OddFooter?.Text);
        }

        public Cells Cells { get; } = new Cells();

        public TextBoxCollection TextBoxes { get; } = new TextBoxCollection();

        public ChartCollection Charts { get; } = new ChartCollection();

        public PageSetup PageSetup { get; }
    }
}
