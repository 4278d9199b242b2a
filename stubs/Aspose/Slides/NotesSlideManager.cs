// Stand-in for Aspose.Slides.NotesSlideManager (not served here).
namespace Aspose.Slides
{
    public class NotesSlideManager
    {
        internal NotesSlideManager(INotesSlide notesSlide)
        {
            NotesSlide = notesSlide;
        }

        // Null for a slide without notes.
        public INotesSlide NotesSlide { get; }
    }
}
