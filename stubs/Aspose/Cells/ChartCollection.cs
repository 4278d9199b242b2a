// Stand-in for Aspose.Cells.Charts.ChartCollection (not served here).
using System.Collections.Generic;

namespace Aspose.Cells.Charts
{
    public class ChartCollection : List<Chart>
    {
    }
}
