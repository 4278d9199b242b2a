/*
 * Builds the main window and drives counting. Chosen files become CountObjects in items, each with
 * a matching blank ListView row. StartCount runs countAll on a background thread behind a modal
 * ProgressDlg, and refreshRows copies each object's results into its row once the dialog closes.
 * counterOf picks the counter for each file from its extension. Selecting a row extracts the text
 * again for the preview box. items and the rows must keep the same length and order, because
 * refreshRows and Preview index one by the other.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using WordCount;
using WordCount.Tools;

namespace WordCount_DRADATO
{
    // 主窗口：添加文件 → 开始统计（进度框，可停止）→ 每行显示统计结果；选中一行在右侧预览文字。
    public class MainForm : Form
    {
        /// <summary>
        /// The order must match the cells array built in refreshRows.
        /// </summary>
        private static readonly string[] Columns =
            { "文件", "页数", "字数", "字符数(不计空格)", "字符数(计空格)", "段落数", "中文字符", "非中文单词", "状态" };

        // 与列表的行一一对应
        internal readonly List<CountObject> items = new List<CountObject>();
        private ListView listView;
        private TextBox previewBox;

        public MainForm()
        {
            Text = "字数统计";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(1000, 560);

            BuildUi();
        }

        private void BuildUi()
        {
            var addBtn = MakeButton("添加文件", 12);
            addBtn.Click += (s, e) => ChooseFiles();
            var startBtn = MakeButton("开始统计", 124);
            startBtn.Click += (s, e) => StartCount();

            var homeLink = new LinkLabel();
            homeLink.Text = "官网";
            homeLink.AutoSize = true;
            homeLink.Location = new Point(250, 20);
            homeLink.LinkClicked += (s, e) => UrlDialog.OpenOrShow(IniHelper.GetValue("HOME_URL", "https://example.com/"));

            listView = new ListView();
            listView.View = View.Details;
            listView.FullRowSelect = true;
            listView.MultiSelect = false;
            listView.HideSelection = false;
            listView.Location = new Point(12, 52);
            listView.Size = new Size(700, 496);
            listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            foreach (string col in Columns)
                listView.Columns.Add(col, col == "文件" ? 160 : -2);
            // Preview runs on the window thread, so extracting a large file blocks the window
            // until it finishes.
            listView.SelectedIndexChanged += (s, e) => Preview();

            previewBox = new TextBox();
            previewBox.Multiline = true;
            previewBox.ReadOnly = true;
            previewBox.ScrollBars = ScrollBars.Vertical;
            previewBox.Location = new Point(724, 52);
            previewBox.Size = new Size(264, 496);
            previewBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;

            Controls.Add(addBtn);
            Controls.Add(startBtn);
            Controls.Add(homeLink);
            Controls.Add(listView);
            Controls.Add(previewBox);
        }

        private Button MakeButton(string text, int x)
        {
            var b = new Button();
            b.Text = text;
            b.Location = new Point(x, 12);
            b.Size = new Size(100, 30);
            return b;
        }

        // 按扩展名选统计器
        internal static AbstractWordCounter counterOf(string path)
        {
            // The extension is compared in lower case, so .DPS matches too. A missing or unknown
            // extension throws; countAll catches this per file, and Preview shows it as failure
            // text.
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".dradato": return new DradatoWriterCounter();
                case ".dps": return new DpsPresentationCounter();
                case ".et": return new EtSpreadsheetCounter();
                case ".ofd": return new OfdCounter();
                default: throw new NotSupportedException("不支持的文件类型：" + path);
            }
        }

        private void ChooseFiles()
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Multiselect = true;
                dlg.Filter = "WPS 及 OFD 文件|*.dradato;*.dps;*.et;*.ofd";
                if (dlg.ShowDialog(this) == DialogResult.OK) addFiles(dlg.FileNames);
            }
        }

        internal void addFiles(string[] paths)
        {
            foreach (string path in paths)
            {
                // No duplicate check is made, so adding the same path twice gives two rows.
                items.Add(new CountObject { FilePathName = path });
                // One empty subitem per column lets refreshRows set SubItems[c] by index.
                listView.Items.Add(new ListViewItem(new string[Columns.Length]));
            }
            refreshRows();
        }

        private void StartCount()
        {
            using (var dlg = new ProgressDlg())
            {
                dlg.progressMaxValue = items.Count;
                // 对话框显示出来后再开工作线程，结束时由它关掉对话框
                dlg.Shown += (s, e) => new Thread(() =>
                {
                    countAll(dlg);
                    // BeginInvoke lets the worker finish without waiting. Close ends ShowDialog,
                    // and then the rows are refreshed on the window thread.
                    dlg.BeginInvoke((MethodInvoker)dlg.Close);
                }) { IsBackground = true }.Start();
                dlg.ShowDialog(this);
            }
            // Results appear only after the run ends or is stopped, not file by file.
            refreshRows();
        }

        // 统计一轮（在工作线程上）：已统计的跳过；按停止后在当前文件结束处停下；
        // 某个文件出错只标记该行，继续下一个。
        internal void countAll(ProgressDlg dlg)
        {
            // needStop is checked here only between files, so a stop request lets the current file
            // finish.
            for (int i = 0; i < items.Count && !dlg.needStop; i++)
            {
                CountObject co = items[i];
                // This is a per-iteration copy of the index for the delegate, since a for variable
                // is shared across iterations.
                int n = i;
                MethodInvoker show = () =>
                {
                    dlg.ProgressValue = n;
                    dlg.ProgressText1 = "正在统计 " + (n + 1) + "/" + items.Count;
                    dlg.FileName = Path.GetFileName(co.FilePathName);
                };
                // Invoke runs the update on the dialog's thread and waits for it; without a
                // handle, the update runs directly on the worker.
                if (dlg.IsHandleCreated) dlg.Invoke(show);
                else show();
                try
                {
                    // Any exception, including an unsupported extension, marks only this row and
                    // is logged. Counts set before the failure stay on the object.
                    counterOf(co.FilePathName).count(co, dlg.progressor);
                }
                catch (Exception e)
                {
                    co.StatusText1 = "出错跳过";
                    CommonHelper.AddLog("统计出错：" + co.FilePathName + " " + e.Message);
                }
            }
        }

        private void refreshRows()
        {
            for (int i = 0; i < items.Count; i++)
            {
                CountObject co = items[i];
                string[] cells =
                {
                    Path.GetFileName(co.FilePathName), "" + co.PageCount, "" + co.TotalWordCount,
                    "" + co.CharacterCount, "" + co.CharacterCountWithSpaces, "" + co.ParagraphCount,
                    "" + co.ChineseCharacterCount, "" + co.NonAsianWordCount, co.StatusText1
                };
                for (int c = 0; c < cells.Length; c++) listView.Items[i].SubItems[c].Text = cells[c];
            }
        }

        // 选中一行：右侧显示该文件提取出的文字（用新的 CountObject，不动这一行的结果）
        private void Preview()
        {
            if (listView.SelectedIndices.Count == 0) return;
            string path = items[listView.SelectedIndices[0]].FilePathName;
            try
            {
                // A fresh CountObject keeps any PageCount set during extraction off the row, and
                // progress reports are discarded.
                string text = counterOf(path).extractContent(new CountObject { FilePathName = path }, new Progressor<string>(s => { }));
                // All line endings become \r\n, because a multiline TextBox breaks lines only
                // there; null text shows as empty.
                previewBox.Text = Regex.Replace(text ?? "", "\r\n|\r|\n", "\r\n");
            }
            catch (Exception e)
            {
                previewBox.Text = "预览失败：" + e.Message;
            }
        }
    }
}
