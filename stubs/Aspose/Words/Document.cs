// Stand-in for Aspose.Words.Document (not served here): reads the docx content of a file
// through DocumentFormat.OpenXml.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Words.Drawing;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    public class Document
    {
        private readonly string text;
        private readonly NodeCollection shapes = new NodeCollection();

        public Document(string fileName)
        {
            var settings = new OpenSettings
            {
                // Keeps the wps text box of an mc:AlternateContent and drops its VML copy.
                MarkupCompatibilityProcessSettings = new MarkupCompatibilityProcessSettings(
                    MarkupCompatibilityProcessMode.ProcessAllParts, FileFormatVersions.Office2010)
            };
            using (WordprocessingDocument doc = WordprocessingDocument.Open(fileName, false, settings))
            {
                MainDocumentPart main = doc.MainDocumentPart;
                W.Body body = main.Document.Body;
                // The whole body's paragraphs (tables and text boxes included), as the library gives the
                // text of a node and all its children.
                text = string.Join("\r", body.Descendants<W.Paragraph>().Select(OpenXmlText.Line));

                int pages;
                string pagesText = doc.ExtendedFilePropertiesPart?.Properties?.Pages?.Text;
                PageCount = int.TryParse(pagesText, out pages) ? pages : 1;

                foreach (W.Drawing drawing in body.Descendants<W.Drawing>())
                {
                    var blip = drawing.Descendants<DocumentFormat.OpenXml.Drawing.Blip>().FirstOrDefault();
                    byte[] image = null;
                    if (blip?.Embed != null)
                    {
                        using (Stream s = main.GetPartById(blip.Embed.Value).GetStream())
                        using (var ms = new MemoryStream())
                        {
                            s.CopyTo(ms);
                            image = ms.ToArray();
                        }
                    }
                    string boxText = string.Join("\r", drawing.Descendants<W.Paragraph>().Select(OpenXmlText.Line));
                    shapes.Add(new Shape(image, boxText));
                }
            }
        }

        // From the document's properties (docProps/app.xml); 1 when they do not say.
        public int PageCount { get; }

        public string GetText()
        {
            return text;
        }

        public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep)
        {
            return shapes;
        }
    }
}
