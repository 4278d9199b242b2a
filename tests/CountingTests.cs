/*
 * Runs counters' count() on a CountObject and checks the figures it fills in. Inputs are either a
 * string fed straight to the counting step or a file built on the spot, with OpenXml or as a zip.
 * Count picks the counter from the path through MainForm.counterOf, as the main window does. Tests
 * rewrite config.ini and read log.txt beside the program through TestFiles, so parallel runs are
 * turned off to keep one test's settings out of another's count.
 */
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using WordCount;
using WordCount.Tools;
using WordCount_DRADATO;
using Xunit;
using static TestFiles;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each counter's count() as the main window calls it, on files the tests make.
public class CountingTests
{
    /// <summary>
    /// Counts one file end to end with the Quiet progressor, which drops every progress message.
    /// </summary>
    private static CountObject Count(string path)
    {
        var co = new CountObject { FilePathName = path };
        MainForm.counterOf(path).count(co, Quiet);
        return co;
    }

    // Chinese, non-Asian words, total words, characters, with spaces, paragraphs.
    private static void AssertFigures(CountObject co, int chinese, int nonAsian, int chars, int withSpaces, int paragraphs)
    {
        Assert.Equal("已统计", co.StatusText1);
        // Comparing arrays reports all seven figures on a failure; the Chinese count fills both
        // Chinese fields, and the total is Chinese plus non-Asian words.
        Assert.Equal(new[] { chinese, chinese, nonAsian, chinese + nonAsian, chars, withSpaces, paragraphs },
            new[] { co.ChineseCharacterCount, co.ChineseCharacterCountWithSpace, co.NonAsianWordCount, co.TotalWordCount,
                co.CharacterCount, co.CharacterCountWithSpaces, co.ParagraphCount });
    }

    private class TextCounter : AbstractWordCounter
    {
        public string Text;
        /// <summary>
        /// Returning the string directly lets count() apply its rules with no file reading at all.
        /// </summary>
        public override string extractContent(CountObject co, Progressor<string> progressWatcher) { return Text; }
    }

    [Fact]
    public void CountingRules()
    {
        var counter = new TextCounter { Text = "你好，world 123!" };
        var co = new CountObject();
        counter.count(co, Quiet);
        // 你, 好 and the full-width comma make 3 Chinese; world and 123! make 2 words; 3 + 5 + 3 + 1
        // = 12 characters, 13 with the space.
        AssertFigures(co, 3, 2, 12, 13, 1);

        // Blank lines are no paragraphs; line breaks are no characters; a counted object is skipped.
        counter.Text = "a\u3000b\r\n\r\n  \n日本語、カナ\rx";
        counter.count(co, Quiet);
        AssertFigures(co, 3, 2, 12, 13, 1);
        counter.count(co = new CountObject(), Quiet);
        // The ideographic space splits a from b, so a, b and x are 3 words. 日本語、カナ gives 6
        // Chinese, the kana included. There are 9 characters, or 12 with the ideographic space and
        // the two blanks, and the three non-blank lines make 3 paragraphs.
        AssertFigures(co, 6, 3, 9, 12, 3);
    }

