// Stand-in for Aspose.Slides.ISlide (not served here).
using System.Collections.Generic;

namespace Aspose.Slides
{
    public interface ISlide
    {
        List<IShape> Shapes { get; }

        NotesSlideManager NotesSlideManager { get; }
    }
}
