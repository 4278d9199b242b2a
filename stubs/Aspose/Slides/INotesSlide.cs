// Stand-in for Aspose.Slides.INotesSlide (not served here).
namespace Aspose.Slides
{
    public interface INotesSlide
    {
        TextFrame NotesTextFrame { get; }
    }
}
