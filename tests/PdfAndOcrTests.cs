/*
 * Checks that OCR adds words from an OFD picture, and that the PDF text path returns every page's
 * text and sets the page count.
 */
using System.IO;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using WordCount;
using WordCount_DRADATO;
using Xunit;
using static TestFiles;

public class PdfAndOcrTests
{
    [Fact]
    public void OcrAddsTheWordsOfAnOfdPicture()
    {
        string path = Ofd("中文", TextPicture("HELLO WORLD"));
        Settings("OCR=1");
        var co = new CountObject { FilePathName = path };
        new OfdCounter().count(co, Quiet);
        Assert.Equal("已统计", co.StatusText1);
        Assert.Equal(2, co.ChineseCharacterCount);
        // Two Chinese come from the text code; HELLO and WORLD, read from the picture because
        // OCR=1, are the 2 words.
        Assert.Equal(2, co.NonAsianWordCount);
    }

    [Fact]
    public void PdfTextAndPageCount()
    {
        var builder = new PdfDocumentBuilder();
        PdfDocumentBuilder.AddedFont font = builder.AddStandard14Font(Standard14Font.Helvetica);
        // Two A4 pages of 595 by 842 points, each with one line of text.
        builder.AddPage(595, 842).AddText("Hello PDF", 12, new PdfPoint(50, 700), font);
        builder.AddPage(595, 842).AddText("Second page", 12, new PdfPoint(50, 700), font);
        string path = NewPath(".pdf");
        File.WriteAllBytes(path, builder.Build());

        var co = new CountObject();
        string text = PdfWordCounter.ExtractPdfTextStatic(path, co, Quiet);
        Assert.Equal(2, co.PageCount);
        Assert.Contains("Hello PDF", text);
        Assert.Contains("Second page", text);
    }
}
