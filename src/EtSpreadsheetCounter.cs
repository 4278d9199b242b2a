/*
 * Extracts a spreadsheet's text for counting. It first tries a shared "KET.Application" automation
 * object that exports the workbook to a temporary PDF, which PdfWordCounter.ExtractPdfTextStatic
 * then reads. Aspose.Cells is used when that route is switched off, unavailable, failing or yields
 * no text. extractContent chooses the order from COUNT_TYPE. The automation object is created once
 * under a lock and never quit, and each opened workbook is closed. The Aspose route reads cells
 * row by row within fixed caps, then text boxes, chart titles, headers and footers for each sheet.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Charts;
using Aspose.Cells.Drawing;
using WordCount;
using WordCount.Tools;

namespace WordCount_DRADATO
{
    // WPS表格 `*.et` 统计实现：
    // extractContent 主路径走 DRADATO COM `KET.Application` 导出 PDF 再提取文字，
    // 失败回退 Aspose.Cells（保底）。
    internal class EtSpreadsheetCounter : AbstractWordCounter
    {
        private static readonly object _lock = new object();
        /// <summary>
        /// Process-wide automation object; it stays null until the ProgID resolves, and GetKetApp
        /// repeats the lookup on the next call.
        /// </summary>
        private static object _ketApp;

        /// <summary>
        /// Double-checked locking under _lock, so concurrent first calls create at most one
        /// instance.
        /// </summary>
        private static object GetKetApp()
        {
            if (_ketApp == null)
            {
                lock (_lock)
                {
                    if (_ketApp == null)
                    {
                        var t = Type.GetTypeFromProgID("KET.Application");
                        if (t != null) _ketApp = Activator.CreateInstance(t);
                    }
                }
            }
            return _ketApp;
        }

        public override string extractContent(CountObject co, Progressor<String> progressWatcher)
        {
            string type = IniHelper.GetValue("COUNT_TYPE", "doc");
            // Only "dradato" or an empty value tries the automation route first; an empty result
            // from it also falls through to Aspose.Cells.
            if (type == "dradato" || string.IsNullOrEmpty(type))
            {
                string text = ExtractViaDradatoPdf(co, progressWatcher);
                if (!string.IsNullOrEmpty(text)) return text;
            }
            // 回退 Aspose.Cells（保底）
            return ExtractViaAspose(co, progressWatcher);
        }

        // 主路径：DRADATO COM Open→ExportAsFixedFormat(pdf)→Close→PdfWordCounter.ExtractPdfTextStatic
        private string ExtractViaDradatoPdf(CountObject co, Progressor<String> progressWatcher)
        {
            object app = GetKetApp();
            if (app == null) return null;   // COM 不可用 → 调用方回退 Aspose
            string tempPdf = System.IO.Path.Combine(
                System.IO.Path.GetTempPath(), "_elmetec_et_" + Guid.NewGuid().ToString() + ".pdf");
            object wb = null;
            try
            {
                object books = app.GetType().InvokeMember(
                    "Workbooks", BindingFlags.GetProperty, null, app, null);
                // Only the first three positional slots are passed, and the second is left at its
                // default through Type.Missing.
                wb = books.GetType().InvokeMember(
                    "Open", BindingFlags.InvokeMethod, null, books,
                    new object[] { co.FilePathName, Type.Missing, true });   // ReadOnly=true
                // Type=0 → xlTypePDF(0)
                wb.GetType().InvokeMember(
                    "ExportAsFixedFormat", BindingFlags.InvokeMethod, null, wb,
                    new object[] { 0, tempPdf });
                // Closed with false as its only argument; wb is then cleared so the finally block
                // does not close it a second time.
                wb.GetType().InvokeMember(
                    "Close", BindingFlags.InvokeMethod, null, wb,
                    new object[] { false });
                wb = null;   // COM 调用结束后绝不 app.Quit()

                // The text is read before the finally block deletes the temp PDF.
                return PdfWordCounter.ExtractPdfTextStatic(tempPdf, co, progressWatcher);
            }
            catch
            {
                // Any failure, including one inside PDF extraction, returns null without logging,
                // and the caller falls back to Aspose.Cells.
                return null;   // 主路径失败 → 调用方回退 Aspose.Cells
            }
            finally
            {
                try { System.IO.File.Delete(tempPdf); } catch { }
                if (wb != null)
                {
                    try { wb.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, wb, new object[] { false }); }
                    catch { }
                }
            }
        }

        // 回退路径（Aspose.Cells，保底）
        private string ExtractViaAspose(CountObject co, Progressor<String> progressWatcher)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                progressWatcher.Report("正在读取WPS表格…");
                Workbook workbook = new Workbook(co.FilePathName);
                WorksheetCollection sheets = workbook.Worksheets;
                foreach (Worksheet sheet in sheets)
                {
                    Cells cells = sheet.Cells;
                    // MaxDataRow and MaxDataColumn are zero-based and -1 on a sheet with no data,
                    // so both counts become 0 and the loops do nothing.
                    int rowCount = cells.MaxDataRow + 1;
                    int columnCount = cells.MaxDataColumn + 1;
                    // The caps limit the scan of each sheet: a sheet with 25000 data rows and 800
                    // columns contributes only rows 0 to 9999 and columns 0 to 499.
                    const int HARD_ROW_CAP = 10000;
                    const int HARD_COL_CAP = 500;
                    for (int row = 0; row < rowCount && row < HARD_ROW_CAP; row++)
                    {
                        for (int col = 0; col < columnCount && col < HARD_COL_CAP; col++)
                        {
                            Cell cell = cells[row, col];
                            if (cell == null) continue;
                            // Each non-blank cell adds its trimmed text followed by one space, and
                            // blank cells add nothing.
                            if (!string.IsNullOrEmpty(cell.StringValue?.Trim()))
                            {
                                sb.Append(cell.StringValue.Trim());
                                sb.Append(" ");
                            }
                        }
                        // Every scanned row ends with a line break, including blank rows.
                        sb.AppendLine();
                    }

                    // Text boxes, chart titles and headers and footers each sit in their own try,
                    // so a failure in one drops only that kind of text for this sheet.
                    try
                    {
                        TextBoxCollection tbs = sheet.TextBoxes;
                        for (int i = 0; i < tbs.Count; i++)
                        {
                            TextBox tb = tbs[i];
                            if (!string.IsNullOrEmpty(tb.Text)) sb.AppendLine(tb.Text);
                        }
                    }
                    catch { }

                    try
                    {
                        ChartCollection charts = sheet.Charts;
                        for (int ci = 0; ci < charts.Count; ci++)
                        {
                            Chart chart = charts[ci];
                            if (chart.Title != null && !string.IsNullOrEmpty(chart.Title.Text))
                                sb.AppendLine(chart.Title.Text);
                        }
                    }
                    catch { }

                    try
                    {
                        PageSetup ps = sheet.PageSetup;
                        // Header and footer sections are read by index 0 to 2, and empty sections
                        // are skipped.
                        for (int sIdx = 0; sIdx < 3; sIdx++)
                        {
                            string h = ps.GetHeader(sIdx);
                            if (!string.IsNullOrEmpty(h)) sb.AppendLine(h);
                        }
                        for (int sIdx = 0; sIdx < 3; sIdx++)
                        {
                            string f = ps.GetFooter(sIdx);
                            if (!string.IsNullOrEmpty(f)) sb.AppendLine(f);
                        }
                    }
                    catch { }
                }
            }
            catch (Exception e)
            {
                // A failure outside those inner blocks, such as opening the workbook, marks the
                // object as skipped and returns null.
                co.StatusText1 = "出错跳过";
                CommonHelper.AddLog("EtAspose: " + e.Message);
                return null;
            }
            finally
            {
            }
            return sb.ToString();
        }
    }
}
