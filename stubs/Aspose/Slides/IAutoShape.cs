// Stand-in for Aspose.Slides.IAutoShape (not served here).
namespace Aspose.Slides
{
    public interface IAutoShape : IShape
    {
        TextFrame TextFrame { get; }
    }
}
