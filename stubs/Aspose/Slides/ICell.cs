// Stand-in for Aspose.Slides.ICell (not served here).
namespace Aspose.Slides
{
    public interface ICell
    {
        TextFrame TextFrame { get; }
    }
}
