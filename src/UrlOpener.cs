/*
 * Tries to open a URL, first with Process.Start on the URL itself, then by starting each listed
 * browser with the URL as its argument, and stops at the first start that does not throw.
 */
using System;
using System.Diagnostics;

namespace CommonTools
{
    /// <summary>
    /// 打开网址：先走系统关联，打不开再逐个试常见浏览器。
    /// </summary>
    public static class UrlOpener
    {
        private static readonly string[] Browsers = { "chrome", "msedge", "firefox", "chromium" };

        // 成功时 used 是 "系统关联" 或所用浏览器的名字；全部失败返回 false，failure 里是各自的原因。
        public static bool TryOpen(string url, out string used, out string failure)
        {
            // Each failed attempt appends a "name：reason；" entry, so after a success, failure
            // still lists the attempts that came before it.
            failure = "";
            try
            {
                Process.Start(url);
                used = "系统关联";
                return true;
            }
            catch (Exception e)
            {
                failure += "系统关联：" + e.Message + "；";
            }
            foreach (string browser in Browsers)
            {
                try
                {
                    Process.Start(browser, url);
                    used = browser;
                    return true;
                }
                catch (Exception e)
                {
                    failure += browser + "：" + e.Message + "；";
                }
            }
            // used is null only when every attempt failed.
            used = null;
            return false;
        }
    }
}