    [Fact]
    public void WriterDocumentOnLibraryRoute()
    {
        string path = NewPath(".dradato");
        using (var doc = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
        {
            // co.PageCount must come from this Pages value, not from the body.
            doc.AddExtendedFilePropertiesPart().Properties = new DocumentFormat.OpenXml.ExtendedProperties.Properties(
                "<Properties xmlns=\"http://schemas.openxmlformats.org/officeDocument/2006/extended-properties\"><Pages>3</Pages></Properties>");
            doc.AddMainDocumentPart().Document = new DocumentFormat.OpenXml.Wordprocessing.Document(
                "<w:document " + W + "><w:body><w:p><w:r><w:t>你好，world 123!</w:t></w:r></w:p><w:p><w:r><w:drawing>"
                + "<wp:inline xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\"><a:graphic " + A + ">"
                + "<a:graphicData uri=\"http://schemas.microsoft.com/office/word/2010/wordprocessingShape\">"
                + "<wps:wsp xmlns:wps=\"http://schemas.microsoft.com/office/word/2010/wordprocessingShape\"><wps:txbx><w:txbxContent>"
                + "<w:p><w:r><w:t>文本框 text</w:t></w:r></w:p></w:txbxContent></wps:txbx></wps:wsp>"
                + "</a:graphicData></a:graphic></wp:inline></w:drawing></w:r></w:p></w:body></w:document>");
        }

        // The document's text holds the text box's; the extras step does not count it again.
        Settings("INCLUDE_EXTRAS=0");
        CountObject co = Count(path);
        Assert.Equal(3, co.PageCount);
        // The first paragraph plus the text box once: 3 + 3 Chinese, 2 + 1 words, 12 + 7
        // characters, 13 + 8 with spaces, and 2 paragraphs.
        AssertFigures(co, 6, 3, 19, 21, 2);

        Settings("INCLUDE_EXTRAS=1");
        AssertFigures(Count(path), 6, 3, 19, 21, 2);
    }

    [Fact]
    public void PresentationShapesGroupsTablesNotes()
    {
        string path = NewPath(".dps");
        string sp(string text) => "<p:sp><p:txBody><a:p><a:r><a:t>" + text + "</a:t></a:r></a:p></p:txBody></p:sp>";
        string tc(string text) => "<a:tc><a:txBody><a:p><a:r><a:t>" + text + "</a:t></a:r></a:p></a:txBody></a:tc>";
        // Slide one has a text shape, a group holding another, and a one-row table inside a
        // graphic frame; slide two has one shape.
        string[] slides =
        {
            sp("标题 one") + "<p:grpSp>" + sp("组内 two") + "</p:grpSp><p:graphicFrame><a:graphic><a:graphicData><a:tbl><a:tr>"
                + tc("甲 a") + tc("乙 b") + "</a:tr></a:tbl></a:graphicData></a:graphic></p:graphicFrame>",
            sp("第二页")
        };
        using (var doc = PresentationDocument.Create(path, DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
        {
            PresentationPart part = doc.AddPresentationPart();
            string ids = "";
            for (int i = 0; i < slides.Length; i++)
            {
                var slide = part.AddNewPart<SlidePart>();
                slide.Slide = new DocumentFormat.OpenXml.Presentation.Slide(
                    "<p:sld " + P + " " + A + "><p:cSld><p:spTree>" + slides[i] + "</p:spTree></p:cSld></p:sld>");
                // Slide ids start at 256, the lowest value the presentation schema allows.
                ids += "<p:sldId id=\"" + (256 + i) + "\" r:id=\"" + part.GetIdOfPart(slide) + "\"/>";
                // Only slide one gets notes, in a body placeholder, so slide two covers a slide
                // without them.
                if (i == 0)
                    slide.AddNewPart<NotesSlidePart>().NotesSlide = new DocumentFormat.OpenXml.Presentation.NotesSlide(
                        "<p:notes " + P + " " + A + "><p:cSld><p:spTree><p:sp><p:nvSpPr><p:cNvPr id=\"2\" name=\"n\"/><p:cNvSpPr/>"
                        + "<p:nvPr><p:ph type=\"body\"/></p:nvPr></p:nvSpPr><p:txBody><a:p><a:r><a:t>备注 notes</a:t></a:r></a:p>"
                        + "</p:txBody></p:sp></p:spTree></p:cSld></p:notes>");
            }
            part.Presentation = new DocumentFormat.OpenXml.Presentation.Presentation(
                "<p:presentation " + P + " " + R + "><p:sldIdLst>" + ids + "</p:sldIdLst></p:presentation>");
        }

        Settings();
        CountObject co = Count(path);
        // One page per slide.
        Assert.Equal(2, co.PageCount);
        // Title, group, two cells, notes and slide two give 2 + 2 + 1 + 1 + 2 + 3 = 11 Chinese and
        // 5 words; 24 characters, 29 with the five spaces, and 6 paragraphs.
        AssertFigures(co, 11, 5, 24, 29, 6);
    }

    [Fact]
    public void SpreadsheetCellsTextBoxesChartsHeaders()
    {
        string path = NewPath(".et");
        const string X = "xmlns:x=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"";
        using (var doc = SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
        {
            WorkbookPart book = doc.AddWorkbookPart();
            book.AddNewPart<SharedStringTablePart>().SharedStringTable = new DocumentFormat.OpenXml.Spreadsheet.SharedStringTable(
                "<x:sst " + X + "><x:si><x:t>单元格</x:t></x:si></x:sst>");
            var sheet = book.AddNewPart<WorksheetPart>();
            var drawing = sheet.AddNewPart<DrawingsPart>();
            drawing.WorksheetDrawing = new DocumentFormat.OpenXml.Drawing.Spreadsheet.WorksheetDrawing(
                "<xdr:wsDr xmlns:xdr=\"http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing\" " + A + "><xdr:twoCellAnchor>"
                + "<xdr:sp><xdr:txBody><a:p><a:r><a:t>文本框</a:t></a:r></a:p></xdr:txBody></xdr:sp></xdr:twoCellAnchor></xdr:wsDr>");
            drawing.AddNewPart<ChartPart>().ChartSpace = new DocumentFormat.OpenXml.Drawing.Charts.ChartSpace(
                "<c:chartSpace xmlns:c=\"http://schemas.openxmlformats.org/drawingml/2006/chart\" " + A + "><c:chart><c:title><c:tx><c:rich>"
                + "<a:p><a:r><a:t>图表 title</a:t></a:r></a:p></c:rich></c:tx></c:title></c:chart></c:chartSpace>");
            // A1 refers to shared string 0, B1 is inline and A2 is a bare number; the header
            // splits into &L, &C and &R sections.
            sheet.Worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet("<x:worksheet " + X + "><x:sheetData><x:row r=\"1\">"
                + "<x:c r=\"A1\" t=\"s\"><x:v>0</x:v></x:c><x:c r=\"B1\" t=\"inlineStr\"><x:is><x:t>inline</x:t></x:is></x:c></x:row>"
                + "<x:row r=\"2\"><x:c r=\"A2\"><x:v>42</x:v></x:c></x:row></x:sheetData><x:headerFooter>"
                + "<x:oddHeader>&amp;L左&amp;C中&amp;R右</x:oddHeader><x:oddFooter>foot</x:oddFooter></x:headerFooter></x:worksheet>");
            book.Workbook = new DocumentFormat.OpenXml.Spreadsheet.Workbook("<x:workbook " + X + " " + R + "><x:sheets>"
                + "<x:sheet name=\"S\" sheetId=\"1\" r:id=\"" + book.GetIdOfPart(sheet) + "\"/></x:sheets></x:workbook>");
        }

        Settings();
        // 单元格, 文本框, 图表 and the three header sections give 3 + 3 + 2 + 3 = 11 Chinese; inline, 42,
        // title and foot are the 4 words; 28 characters means the section codes add none.
        AssertFigures(Count(path), 11, 4, 28, 32, 8);
    }

    [Fact]
    public void OfdTextWithEntitiesDecoded()
    {
        Settings();
        // The two character references count as 2 Chinese, and &amp; becomes one character of A&B:
        // 5 characters, or 6 with the space.
        AssertFigures(Count(Ofd("&#x4E2D;&#x6587; A&amp;B")), 2, 1, 5, 6, 1);
    }

    [Theory]
    [InlineData(".dradato")]
    [InlineData(".dps")]
    [InlineData(".et")]
    [InlineData(".ofd")]
    public void FileNotWhatItsNameSaysIsSkippedAndLogged(string extension)
    {
        string path = NewPath(extension);
        // Plain text under each extension is not the package its name promises.
        File.WriteAllText(path, "plain text");
        Settings();
        string log = LogText();
        Assert.Equal("出错跳过", Count(path).StatusText1);
        // A longer log.txt after the count shows the failure was logged.
        Assert.True(LogText().Length > log.Length);
    }
}
