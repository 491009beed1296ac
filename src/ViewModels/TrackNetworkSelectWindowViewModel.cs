/*
 * Lets the user pick one connected tracking network from the cached list. Query copies the cached
 * table into Data. OK takes the first ticked row, or else the current row, stores its Name in
 * Result and closes the dialog with true. Cancel closes with false. The caller reads Result once
 * ShowDialog returns true.
 */
using Core.Proxy;
using LineSetting.Data;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.Data;
using System.Linq;
using System.Windows;

namespace LineSetting.ViewModels
{
    /// <summary>
    /// 选择已接入的跟踪网络
    /// </summary>
    public class TrackNetworkSelectWindowViewModel : NotificationObject
    {
        #region Command definition
        public DelegateCommand QueryCommand { get; private set; }
        public DelegateCommand<Window> OKCommand { get; private set; }
        public DelegateCommand<Window> CancelCommand { get; private set; }
        #endregion

        #region Property definition
        /// <summary>
        /// 跟踪网络（Name、Website、IsSelected）
        /// </summary>
        private DataTable _data;
        public DataTable Data
        {
            get
            {
                return this._data;
            }
            set
            {
                this._data = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.Data));
            }
        }

        /// <summary>
        /// 当前行
        /// </summary>
        private DataRowView _row;
        public DataRowView Row
        {
            get
            {
                return this._row;
            }
            set
            {
                this._row = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.Row));
            }
        }

        /// <summary>
        /// 选中的跟踪网络名称
        /// </summary>
        private string _result;
        public string Result
        {
            get
            {
                return this._result;
            }
            set
            {
                this._result = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.Result));
            }
        }
        #endregion

        public TrackNetworkSelectWindowViewModel()
        {
            this.QueryCommand = new DelegateCommand(this.Query);
            this.OKCommand = new DelegateCommand<Window>(this.OK);
            this.CancelCommand = new DelegateCommand<Window>(this.Cancel);
        }

        /// <summary>
        /// 取缓存的跟踪网络（复制一份，勾选不留在缓存里）
        /// </summary>
        public void Query()
        {
            // If the cache yields null, the ?. operator leaves Data null, and OK then falls back
            // to Row alone.
            this.Data = new DynamicDataProvider { Cache = true }.ConnectedTrackNetwrok?.Copy();
        }

        /// <summary>
        /// 确定：取勾选的一行，没有勾选时取当前行
        /// </summary>
        /// <param name="window">窗口</param>
        public void OK(Window window)
        {
            // A ticked row wins over the highlighted one, and with several ticked, the first in
            // table order is taken. For example, with A highlighted and B ticked, B is chosen. The
            // table must have an IsSelected column, because indexing a missing column throws.
            DataRow row = this.Data?.AsEnumerable().FirstOrDefault(i => Converter.Convert<bool>(i["IsSelected"])) ?? this.Row?.Row;
            if (row == null)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                return;
            }
            this.Result = Converter.Convert<string>(row["Name"]);
            // Setting DialogResult closes the modal window, so Result has to be set before it.
            window.DialogResult = true;
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="window">窗口</param>
        public void Cancel(Window window)
        {
            // Result is left as it was, so a stale value from an earlier OK can remain.
            window.DialogResult = false;
        }
    }
}
