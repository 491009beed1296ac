// 替身：AvalonEdit 的 TextDocument（包源中没有可在此用的 AvalonEdit），只有 Text。
using System.ComponentModel;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// 文本文档：编辑器绑定的文本
    /// </summary>
    public class TextDocument : INotifyPropertyChanged
    {
        private string _text = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Text
        {
            get { return _text; }
            set
            {
                // Null becomes empty here, whereas AvalonEdit's TextDocument throws
                // ArgumentNullException.
                _text = value ?? string.Empty;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text)));
            }
        }
    }
}
