/*
 * Checks for a newer version at startup. It downloads the text at UPDATE_URL and compares its
 * first line with the version given to init. If the user answers Yes, it opens the page named on
 * the second line through UrlOpener. Any failure is logged and swallowed.
 */
using System;
using System.Net;
using System.Text;
using System.Windows.Forms;
using WordCount;

namespace CommonTools
{
    /// <summary>
    /// 启动时检查更新。更新地址是设置 UPDATE_URL（http 或 file，空则不检查）：
    /// 第一行是最新版本号，第二行是下载页。
    /// </summary>
    public class UpdateManager
    {
        public delegate DialogResult UpdateDialog(string msg, string title, bool isYesNo);

        // 由 Main 设置，更新提示经它弹出
        public static UpdateDialog ShowUpdateDialog;

        private static readonly UpdateManager instance = new UpdateManager();
        private string version;

        public static UpdateManager getInstance()
        {
            return instance;
        }

        /// <summary>
        /// This must run before runUpdateCheck; otherwise parsing the null version throws and only
        /// a log line results.
        /// </summary>
        public void init(string version)
        {
            this.version = version;
        }

        // 读不到更新信息只记日志，程序照常启动
        public void runUpdateCheck()
        {
            string url = IniHelper.GetValue("UPDATE_URL", "");
            if (string.IsNullOrEmpty(url)) return;
            try
            {
                string[] lines;
                using (WebClient wc = new WebClient())
                {
                    wc.Encoding = Encoding.UTF8;
                    // Splitting on \n and then trimming each line also handles CRLF text.
                    lines = wc.DownloadString(url).Split('\n');
                }
                string newest = lines[0].Trim();
                // This is a numeric Version comparison: "2.0.1" beats "2.0", but "1.2" counts as
                // older than "1.2.0". Text that is not a version throws and is logged.
                if (new Version(newest) <= new Version(version)) return;
                if (ShowUpdateDialog("发现新版本 " + newest + "（当前 " + version + "），是否前往下载？", "检查更新", true) != DialogResult.Yes) return;
                // A missing second line throws here and is logged.
                string page = lines[1].Trim();
                string used;
                string failure;
                if (!UrlOpener.TryOpen(page, out used, out failure))
                    Log.getInstance().record("打开下载页失败：" + page + " " + failure, Log.LEVEL.ERROR);
            }
            catch (Exception e)
            {
                Log.getInstance().record("检查更新失败：" + url + " " + e.Message, Log.LEVEL.ERROR);
            }
        }
    }
}
