// Stand-in for Aspose.Slides.Slide (not served here): a slide's shapes and its notes.
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Aspose.Slides
{
    public class Slide : ISlide
    {
        internal Slide(SlidePart part)
        {
            Shapes = ShapesOf(part.Slide.CommonSlideData.ShapeTree);
            INotesSlide notes = null;
            if (part.NotesSlidePart != null)
            {
                // The notes are the text of the notes page's body placeholder.
                P.Shape body = part.NotesSlidePart.NotesSlide.Descendants<P.Shape>().FirstOrDefault(s =>
                    s.Descendants<P.PlaceholderShape>().Any(ph => ph.Type?.Value == P.PlaceholderValues.Body));
                notes = new NotesSlide(body?.TextBody == null ? null : new TextFrame(OpenXmlText.Of(body.TextBody)));
            }
            NotesSlideManager = new NotesSlideManager(notes);
        }

        public List<IShape> Shapes { get; }

        public NotesSlideManager NotesSlideManager { get; }

        // Text shapes, groups and tables of a shape tree or group, in order; other shapes are left out.
        internal static List<IShape> ShapesOf(OpenXmlElement tree)
        {
            var shapes = new List<IShape>();
            foreach (OpenXmlElement e in tree.ChildElements)
            {
                if (e is P.Shape sp)
                    shapes.Add(new AutoShape(sp.TextBody == null ? null : new TextFrame(OpenXmlText.Of(sp.TextBody))));
                else if (e is P.GroupShape group)
                    shapes.Add(new GroupShape(ShapesOf(group)));
                else if (e.Descendants<A.Table>().FirstOrDefault() is A.Table table)
                    shapes.Add(new Table(table.Elements<A.TableRow>().Select(tr => new Row(tr.Elements<A.TableCell>()
                        .Select(tc => new Cell(new TextFrame(OpenXmlText.Of(tc))))))));
            }
            return shapes;
        }
    }
}
