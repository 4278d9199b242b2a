// Stand-in for Aspose.Slides.IRow (not served here): a table row, enumerated cell by cell.
using System.Collections.Generic;

namespace Aspose.Slides
{
    public interface IRow : IEnumerable<ICell>
    {
    }
}
