/*
 * Window whose Text property reads and writes ContentBox.Text directly, so callers set the shown
 * text without any view model.
 */
using System.Windows;

namespace LineSetting.Views.WIN
{
    /// <summary>
    /// 只读显示一段多行文字
    /// </summary>
    public partial class TextWindow : Window
    {
        public TextWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示的文字
        /// </summary>
        public string Text
        {
            get { return ContentBox.Text; }
            set { ContentBox.Text = value; }
        }
    }
}
