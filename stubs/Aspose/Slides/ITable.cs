// Stand-in for Aspose.Slides.ITable (not served here).
using System.Collections.Generic;

namespace Aspose.Slides
{
    public interface ITable : IShape
    {
        List<IRow> Rows { get; }
    }
}
