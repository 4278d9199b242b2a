/*
 * Reads a PDF with PdfPig page by page, records the page count on the CountObject and returns each
 * page's text followed by a line break.
 */
using System.Text;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;
using WordCount.Tools;

namespace WordCount
{
    /// <summary>
    /// PDF 取文字：WPS 引擎导出的 PDF 由这里逐页读出。
    /// </summary>
    public class PdfWordCounter
    {
        // 逐页取文字并回报进度；NeedStop 时保留已读部分提前返回。读不了就抛出，由调用方回退。
        public static string ExtractPdfTextStatic(string pdfPath, CountObject co, Progressor<string> progressWatcher)
        {
            StringBuilder sb = new StringBuilder();
            using (PdfDocument pdf = PdfDocument.Open(pdfPath))
            {
                // PageCount holds the full page count even when a stop ends the reading early.
                co.PageCount = pdf.NumberOfPages;
                foreach (Page page in pdf.GetPages())
                {
                    if (progressWatcher.NeedStop) break;
                    progressWatcher.Report("正在读取PDF文字 " + page.Number + " / " + pdf.NumberOfPages);
                    // The line break after each page keeps the last word of one page from joining
                    // the first word of the next when counting.
                    sb.AppendLine(ContentOrderTextExtractor.GetText(page));
                }
            }
            return sb.ToString();
        }
    }
}
