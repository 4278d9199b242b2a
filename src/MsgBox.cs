/*
 * Wraps MessageBox.Show so callers choose only between OK and Yes/No buttons; the one-argument
 * form uses the title 提示 with OK.
 */
using System.Windows.Forms;

namespace WordCount
{
    /// <summary>
    /// 统一的消息框。
    /// </summary>
    public static class MsgBox
    {
        public enum MyButtons { OK, YesNo }

        public static DialogResult Show(string text)
        {
            return Show(text, "提示", MyButtons.OK);
        }

        public static DialogResult Show(string text, string title, MyButtons buttons)
        {
            return MessageBox.Show(text, title,
                buttons == MyButtons.YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK);
        }
    }
}
