// Stand-in for Aspose.Cells.Workbook (not served here): reads the xlsx content of a file
// through DocumentFormat.OpenXml.
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace Aspose.Cells
{
    public class Workbook
    {
        public Workbook(string fileName)
        {
            // Only xlsx packages open in this stub; Aspose.Cells also opens other formats such as
            // xls.
            using (SpreadsheetDocument doc = SpreadsheetDocument.Open(fileName, false))
            {
                WorkbookPart part = doc.WorkbookPart;
                X.SharedStringItem[] shared = part.SharedStringTablePart?.SharedStringTable.Elements<X.SharedStringItem>().ToArray()
                    ?? new X.SharedStringItem[0];
                foreach (X.Sheet sheet in part.Workbook.Sheets.Elements<X.Sheet>())
                {
                    var sheetPart = part.GetPartById(sheet.Id.Value) as WorksheetPart;
                    if (sheetPart != null) Worksheets.Add(new Worksheet(sheetPart, shared));
                }
            }
        }

        public WorksheetCollection Worksheets { get; } = new WorksheetCollection();
    }
}
