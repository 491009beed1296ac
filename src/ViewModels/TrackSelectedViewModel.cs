/*
 * Lets the user pick one order-tracking status from a list. Query loads OrderTrack items into
 * Data. OK takes the first ticked item, or the current row when none is ticked, copies its code,
 * status, name and alias into four properties and closes with true. Cancel closes with false and
 * leaves those properties unchanged, so the caller should read them only after ShowDialog returns
 * true.
 */
using Core.Proxy;
using LineSetting.Data;
using LineSetting.Models;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LineSetting.ViewModels
{
    /// <summary>
    /// 选择跟踪状态
    /// </summary>
    public class TrackSelectedViewModel : NotificationObject
    {
        #region Command definition
        public DelegateCommand QueryCommand { get; private set; }
        public DelegateCommand<Window> OKCommand { get; private set; }
        public DelegateCommand<Window> CancelCommand { get; private set; }
        #endregion

        #region Property definition
        /// <summary>
        /// 跟踪状态列表
        /// </summary>
        private List<OrderTrack> _data;
        public List<OrderTrack> Data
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
        private OrderTrack _row;
        public OrderTrack Row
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
        /// 选中的跟踪代码
        /// </summary>
        private string _track_code;
        public string Track_code
        {
            get
            {
                return this._track_code;
            }
            set
            {
                this._track_code = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.Track_code));
            }
        }

        /// <summary>
        /// 选中的跟踪状态
        /// </summary>
        private string _trackingStatus;
        public string TrackingStatus
        {
            get
            {
                return this._trackingStatus;
            }
            set
            {
                this._trackingStatus = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.TrackingStatus));
            }
        }

        /// <summary>
        /// 本地信息（名称）
        /// </summary>
        private string _localInfo;
        public string LocalInfo
        {
            get
            {
                return this._localInfo;
            }
            set
            {
                this._localInfo = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.LocalInfo));
            }
        }

        /// <summary>
        /// 标准信息（别名）
        /// </summary>
        private string _standardInfo;
        public string StandardInfo
        {
            get
            {
                return this._standardInfo;
            }
            set
            {
                this._standardInfo = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.StandardInfo));
            }
        }
        #endregion

        public TrackSelectedViewModel()
        {
            this.QueryCommand = new DelegateCommand(this.Query);
            this.OKCommand = new DelegateCommand<Window>(this.OK);
            this.CancelCommand = new DelegateCommand<Window>(this.Cancel);
        }

        /// <summary>
        /// 查询跟踪状态
        /// </summary>
        public void Query()
        {
            try
            {
                this.Data = new DynamicDataProvider().OrderTracksList;
            }
            catch (System.Exception ex)
            {
                // On failure the message is shown and the previous Data is kept.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 确定：取勾选的一项，没有勾选时取当前行
        /// </summary>
        /// <param name="window">窗口</param>
        public void OK(Window window)
        {
            // A ticked item takes priority over the highlighted row. For example, with X
            // highlighted and Y ticked, Y is used. When Data is null, the left side is null and
            // Row is used.
            OrderTrack item = this.Data?.FirstOrDefault(i => i.IsSelected) ?? this.Row;
            if (item == null)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                return;
            }
            this.Track_code = item.Code;
            // The numeric status is exposed as text: 3 becomes "3", and a null status gives null
            // rather than an empty string.
            this.TrackingStatus = item.TrackingStatus?.ToString();
            this.LocalInfo = item.Name;
            this.StandardInfo = item.Alias;
            // Closing comes last, so all four values are in place when ShowDialog returns.
            window.DialogResult = true;
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="window">窗口</param>
        public void Cancel(Window window)
        {
            window.DialogResult = false;
        }
    }
}
