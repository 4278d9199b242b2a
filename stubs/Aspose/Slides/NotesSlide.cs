// Stand-in for Aspose.Slides.NotesSlide (not served here): a slide's notes page.
namespace Aspose.Slides
{
    public class NotesSlide : INotesSlide
    {
        internal NotesSlide(TextFrame notesTextFrame)
        {
            NotesTextFrame = notesTextFrame;
        }

        // Null when the notes page has no body text.
        public TextFrame NotesTextFrame { get; }
    }
}
