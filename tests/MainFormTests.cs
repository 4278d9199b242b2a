/*
 * Drives MainForm's batch run over three files with a broken one in the middle, then checks the
 * ProgressDlg stop flag.
 */
using System.IO;
using WordCount_DRADATO;
using Xunit;
using static TestFiles;

public class MainFormTests
{
    [Fact]
    public void CountingRunKeepsGoingPastABrokenFileAndStops()
    {
        string broken = NewPath(".et");
        File.WriteAllText(broken, "plain text");
        Settings();
        using (var form = new MainForm())
        using (var dlg = new ProgressDlg())
        {
            form.addFiles(new[] { Ofd("你好"), broken, Ofd("world") });
            form.countAll(dlg);
            Assert.Equal(new[] { "已统计", "出错跳过", "已统计" }, form.items.ConvertAll(co => co.StatusText1));
            // 你好 is 2 words and world is 1; the broken file stays at 0.
            Assert.Equal(new[] { 2, 0, 1 }, form.items.ConvertAll(co => co.TotalWordCount));

            // Stopped: the next file stays uncounted until a run that is not stopped.
            form.addFiles(new[] { Ofd("again") });
            dlg.needStop = true;
            form.countAll(dlg);
            // With needStop set, the added file keeps a null status; clearing it and running again
            // counts again as 1 word.
            Assert.Null(form.items[3].StatusText1);
            dlg.needStop = false;
            form.countAll(dlg);
            Assert.Equal(1, form.items[3].TotalWordCount);
        }
    }
}
