// Stand-in for Aspose.Slides.Row (not served here): a table row's cells.
using System.Collections.Generic;

namespace Aspose.Slides
{
    public class Row : List<ICell>, IRow
    {
        internal Row(IEnumerable<ICell> cells) : base(cells)
        {
        }
    }
}
