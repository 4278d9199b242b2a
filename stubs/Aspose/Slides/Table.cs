// Stand-in for Aspose.Slides.Table (not served here): a table's rows.
using System.Collections.Generic;
using System.Linq;

namespace Aspose.Slides
{
    public class Table : ITable
    {
        internal Table(IEnumerable<IRow> rows)
        {
            Rows = rows.ToList();
        }

        public List<IRow> Rows { get; }
    }
}
