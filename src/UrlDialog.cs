/*
 * Opens a URL through UrlOpener and, when every attempt fails, shows a small dialog with the URL
 * in a read-only box and the failure reason beneath it. OpenOrShow is the entry point: on success
 * it returns at once, logging only when a route other than the system association was used, and on
 * failure it logs an error and shows the dialog modally. Inside the dialog, Copy writes the URL to
 * the clipboard and briefly marks the button as done. Retry tries UrlOpener again and either
 * closes the dialog or shows the new reason. Render refreshes the text box and reason label after
 * each change, and Dispose releases the fonts and any running timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommonTools;
using WordCount;

namespace WordCount_DRADATO
{
    // 「打开官网」统一入口：系统关联打不开时自动逐个试备用浏览器；仍失败则到这里来。
    public class UrlDialog : Form
    {
        // 静态工厂：先试打开，失败则弹出兜底窗口（可复制、重试）；
        // 打开成功但用的不是系统关联时写一行日志。
        public static void OpenOrShow(string url)
        {
            string used;
            string failure;
            if (UrlOpener.TryOpen(url, out used, out failure))
            {
                // Only a route label other than "系统关联" is logged, naming the route that actually
                // opened the URL.
                if (used != "系统关联")
                    Log.getInstance().record("系统默认浏览器打不开网址，已改用 " + used + " 打开：" + url);
                return;
            }
            Log.getInstance().record("打开网址失败：" + url + " " + failure, Log.LEVEL.ERROR);
            // The using block disposes the form, and with it the two fonts, once the dialog
            // closes.
            using (var dlg = new UrlDialog(url, failure))
                dlg.ShowDialog();
        }
        /// <summary>
        /// Client width: controls start at x=24 and are 472 wide, leaving 24 on each side (24 + 472
        /// + 24 = 520); the Close button at 406 with width 90 also ends at 496.
        /// </summary>
        private const int W = 520;

        private readonly string url;
        /// <summary>
        /// Not readonly because Retry replaces it with the latest failure text.
        /// </summary>
        private string reason;
        private readonly System.Drawing.Font bodyFont = new System.Drawing.Font("微软雅黑", 10F);
        private readonly System.Drawing.Font hintFont = new System.Drawing.Font("微软雅黑", 9F);
        private static readonly System.Drawing.Color HintColor = System.Drawing.Color.FromArgb(110, 110, 110);
        private TextBox urlBox;
        private Label reasonLbl;
        private Button copyBtn;
        private Button retryBtn;
        private Button closeBtn;
        private Timer copiedTimer;

        public UrlDialog(string url, string reason)
        {
            // Null arguments become empty strings so that Render can use url.Length and
            // reason.Length directly.
            this.url = url ?? "";
            this.reason = reason ?? "";

            Text = "打开官网";
            Font = bodyFont;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(W, 196);

            BuildUi();
        }

        private void BuildUi()
        {
            var hint = new Label();
            hint.Font = bodyFont;
            hint.AutoSize = false;
            hint.Location = new System.Drawing.Point(24, 18);
            hint.Size = new System.Drawing.Size(472, 40);
            hint.Text = "无法自动打开浏览器。请复制下面的网址，粘贴到浏览器地址栏访问：";

            urlBox = new TextBox();
            urlBox.Font = bodyFont;
            urlBox.ReadOnly = true;
            urlBox.BackColor = System.Drawing.Color.White;   // 只读框保持可读底色，别灰掉
            urlBox.BorderStyle = BorderStyle.FixedSingle;
            urlBox.Location = new System.Drawing.Point(24, 62);
            urlBox.Size = new System.Drawing.Size(472, 28);

            reasonLbl = new Label();
            reasonLbl.Font = hintFont;
            reasonLbl.ForeColor = HintColor;
            reasonLbl.AutoSize = false;
            reasonLbl.Location = new System.Drawing.Point(24, 96);
            reasonLbl.Size = new System.Drawing.Size(472, 20);

            copyBtn = MakeButton("复制链接", 24, 130, 120);
            copyBtn.Click += (s, e) => CopyUrl();

            retryBtn = MakeButton("重试打开", 156, 130, 120);
            retryBtn.Click += (s, e) => Retry();

            closeBtn = MakeButton("关闭", 406, 130, 90);
            // Together with CancelButton below, both the Close button and the Esc key end
            // ShowDialog with Cancel.
            closeBtn.DialogResult = DialogResult.Cancel;

            Controls.Add(hint);
            Controls.Add(urlBox);
            Controls.Add(reasonLbl);
            Controls.Add(copyBtn);
            Controls.Add(retryBtn);
            Controls.Add(closeBtn);
            CancelButton = closeBtn;

            Render();
        }

        private Button MakeButton(String text, int x, int y, int w)
        {
            var b = new Button();
            b.Text = text;
            b.Font = bodyFont;
            b.Location = new System.Drawing.Point(x, y);
            b.Size = new System.Drawing.Size(w, 32);
            return b;
        }

        private void Render()
        {
            urlBox.Text = url;
            // 光标落在网址上、整段选中，方便手动 Ctrl+C
            urlBox.SelectionStart = 0;
            urlBox.SelectionLength = url.Length;
            urlBox.Focus();
            // An empty reason leaves the label blank instead of showing the prefix on its own.
            reasonLbl.Text = reason.Length > 0 ? "原因：" + reason : "";
        }

        // 复制失败就提示手动选中复制，不退化为无声失败。
        private void CopyUrl()
        {
            try
            {
                Clipboard.SetText(url);
            }
            catch (Exception e)
            {
                Log.getInstance().record("写入剪贴板失败：" + e.Message, Log.LEVEL.ERROR);
                MsgBox.Show("复制失败，请用鼠标选中上面的网址后按 Ctrl+C。");
                return;
            }
            // The button stays disabled while the timer runs, so no second copy can start another
            // timer before the first restores the label after 1500 ms.
            copyBtn.Text = "已复制";
            copyBtn.Enabled = false;
            copiedTimer = new System.Windows.Forms.Timer();
            copiedTimer.Interval = 1500;
            copiedTimer.Tick += (s, e) =>
            {
                copiedTimer.Stop();
                copiedTimer.Dispose();
                copiedTimer = null;
                copyBtn.Text = "复制链接";
                copyBtn.Enabled = true;
            };
            copiedTimer.Start();
        }

        private void Retry()
        {
            string used;
            string failure;
            if (UrlOpener.TryOpen(url, out used, out failure))
            {
                // On success the dialog closes with no further message; on failure only the reason
                // line changes.
                Close();
            }
            else
            {
                reason = failure;
                Render();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // 窗口被关时如果 1.5s 定时器还在走，别让它事后再去写 UI
                if (copiedTimer != null)
                {
                    copiedTimer.Stop();
                    copiedTimer.Dispose();
                    copiedTimer = null;
                }
                bodyFont.Dispose();   // 标准库字体有 GDI 资源，窗口关闭时释放
                hintFont.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
