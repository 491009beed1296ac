/*
 * Shows one service provider's transactions and opens a dialog to add or change one. Query loads
 * the provider's transactions, highest id first, into Data with an added IsSelected column. Add
 * and Update open ServiceAddWindow in "Add" or "Update" mode and re-query after the dialog closes,
 * whatever its result. ServiceId must be set before Query, since it is the only filter.
 */
using Core.Proxy;
using LineSetting.Utils;
using LineSetting.Views;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Data;
using System.Linq;
using System.Windows;

namespace LineSetting.ViewModels
{
    /// <summary>
    /// 服务商账本：交易明细
    /// </summary>
    public class ServiceProviderPayDetailViewModel : NotificationObject
    {
        #region Command definition
        public DelegateCommand QueryCommand { get; private set; }
        public DelegateCommand AddCommand { get; private set; }
        public DelegateCommand UpdateCommand { get; private set; }
        #endregion

        #region Property definition
        /// <summary>
        /// 服务商 ID
        /// </summary>
        private int? _serviceId;
        public int? ServiceId
        {
            get
            {
                return this._serviceId;
            }
            set
            {
                this._serviceId = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.ServiceId));
            }
        }

        /// <summary>
        /// 服务商名称
        /// </summary>
        private string _serviceName;
        public string ServiceName
        {
            get
            {
                return this._serviceName;
            }
            set
            {
                this._serviceName = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.ServiceName));
            }
        }

        /// <summary>
        /// 交易明细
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
        #endregion

        public ServiceProviderPayDetailViewModel()
        {
            this.QueryCommand = new DelegateCommand(this.Query);
            this.AddCommand = new DelegateCommand(this.Add);
            this.UpdateCommand = new DelegateCommand(this.Update);
        }

        /// <summary>
        /// 查询服务商的交易
        /// </summary>
        public void Query()
        {
            try
            {
                // The dates are turned into text in the SQL: the create date with time and the
                // transfer date as a date only. The grid therefore shows both as strings.
                string sql = @"select t.id, t.amount, t.create_user, to_char(t.create_date,'yyyy-mm-dd hh24:mi:ss') create_date, t.memo, t.reference_no, t.system_account, t.other_account, to_char(t.transfer_date,'yyyy-mm-dd') transfer_date from t_service_provider_transaction t where t.service_provider_id = ? order by t.id desc";
                // ServiceId fills the single ? placeholder, and the IsSelected column is appended
                // to the result.
                this.Data = DataRequest.Query(sql, new object[] { this.ServiceId }, DataColumnUtils.IsSelectedDefaultFalse, true);
            }
            catch (Exception ex)
            {
                // On failure the message is shown and Data keeps the result of the previous load.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 新增一笔交易，交易前余额为已列出交易的金额合计
        /// </summary>
        public void Add()
        {
            ServiceAddWindow window = new ServiceAddWindow();
            ServiceAddWindowViewModel vm = window.DataContext as ServiceAddWindowViewModel;
            vm.Type = "Add";
            vm.ServiceProviderId = this.ServiceId;
            // BeforeAmount is the sum of AMOUNT over the rows loaded now, and values that convert
            // to null count as 0. For example, amounts 100, -30 and null give 70. Before any
            // query, Data is null and the sum is 0.
            vm.BeforeAmount = this.Data == null ? 0 : this.Data.AsEnumerable().Sum(i => Converter.Convert<double?>(i["AMOUNT"]) ?? 0);
            window.ShowDialog();
            // The re-query refreshes the list, and with it the total that the next Add will use.
            this.Query();
        }

        /// <summary>
        /// 修改选中的交易
        /// </summary>
        public void Update()
        {
            // Row is the grid's current row. Without one, the user is told to pick a row.
            if (this.Row == null)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                return;
            }
            ServiceAddWindow window = new ServiceAddWindow();
            ServiceAddWindowViewModel vm = window.DataContext as ServiceAddWindowViewModel;
            vm.Type = "Update";
            vm.ServiceProviderId = this.ServiceId;
            // Only the transaction id is handed over here. Unlike Add, no BeforeAmount is set.
            vm.ServiceProviderTransactionId = Converter.Convert<int>(this.Row["ID"]);
            window.ShowDialog();
            this.Query();
        }
    }
}
