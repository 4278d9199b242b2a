/*
 * Tests the update check against version files read through file URLs, and the URL opener's
 * fallback to a browser found on PATH.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CommonTools;
using Xunit;
using static TestFiles;

public class StartupTests
{
    [Fact]
    public void UpdateCheckAsksOnlyForANewerVersion()
    {
        var asked = new List<string>();
        // Records each prompt and answers No instead of showing a dialog.
        UpdateManager.ShowUpdateDialog = (msg, title, isYesNo) => { asked.Add(msg); return DialogResult.No; };
        UpdateManager.getInstance().init("1.2.0");
        string info = NewPath(".txt");
        foreach (string newest in new[] { "1.10.0", "1.2.0" })
        {
            File.WriteAllText(info, newest + "\nhttps://example.com/download\n");
            Settings("UPDATE_URL=" + new System.Uri(info).AbsoluteUri);
            UpdateManager.getInstance().runUpdateCheck();
        }
        Assert.Single(asked);
        // Only 1.10.0 prompts, so versions compare part by part: as plain strings 1.10.0 would
        // sort below 1.2.0, and an equal version asks nothing.
        Assert.Contains("1.10.0", asked[0]);

        Settings("UPDATE_URL=" + NewPath(".txt"));
        string log = LogText();
        UpdateManager.getInstance().runUpdateCheck();
        Assert.Single(asked);
        // An unreadable update URL asks nothing and logs the failure.
        Assert.Contains("检查更新失败", LogText().Substring(log.Length));
    }

    [Fact]
    public void UrlFallsBackToABrowserOfTheList()
    {
        string dir = Directory.CreateDirectory(NewPath("")).FullName;
        string opened = Path.Combine(dir, "opened.txt");
        File.WriteAllText(Path.Combine(dir, "chrome"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
        // The script writes its first argument to opened.txt, and chmod makes it runnable, so this
        // needs a Unix-like system.
        System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "chrome")).WaitForExit();
        string path = System.Environment.GetEnvironmentVariable("PATH");
        System.Environment.SetEnvironmentVariable("PATH", dir);
        try
        {
            string used, failure;
            Assert.True(UrlOpener.TryOpen("https://example.com/", out used, out failure));
            Assert.Equal("chrome", used);
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("PATH", path);
        }
        // The browser runs on its own, so this waits up to 50 × 100 ms for the file.
        for (int i = 0; i < 50 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(100);
        Assert.Equal("https://example.com/", File.ReadAllText(opened).Trim());
    }
}
