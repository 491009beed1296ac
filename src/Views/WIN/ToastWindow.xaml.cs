/*
 * Toast window that shows itself from its constructor and closes itself after the given number of
 * seconds, using a DispatcherTimer on the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace LineSetting.Views.WIN
{
    /// <summary>
    /// 提示窗口：显示一段文字，到时自动关闭
    /// </summary>
    public partial class ToastWindow : Window
    {
        /// <summary>
        /// 构造并显示
        /// </summary>
        /// <param name="text">提示文字</param>
        /// <param name="seconds">显示秒数</param>
        public ToastWindow(string text, double seconds)
        {
            InitializeComponent();
            MessageText.Text = text;
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(seconds) };
            timer.Tick += (s, e) =>
            {
                // Stopping the timer first makes Tick act only once; otherwise Close would be
                // called again on every interval.
                timer.Stop();
                Close();
            };
            timer.Start();
            Show();
        }
    }
}
