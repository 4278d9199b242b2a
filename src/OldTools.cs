/*
 * Renames a desktop shortcut from an old name to a new one, logging failures instead of throwing.
 */
using System;
using System.IO;

namespace WordCount
{
    public static class OldTools
    {
        // 桌面上旧名字的快捷方式改成新名字；没有旧快捷方式就什么都不做。
        public static void RefreshShortcut(string oldName, string newName)
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            string oldLnk = Path.Combine(desktop, oldName + ".lnk");
            string newLnk = Path.Combine(desktop, newName + ".lnk");
            try
            {
                if (!File.Exists(oldLnk)) return;
                // 新名字已经在了，旧的让位即可
                if (File.Exists(newLnk)) File.Delete(oldLnk);
                else File.Move(oldLnk, newLnk);
            }
            catch (Exception e)
            {
                Log.getInstance().record("更新桌面快捷方式失败：" + e.Message, Log.LEVEL.ERROR);
            }
        }
    }
}
