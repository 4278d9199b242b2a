/*
 * Shows a borderless splash form. When splash.png exists beside the program, the form displays it
 * for two seconds, hides itself and opens MainForm, then closes when that window closes. Without
 * the image, the constructor stops early and never opens the main window; HasSplashImage exposes
 * which case applies.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WordCount_DRADATO
{
    // 启动画面：程序目录下有 splash.png 时无边框居中显示约两秒，然后打开主窗口；
    // 主窗口关闭时它也关闭，程序结束。
    public class splash : Form
    {
        private readonly string imagePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "splash.png");

        public bool HasSplashImage
        {
            get { return File.Exists(imagePath); }
        }

        public splash()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            if (!HasSplashImage) return;

            // Image.FromFile keeps the file locked for as long as the image is in use.
            BackgroundImage = Image.FromFile(imagePath);
            ClientSize = BackgroundImage.Size;
            var timer = new Timer();
            timer.Interval = 2000;
            timer.Tick += (s, e) =>
            {
                // This is a Forms timer, so Tick runs on the window thread; stopping it first
                // makes the handoff happen once.
                timer.Stop();
                Hide();
                var main = new MainForm();
                main.FormClosed += (s2, e2) => Close();
                main.Show();
            };
            timer.Start();
        }
    }
}
