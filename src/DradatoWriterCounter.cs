/*
 * Counts a word-processing file in one of two ways: through a shared "KWPS.Application" automation
 * object that reads each figure from ComputeStatistics, or through Aspose.Words text extraction
 * followed by wordCount. count picks the route from COUNT_TYPE and skips objects already marked
 * done, and the automation route also falls back to Aspose when the ProgID is not registered.
 * Optional OCR adds text found in images. On the automation route the file is reopened with
 * Aspose.Words only to reach the images, and the recognised text is merged through addTextCounts.
 * extractContent, used for preview, always takes the Aspose route. The automation object is shared
 * by all instances and never quit; only each opened document is closed.
 */
using System;
using System.Reflection;
using System.Text;
using Aspose.Words;
using Aspose.Words.Drawing;
using WordCount;
using WordCount.Tools;
using WordCount_DRADATO;

namespace WordCount_DRADATO
{
    // WPS文字 `*.dradato` 统计实现：
    // 用**静态全局实例** `_dradatoApp` 承载 `KWPS.Application`（不 `Quit`）；
    // `Documents.Open(...,ReadOnly)` → `doc.ComputeStatistics(wdStatistic*)` 拿各项统计；
    // 图片走 OCR 补充计数。DRADATO 未装 → 回退 Aspose 链路（保守保底）。
    internal class DradatoWriterCounter : AbstractWordCounter
    {
        private static readonly object _lock = new object();
        /// <summary>
        /// Process-wide automation object, created by GetDradatoApp and shared by every instance.
        /// </summary>
        private static object _dradatoApp;

        /// <summary>
        /// Double-checked lazy creation under _lock. When the ProgID is not registered, _dradatoApp
        /// stays null and the lookup repeats on every call.
        /// </summary>
        private static object GetDradatoApp()
        {
            if (_dradatoApp == null)
            {
                lock (_lock)
                {
                    if (_dradatoApp == null)
                    {
                        var t = Type.GetTypeFromProgID("KWPS.Application");
                        if (t != null) _dradatoApp = Activator.CreateInstance(t);
                    }
                }
            }
            return _dradatoApp;
        }

