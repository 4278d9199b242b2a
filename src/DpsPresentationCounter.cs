/*
 * Extracts the text of a presentation file for counting, first through a shared "KWPP.Application"
 * automation object and then through Aspose.Slides when that route is switched off, unavailable,
 * failing or yields no text. extractContent reads COUNT_TYPE to choose the order. The automation
 * route opens the file read-only, saves it as a temporary PDF and hands that PDF to
 * PdfWordCounter.ExtractPdfTextStatic. The automation object is created once per process under a
 * lock, shared by every instance and never quit, so only each opened presentation is closed. The
 * Aspose route walks slides, shapes, groups, tables and notes into one newline-separated string,
 * and sets the page count to the slide count.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Aspose.Slides;
using WordCount;
using WordCount.Tools;

namespace WordCount_DRADATO
{
    // WPS演示 `*.dps` 统计实现：
    // extractContent 主路径走 DRADATO COM `KWPP.Application` 另存为 PDF 再提取文字，
    // 失败回退 Aspose.Slides（保底）。
    internal class DpsPresentationCounter : AbstractWordCounter
    {
        /// <summary>
        /// Guards the one-time creation of _wppApp so that concurrent first calls do not start two
        /// automation instances.
        /// </summary>
        private static readonly object _lock = new object();
        /// <summary>
        /// Process-wide automation object; it stays null while the ProgID is not registered, so
        /// GetWppApp repeats the lookup on each call.
        /// </summary>
        private static object _wppApp;

        /// <summary>
        /// Double-checked lazy creation: the outer null test skips the lock once the object exists,
        /// and the inner test stops a thread that waited on the lock from creating a second one.
        /// </summary>
        private static object GetWppApp()
        {
            if (_wppApp == null)
            {
                lock (_lock)
                {
                    if (_wppApp == null)
                    {
                        var t = Type.GetTypeFromProgID("KWPP.Application");
                        if (t != null) _wppApp = Activator.CreateInstance(t);
                    }
                }
            }
            return _wppApp;
        }

        public override string extractContent(CountObject co, Progressor<String> progressWatcher)
        {
            string type = IniHelper.GetValue("COUNT_TYPE", "doc");
            // Only "dradato" or an empty value tries the automation route; any other value,
            // including the "doc" default passed above, goes straight to Aspose.
            if (type == "dradato" || string.IsNullOrEmpty(type))
            {
                string text = ExtractViaDradatoPdf(co, progressWatcher);
                // An empty string is treated like a failure, so a presentation whose PDF yields no
                // text is read again through Aspose.
                if (!string.IsNullOrEmpty(text)) return text;
            }
            // 回退 Aspose.Slides（保底）
            return ExtractViaAspose(co, progressWatcher);
        }

        // 主路径：DRADATO COM Open(无窗口)→ SaveAs(pdf type=32)→PdfWordCounter.ExtractPdfTextStatic
        private string ExtractViaDradatoPdf(CountObject co, Progressor<String> progressWatcher)
        {
            object app = GetWppApp();
            if (app == null) return null;   // COM 不可用 → 调用方回退 Aspose
            // A new GUID on each call keeps concurrent or repeated extractions from sharing one
            // temp PDF.
            string tempPdf = System.IO.Path.Combine(
                System.IO.Path.GetTempPath(), "_elmetec_dps_" + Guid.NewGuid().ToString() + ".pdf");
            object pres = null;
            try
            {
                object presList = app.GetType().InvokeMember(
                    "Presentations", BindingFlags.GetProperty, null, app, null);
                // Open(name, ReadOnly:true, Untitled, WithWindow:false)
                pres = presList.GetType().InvokeMember(
                    "Open", BindingFlags.InvokeMethod, null, presList,
                    new object[] { co.FilePathName, true, Type.Missing, false });
                // SaveAs(name, FileFormat=32 → pdf)
                pres.GetType().InvokeMember(
                    "SaveAs", BindingFlags.InvokeMethod, null, pres,
                    new object[] { tempPdf, 32 });   // pdf = 32
                // Closing here and then clearing pres keeps the finally block from closing the
                // same presentation twice; if Open succeeded but SaveAs threw, pres is still set
                // and finally closes it.
                pres.GetType().InvokeMember(
                    "Close", BindingFlags.InvokeMethod, null, pres,
                    new object[0]);
                // 不 app.Quit()
                pres = null;

                // The return value is computed before the finally block runs, so the PDF is read
                // first and deleted afterwards.
                return PdfWordCounter.ExtractPdfTextStatic(tempPdf, co, progressWatcher);
            }
            catch (Exception e)
            {
                // Logging sits in its own try so that a failing log write still lets the method
                // return null and the caller fall back.
                try { WordCount.Tools.CommonHelper.AddLog("DpsDradatoPdf: " + e.Message); } catch { }
                return null;   // 主路径失败 → 回退 Aspose 保底
            }
            finally
            {
                // Deletion errors are ignored, including when the file was never created because
                // Open or SaveAs failed.
                try { System.IO.File.Delete(tempPdf); } catch { }
                if (pres != null)
                {
                    try { pres.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, pres, new object[0]); }
                    catch { }
                }
            }
        }

        // 回退路径（Aspose.Slides，保底）
        private string ExtractViaAspose(CountObject co, Progressor<String> progressWatcher)
        {
            Presentation pres = null;
            StringBuilder sb = new StringBuilder();
            try
            {
                progressWatcher.Report("正在读取WPS演示…");
                pres = new Presentation(co.FilePathName);
                // The page count is the slide count (12 slides give PageCount 12), and it is set
                // before any text is read, so it remains even if a later shape throws.
                co.PageCount = pres.Slides.Count;
                foreach (ISlide slide in pres.Slides)
                {
                    foreach (IShape shape in slide.Shapes)
                    {
                        // An auto shape with a text frame contributes its whole text; otherwise
                        // only group shapes are descended into here, and tables are picked up by
                        // the separate pass below.
                        IAutoShape auto = shape as IAutoShape;
                        if (auto != null && auto.TextFrame != null)
                        {
                            sb.AppendLine(auto.TextFrame.Text);
                        }
                        else
                        {
                            GroupShape gs = shape as GroupShape;
                            if (gs != null) ExtractGroupShapes(gs, sb);
                        }
                    }

                    // Tables get their own pass with their own catch, so a table failure drops
                    // only the table text for this slide and keeps the shape text already
                    // collected.
                    try
                    {
                        foreach (IShape sh in slide.Shapes)
                        {
                            ITable table = sh as ITable;
                            if (table == null) continue;
                            foreach (IRow row in table.Rows)
                            {
                                foreach (ICell cell in row)
                                {
                                    if (cell.TextFrame != null) sb.AppendLine(cell.TextFrame.Text);
                                }
                            }
                        }
                    }
                    catch { }

                    // Notes text is added after the slide's shapes and tables; a failure here is
                    // ignored for this slide only.
                    try
                    {
                        if (slide.NotesSlideManager != null && slide.NotesSlideManager.NotesSlide != null)
                        {
                            INotesSlide notes = slide.NotesSlideManager.NotesSlide;
                            if (notes.NotesTextFrame != null)
                                sb.AppendLine(notes.NotesTextFrame.Text);
                        }
                    }
                    catch { }
                }
            }
            catch (Exception e)
            {
                // Any other failure marks the object as skipped and returns null, which
                // extractContent passes on to its caller.
                co.StatusText1 = "出错跳过";
                CommonHelper.AddLog("DpsAspose: " + e.Message);
                return null;
            }
            finally
            {
                if (pres != null) pres.Dispose();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Recursive walk of a group: auto-shape text first, nested groups by recursion, then table
        /// cells, with each shape handled at most once because of the continue statements.
        /// </summary>
        private void ExtractGroupShapes(GroupShape group, StringBuilder sb)
        {
            foreach (IShape shape in group.Shapes)
            {
                IAutoShape auto = shape as IAutoShape;
                if (auto != null && auto.TextFrame != null)
                {
                    sb.AppendLine(auto.TextFrame.Text);
                    continue;
                }
                GroupShape gs = shape as GroupShape;
                if (gs != null) { ExtractGroupShapes(gs, sb); continue; }
                ITable table = shape as ITable;
                if (table != null)
                {
                    foreach (IRow row in table.Rows)
                        foreach (ICell cell in row)
                            if (cell.TextFrame != null) sb.AppendLine(cell.TextFrame.Text);
                }
            }
        }
    }
}
