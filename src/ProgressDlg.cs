/*
 * Progress window for counting that shows status text and lets the user ask a running count to
 * stop. Counting code is given the public progressor; each report it makes reaches the second
 * label through OnReport, and its NeedStop flag carries the stop request. The Stop button sets
 * that flag, and closing the form clears the flag and restores the button so the same dialog can
 * be shown again.
 */
using System;
using System.Windows.Forms;
using WordCount.Tools;

namespace WordCount_DRADATO
{
    public class ProgressDlg : Form
    {
        public Progressor<string> progressor;
        public ProgressDlg()
        {
            // Each report sent through this progressor calls OnReport, which writes the message
            // into progText2.
            progressor = new Progressor<string>(OnReport);
            InitializeComponent();
        }

        private System.ComponentModel.IContainer components = null;
        private ProgressBar progressBar1;
        private Label progText1;
        private Button button1;
        private Label progText2;
        private Label filename;
        private Action<string> handler;

        protected void OnReport(string value)
        {
            ProgressText2 = value;
        }

        public int ProgressValue
        {
            get { return progressBar1.Value; }
            set { progressBar1.Value = value; }
        }

        public string ProgressText1
        {
            get { return progText1.Text; }
            set { progText1.Text = value; }
        }

        public string ProgressText2
        {
            get { return progText2.Text; }
            set { progText2.Text = value; }
        }

        public int progressMaxValue
        {
            get { return progressBar1.Maximum; }
            set { progressBar1.Maximum = value; }
        }

        /// <summary>
        /// Reads and writes the progressor's own flag, so code holding the form and code holding
        /// only the progressor see the same stop request.
        /// </summary>
        public bool needStop
        {
            get { return progressor.NeedStop; }
            set { progressor.NeedStop = value; }
        }
        public string FileName
        {
            get { return filename.Text; }

            set { filename.Text = value; }
        }
        
        private void ProgressDlg_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The button only sets the flag. The bar switches to marquee and the button is disabled so
        /// it cannot be pressed again while the work winds down.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            progressor.NeedStop = true;
            progressBar1.Style = ProgressBarStyle.Marquee;
            button1.Enabled = false;
            button1.Text = progText1.Text = "正在停止...";
        }

        private void progressBar2_Click(object sender, EventArgs e)
        {

        }

        private void filename_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Resets the stop flag, bar style and button so that a later run with this same form
        /// starts from the normal state.
        /// </summary>
        private void ProgressDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            progressBar1.Style = ProgressBarStyle.Continuous;
            button1.Enabled = true;
            button1.Text = progText1.Text = "停止";
            needStop = false;
        }
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar1 = new ProgressBar();
            this.progText1 = new Label();
            this.button1 = new Button();
            this.progText2 = new Label();
            this.filename = new Label();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(64, 51);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(2);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(264, 8);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 0;
            // 
            // progText1
            // 
            this.progText1.Location = new System.Drawing.Point(67, 14);
            this.progText1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.progText1.Name = "progText1";
            this.progText1.Size = new System.Drawing.Size(100, 16);
            this.progText1.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(174, 64);
            this.button1.Margin = new System.Windows.Forms.Padding(2);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(56, 31);
            this.button1.TabIndex = 2;
            this.button1.Text = "停止";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // progText2
            // 
            this.progText2.Location = new System.Drawing.Point(67, 33);
            this.progText2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.progText2.Name = "progText2";
            this.progText2.Size = new System.Drawing.Size(262, 16);
            this.progText2.TabIndex = 4;
            // 
            // filename
            // 
            this.filename.Location = new System.Drawing.Point(172, 14);
            this.filename.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.filename.Name = "filename";
            this.filename.Size = new System.Drawing.Size(157, 16);
            this.filename.TabIndex = 5;
            this.filename.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.filename.Click += new System.EventHandler(this.filename_Click);
            // 
            // ProgressDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 106);
            this.ControlBox = false;
            this.Controls.Add(this.filename);
            this.Controls.Add(this.progText2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.progText1);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ProgressDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "统计中...";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProgressDlg_FormClosed);
            this.Load += new System.EventHandler(this.ProgressDlg_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