        // 主入口：COM 不可用 → 回退 Aspose
        private void dradatoComCount(CountObject co, Progressor<String> progressWatcher)
        {
            var app = GetDradatoApp();
            if (app == null)
            {
                // DRADATO 没装 → 回退 Aspose 链路（保守保底）
                string text = extractContentAspose(co, progressWatcher);
                // When the fallback yields nothing, no counts are written here and the status is
                // left as extractContentAspose set it.
                if (!string.IsNullOrEmpty(text)) wordCount(co, text, progressWatcher);
                return;
            }

            object doc = null;
            try
            {
                progressWatcher.Report("正在用WPS引擎统计…");

                object docs = app.GetType().InvokeMember(
                    "Documents", BindingFlags.GetProperty, null, app, null);

                // Open(FileName, ConfirmConversions, ReadOnly:true, ..., Visible:false, ...)
                // Positional Documents.Open arguments, 16 slots in all: slot 2 is ReadOnly=true
                // and slot 11 is Visible=false. Every other slot is Type.Missing so its default
                // applies. Inserting or dropping a slot shifts both flags.
                object[] openArgs = new object[]
                {
                    co.FilePathName,
                    Type.Missing,
                    true,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing
                };
                // The open document is held in doc so that the finally block can close it if any
                // later step throws before the normal Close.
                doc = docs.GetType().InvokeMember(
                    "Open", BindingFlags.InvokeMethod, null, docs, openArgs);

                // ComputeStatistics(Statistic, IncludeFootnotesAndEndnotes)
                // wdStatisticWords=0/wdStatisticLines=1/wdStatisticPages=2/wdStatisticCharacters=3/
                // wdStatisticParagraphs=4/wdStatisticCharactersWithSpaces=5/wdStatisticFarEastCharacters=6
                bool includeExtras = co.IncludeExtras;
                // Each statistic is a separate call, and a failing call yields 0 for that field
                // alone without stopping the others.
                co.TotalWordCount = InvokeComputeStatistics(doc, 0, includeExtras);
                co.CharacterCount = InvokeComputeStatistics(doc, 3, includeExtras);
                co.CharacterCountWithSpaces = InvokeComputeStatistics(doc, 5, includeExtras);
                co.ParagraphCount = InvokeComputeStatistics(doc, 4, includeExtras);
                co.ChineseCharacterCount = InvokeComputeStatistics(doc, 6, includeExtras);
                // The "with space" variant is copied from the far-east count rather than queried
                // separately.
                co.ChineseCharacterCountWithSpace = co.ChineseCharacterCount;
                co.PageCount = InvokeComputeStatistics(doc, 2, includeExtras);
                // 非东亚字数 = 总字数 - 东亚字符数
                co.NonAsianWordCount = co.TotalWordCount - co.ChineseCharacterCount;
                // Clamped at zero: 500 words against 320 far-east characters gives 180, but 100
                // words against 150 far-east characters would give -50 and is stored as 0.
                if (co.NonAsianWordCount < 0) co.NonAsianWordCount = 0;

                // 收尾：OCR 图片（COM 路线取图需 Aspose 文档对象，复用 ocrImagesOf 逻辑）
                if (IsOcrOn())
                {
                    // The automation object gives this code no image nodes, so ocrImagesAspose
                    // reopens the file with Aspose.Words; if that open fails it returns null and
                    // the counts from ComputeStatistics stand unchanged.
                    string ocrText = ocrImagesAspose(co, progressWatcher);
                    if (!string.IsNullOrEmpty(ocrText))
                    {
                        // OCR 文字补充计数
                        addTextCounts(co, ocrText);
                        // Copied again after addTextCounts so this field stays equal to
                        // ChineseCharacterCount, as it was set above.
                        co.ChineseCharacterCountWithSpace = co.ChineseCharacterCount;
                    }
                }

                // 释放文档（不 Quit DRADATO）
                doc.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, doc,
                    new object[] { Type.Missing, Type.Missing, Type.Missing });
                // Cleared after the normal Close so the finally block does not close the document
                // a second time.
                doc = null;

                // This status is set only when every step above succeeded, and count uses it to
                // skip the object on later calls.
                co.StatusText1 = "已统计";
            }
            catch (Exception e)
            {
                // Any exception before this point, including a failed Open, marks the object as
                // skipped and keeps whatever counts were already written.
                co.StatusText1 = "出错跳过";
                CommonHelper.AddLog("DradatoComCount: " + e.Message);
            }
            finally
            {
                // 任何分支都不 Quit
                if (doc != null)
                {
                    try
                    {
                        doc.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, doc,
                            new object[] { Type.Missing, Type.Missing, Type.Missing });
                    }
                    catch { }
                }
            }
        }

        // 调 ComputeStatistics(Statistic, IncludeFootnotes)；失败返 0
        private int InvokeComputeStatistics(object doc, int statType, bool includeFootnotes)
        {
            try
            {
                object r = doc.GetType().InvokeMember(
                    "ComputeStatistics", BindingFlags.InvokeMethod, null, doc,
                    new object[] { statType, includeFootnotes });
                // A null result converts to 0, and a non-numeric one throws and also ends as 0
                // through the catch.
                return Convert.ToInt32(r);
            }
            catch { return 0; }
        }

        public override void count(CountObject co, Progressor<String> progressWatcher)
        {
            // Objects already marked done are skipped. dradatoComCount sets this status only after a
            // full successful pass.
            if (co.StatusText1 == "已统计") return;

            // Only "dradato" or an empty value takes the automation route. A missing key reads as
            // "doc" and goes to Aspose.
            string type = IniHelper.GetValue("COUNT_TYPE", "doc");
            if (type == "dradato" || string.IsNullOrEmpty(type))
            {
                // The automation route writes its own status, so the clearState call below is
                // reached only on the Aspose route.
                dradatoComCount(co, progressWatcher);
                return;
            }

            // 回退：Aspose 提取 + 计数
            co.clearState();
            // On failure extractContentAspose returns null and sets "出错跳过", and both status checks
            // below leave that value in place.
            string content = extractContentAspose(co, progressWatcher);
            if (!string.IsNullOrEmpty(content)) wordCount(co, content, progressWatcher);
            else if (co.StatusText1 != "出错跳过") co.StatusText1 = "未提取到文字";
            if (co.StatusText1 != "出错跳过") co.StatusText1 = "已统计";
        }

        // 供预览栏用：走 Aspose 提取
        public override string extractContent(CountObject co, Progressor<String> progressWatcher)
        {
            // OCR also runs here when enabled, so a preview also appends any recognised image text
            // to co.OcrText.
            return extractContentAspose(co, progressWatcher);
        }

        // Aspose 提取文字（回退路径）
        private string extractContentAspose(CountObject co, Progressor<String> progressWatcher)
        {
            Document doc = null;
            StringBuilder sb = new StringBuilder();
            try
            {
                progressWatcher.Report("正在读取WPS文字…");
                doc = new Document(co.FilePathName);
                // The page count comes from Aspose's own layout of the document and is set before
                // the text is extracted.
                co.PageCount = doc.PageCount;

                sb.Append(doc.GetText());

                if (IsOcrOn())
                {
                    string ocrText = ocrImagesOf(doc, co, progressWatcher);
                    if (!string.IsNullOrEmpty(ocrText)) sb.AppendLine(ocrText);
                }

                if (co.IncludeExtras)
                {
                    try
                    {
                        // 全文 GetText 已含文本框等形状里的文字，已在其中的不再重复计入
                        string docText = doc.GetText();
                        NodeCollection shapes = doc.GetChildNodes(NodeType.Shape, true);
                        foreach (Shape sh in shapes)
                        {
                            // Shapes holding images are skipped because OCR covers them. A shape's
                            // text is added only when it is not already a substring of the full
                            // text, so a text box reading "Note" is dropped if "Note" appears
                            // anywhere in the body.
                            if (!sh.HasImage && !string.IsNullOrEmpty(sh.GetText()) && !docText.Contains(sh.GetText()))
                                sb.AppendLine(sh.GetText());
                        }
                    }
                    catch { }
                }
            }
            catch (Exception e)
            {
                co.StatusText1 = "出错跳过";
                CommonHelper.AddLog("DradatoWriterCounter: " + e.Message);
                // Both callers treat null as nothing to count and do not call wordCount.
                return null;
            }
            finally
            {
                doc = null;
            }
            return sb.ToString();
        }

        private string ocrImagesAspose(CountObject co, Progressor<String> progressWatcher)
        {
            try
            {
                // A fresh Aspose.Words document is opened only to reach the images; if the open
                // fails, the error is logged and null is returned rather than failing the whole
                // count.
                Document doc = new Document(co.FilePathName);
                return ocrImagesOf(doc, co, progressWatcher);
            }
            catch (Exception e)
            {
                CommonHelper.AddLog("DradatoWriterCounter OCR 打开文档失败: " + e.Message);
                return null;
            }
        }

        // 逐个图片 Shape 做 OCR（Shape.HasImage + OcrManager.doOCR）
        private string ocrImagesOf(Document doc, CountObject co, Progressor<String> progressWatcher)
        {
            StringBuilder ocrSb = new StringBuilder();
            try
            {
                NodeCollection shapes = doc.GetChildNodes(NodeType.Shape, true);
                // i runs over all shapes, not only images, so progress is shown against the total
                // shape count: an image at index 7 of 10 shapes shows "8 / 10" even if it is only
                // the third image.
                for (int i = 0; i < shapes.Count; i++)
                {
                    Shape shape = shapes[i] as Shape;
                    if (shape == null || !shape.HasImage) continue;
                    string status = "正在识别文档中图片里的文字 " + (i + 1) + " / " + shapes.Count;
                    co.StatusText1 = status;
                    progressWatcher.Report(status);
                    string rstr;
                    try
                    {
                        rstr = OcrManager.getInstance().doOCR(
                            shape.ImageData.ToImage(), progressWatcher, co == null ? null : co.FilePathName);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.AddLog("DradatoWriterCounter OCR 单张图片失败: " + e.Message);
                        // A failing image is logged and skipped, and the text from earlier images
                        // is kept.
                        continue;  // 单图失败不中断整体
                    }
                    if (!string.IsNullOrEmpty(rstr))
                    {
                        ocrSb.AppendLine(rstr);
                        // Recognised text is appended to co.OcrText with a newline, so it builds
                        // up across images and across calls on the same object.
                        co.OcrText = co.OcrText + rstr + "\n";
                    }
                }
            }
            catch (Exception e)
            {
                // A failure while walking the shapes still returns whatever text was gathered
                // before it.
                CommonHelper.AddLog("DradatoWriterCounter OCR 取图片失败: " + e.Message);
            }
            return ocrSb.ToString();
        }
    }
}
