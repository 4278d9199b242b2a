// Stand-in for Aspose (not served here): reads the text of Office Open XML markup for the
// Words, Cells and Slides stand-ins.
using System.Linq;
using DocumentFormat.OpenXml;

namespace Aspose
{
    internal static class OpenXmlText
    {
        // The paragraphs (w:p or a:p) under an element, one line each.
        public static string Of(OpenXmlElement element)
        {
            return string.Join("\n", element.Descendants().Where(p => p.LocalName == "p").Select(Line));
        }

        // The runs' text (w:t or a:t) of one paragraph, without the text of a text box anchored in it.
        public static string Line(OpenXmlElement paragraph)
        {
            return string.Concat(paragraph.Descendants()
                .Where(t => t.LocalName == "t" && !t.Ancestors().TakeWhile(a => a != paragraph).Any(a => a.LocalName == "txbxContent"))
                .Select(t => t.InnerText));
        }
    }
}
