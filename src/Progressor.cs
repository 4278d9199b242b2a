using System;

namespace WordCount.Tools
{
    /// <summary>
    /// 进度回报 + 停止标志。基于 System.Progress&lt;T&gt;：回报被投递到创建时所在线程
    /// （窗口线程）的同步上下文，工作线程里 Report 也能安全地更新界面。
    /// </summary>
    public class Progressor<T> : Progress<T>
    {
        public Progressor(Action<T> handler) : base(handler)
        {
        }

        // 置位后，统计在下一个检查点停下
        public volatile bool NeedStop;

        public void Report(T value)
        {
            OnReport(value);
        }
    }
}
