// Stand-in for Aspose.Slides.Presentation (not served here): reads the pptx content of a file
// through DocumentFormat.OpenXml.
using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml.Packaging;
using P = DocumentFormat.OpenXml.Presentation;

namespace Aspose.Slides
{
    public class Presentation : IDisposable
    {
        public Presentation(string fileName)
        {
            using (PresentationDocument doc = PresentationDocument.Open(fileName, false))
            {
                PresentationPart part = doc.PresentationPart;
                // The slides in the order of the slide list.
                foreach (P.SlideId id in part.Presentation.SlideIdList.Elements<P.SlideId>())
                    Slides.Add(new Slide((SlidePart)part.GetPartById(id.RelationshipId.Value)));
            }
        }

        public List<ISlide> Slides { get; } = new List<ISlide>();

        // The file is read and closed in the constructor, so there is nothing left to release.
        public void Dispose()
        {
        }
    }
}
