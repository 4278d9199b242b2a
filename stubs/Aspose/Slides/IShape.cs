// Stand-in for Aspose.Slides.IShape (not served here).
namespace Aspose.Slides
{
    public interface IShape
    {
    }
}
