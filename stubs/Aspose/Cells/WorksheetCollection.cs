// Stand-in for Aspose.Cells.WorksheetCollection (not served here): the sheets in order.
using System.Collections.Generic;

namespace Aspose.Cells
{
    public class WorksheetCollection : List<Worksheet>
    {
    }
}
