/*
 * Backs a dialog that either records a new transaction for a service provider or edits the
 * descriptive fields of an existing one. Type chooses the mode by the exact strings Add or Update.
 * In Update mode, Operate queries the transaction by ServiceProviderId and
 * ServiceProviderTransactionId on a BackgroundWorker, copies the first row into the bound
 * properties and toggles IsLoading around the load. LostFocus recomputes AfterAmount from
 * BeforeAmount and TatalAmount. Save serializes the relevant properties to JSON, posts them to an
 * add or an update endpoint and sets the window's DialogResult to true on a success status. The
 * caller sets Type and the ids before Operate or Save runs.
 */
using Core.Proxy;
using LineSetting.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;

namespace LineSetting.ViewModels
{
    class ServiceAddWindowViewModel :NotificationObject
    {

        #region Property definition
        /// <summary>
        /// Compared case-sensitively with Add and Update. Any other value makes both Operate and
        /// Save do nothing.
        /// </summary>
        private string _type;
        public string Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
                this.RaisePropertyChanged("Type");
            }
        }

        private bool _isEnabled1;
        public bool IsEnabled1
        {
            get
            {
                return this._isEnabled1;
            }
            set
            {
                this._isEnabled1 = value;
                this.RaisePropertyChanged("IsEnabled1");
            }
        }
        private bool _isEnabled2;
        public bool IsEnabled2
        {
            get
            {
                return this._isEnabled2;
            }
            set
            {
                this._isEnabled2 = value;
                this.RaisePropertyChanged("IsEnabled2");
            }
        }

        /// <summary>
        /// Set only by Operate's completion handler. Save in Update mode treats a null table as no
        /// record loaded.
        /// </summary>
        private DataTable _dataList;
        public DataTable DataList
        {
            get
            {
                return this._dataList;
            }
            set
            {
                this._dataList = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.DataList));
            }
        }

        private Visibility _editVisible;
        public Visibility EditVisible
        {
            get
            {
                return this._editVisible;
            }
            set
            {
                this._editVisible = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.EditVisible));
            }
        }

        /// <summary>
        /// Starts at 0. In Add mode it is sent as amount, in Update mode it is filled from the
        /// loaded AMOUNT, and LostFocus adds it to BeforeAmount.
        /// </summary>
        private double? _tatalAmount = 0;
        public double? TatalAmount
        {
            get
            {
                return this._tatalAmount;
            }
            set
            {
                this._tatalAmount = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.TatalAmount));
            }
        }

        private System.Collections.Generic.Dictionary<string, object> _data = new System.Collections.Generic.Dictionary<string, object>();
        public System.Collections.Generic.Dictionary<string, object> Data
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
        /// 操作当前行实体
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
        /// Set to true when the background query starts and cleared in the completion handler on
        /// both of its paths.
        /// </summary>
        private bool _isLoading;
        public bool IsLoading
        {
            get
            {
                return this._isLoading;
            }
            set
            {
                this._isLoading = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.IsLoading));
            }
        }

        /// <summary>
        /// Identifies the transaction that Operate loads. It is a plain int, so an unset value
        /// reaches the query as 0.
        /// </summary>
        private int _serviceProviderTransactionId;
        public int ServiceProviderTransactionId
        {
            get
            {
                return this._serviceProviderTransactionId;
            }
            set
            {
                this._serviceProviderTransactionId = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.ServiceProviderTransactionId));
            }
        }

        private Visibility _menuVisible;
        public Visibility MenuVisible
        {
            get
            {
                return this._menuVisible;
            }
            set
            {
                this._menuVisible = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.MenuVisible));
            }
        }
        /// <summary>
        /// Filled from the loaded ID and sent as id in the update request.
        /// </summary>
        private int? _id;
        public int? Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.Id));
            }
        }
        #region 添加交易账本的参数
        //交易金额
        private int? _amount;
        public int? Amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                this._amount = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.Amount));
            }
        }
        //服务商
        private int? _serviceProviderId;
        /// <summary>
        /// Used in the Update query and required for Add. Save rejects a null value before posting.
        /// </summary>
        public int? ServiceProviderId
        {
            get
            {
                return this._serviceProviderId;
            }
            set
            {
                this._serviceProviderId = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.ServiceProviderId));
            }
        }
        //支付方式
        private int? _payMethod = 2;

        public int? PayMethod
        {
            get
            {
                return this._payMethod;
            }
            set
            {
                this._payMethod = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.PayMethod));
            }
        }
        //交易时间
        private DateTime? _paymentDate;
        /// <summary>
        /// Required for Add. In Update mode it is parsed from the date-only TRANSFER_DATE text.
        /// </summary>
        public DateTime? PaymentDate
        {
            get
            {
                return this._paymentDate;
            }
            set
            {
                this._paymentDate = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.PaymentDate));
            }
        }
        //主账户
        private  string _aymentAccountName;

        /// <summary>
        /// Sent as systemAccount when adding and as system_Account when updating. It is loaded from
        /// SYSTEM_ACCOUNT.
        /// </summary>
        public string PaymentAccountName
        {
            get
            {
                return this._aymentAccountName;
            }
            set
            {
                this._aymentAccountName = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.PaymentAccountName));
            }
        }
        //副账户
        private string _otherAccounts;
        public string OtherAccounts
        {
            get
            {
                return this._otherAccounts;
            }
            set
            {
                this._otherAccounts = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.OtherAccounts));
            }
        }
        //付款人
        private string _Payer= Environmental.Account;
        /// <summary>
        /// Defaults to Environmental.Account when the view model is created. The CREATE_USER value
        /// replaces it when a record is loaded.
        /// </summary>
        public string Payer
        {
            get
            {
                return this._Payer;
            }
            set
            {
                this._Payer= value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.Payer));
            }
        }
        //订单号
        private string _ReferenceNo;
        public string ReferenceNo
        {
            get
            {
                return this._ReferenceNo;
            }
            set
            {
                this._ReferenceNo = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.ReferenceNo));
            }
        }
        //备注
        private string _memo;
        public string Memo
        {
            get
            {
                return this._memo;
            }
            set
            {
                this._memo = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.Memo));
            }
        }

        private int? _paymentId;
        public int? PamentId
        {
            get
            {
                return this._paymentId;
            }
            set
            {
                this._paymentId = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.PamentId));
            }
        }

        /// <summary>
        /// Written by LostFocus. It starts at 0, like BeforeAmount.
        /// </summary>
        private double? _afterAmount = 0;
        public double? AfterAmount
        {
            get
            {
                return this._afterAmount;
            }
            set
            {
                this._afterAmount = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.AfterAmount));
            }
        }

        private double? _beforeAmount = 0;
        public double? BeforeAmount
        {
            get
            {
                return this._beforeAmount;
            }
            set
            {
                this._beforeAmount = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.BeforeAmount));
            }
        }
        #endregion
        #endregion

        #region Command definition
        public DelegateCommand OperateCommand { get; set; }
        public DelegateCommand QueryCommand { get; set; }
        public DelegateCommand LostFocusCommand { get; set; }
        public DelegateCommand<Window> SaveCommand { get; set; }
        public DelegateCommand<Window> CloseCommand { get; set; }
        public DelegateCommand SelectionChangedCommand { get; set; }
        #endregion

        /// <summary>
        /// Wires Operate, Save, Close and LostFocus. Nothing is loaded until OperateCommand runs.
        /// </summary>
        public ServiceAddWindowViewModel()
        {
            
            this.OperateCommand = new DelegateCommand(this.Operate);
            this.SaveCommand = new DelegateCommand<Window>(this.Save);
            this.CloseCommand = new DelegateCommand<Window>(this.Close);
            this.LostFocusCommand = new DelegateCommand(this.LostFocus); 
        }
        #region 逻辑代码
        /// <summary>
        /// 添加或删除
        /// </summary>
        public void Operate()
        {
            //交易账本
            if (this.Type == "Update")
            {
                // Selects the transaction that matches both the provider id and the transaction
                // id. to_char turns the two dates into text, so the completion handler parses them
                // from strings through Converter.
                var sql = string.Format($@" 
                               SELECT t.id,t.amount,
                                   t.create_user,
                                   to_char(t.create_date,'yyyy-mm-dd hh24:mi:ss')create_date,
                                   t.memo,
                                   t.reference_no,
                                   t.system_account,
                                   t.other_account, 
                            to_char(t.transfer_date,'yyyy-mm-dd')transfer_date
                              FROM T_SERVICE_PROVIDER_TRANSACTION t where t.service_provider_id={this.ServiceProviderId} and id={this.ServiceProviderTransactionId}  
                             ");
                if (!string.IsNullOrEmpty(sql))
                {
                    // The query runs on a worker thread so the window stays responsive. The
                    // completed handler runs back on the thread that called RunWorkerAsync when
                    // that thread has a synchronization context, such as the WPF dispatcher.
                    BackgroundWorker bgWorker = new BackgroundWorker();
                    bgWorker.DoWork += (sender, e) =>
                    {
                        try
                        {
                            this.IsLoading = true;
                            // If Query throws, the catch shows the message and e.Result stays
                            // null, which the completed handler treats the same as a null query
                            // result.
                            e.Result = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse, true);
                        }
                        catch (Exception Ex)
                        {
                            MessageBox.Show(Ex.Message);
                        }
                    };
                    bgWorker.RunWorkerCompleted += (sender, e) =>
                    {

                        // A null table, from a failed query or a null result, clears IsLoading and
                        // leaves every field as it was.
                        this.DataList = (DataTable)e.Result;
                        if (this.DataList == null)
                        {
                            this.IsLoading = false;
                            return;
                        }
                        // Only the first row is read. Each value goes through its text form and
                        // Converter to the property's type; for example, an AMOUNT cell of 150.5
                        // becomes 150.5 in TatalAmount.
                        this.Id = Converter.Convert<int?>(this.DataList.Rows[0]["ID"].ToString());
                        this.TatalAmount = Converter.Convert<double?>(this.DataList.Rows[0]["AMOUNT"].ToString());
                        this.PaymentDate = Converter.Convert<DateTime?>(this.DataList.Rows[0]["TRANSFER_DATE"].ToString());
                        this.PaymentAccountName = Converter.Convert<string>(this.DataList.Rows[0]["SYSTEM_ACCOUNT"].ToString());
                        this.ReferenceNo = Converter.Convert<string>(this.DataList.Rows[0]["REFERENCE_NO"].ToString());
                        this.Payer = Converter.Convert<string>(this.DataList.Rows[0]["CREATE_USER"]);
                        this.Memo= Converter.Convert<string>(this.DataList.Rows[0]["MEMO"]);
                        // IsLoading is cleared only after every field has been assigned.
                        this.IsLoading = false;
                    };
                    bgWorker.RunWorkerAsync();
                }

            }
        }
        /// <summary>
        /// 计算金额
        /// </summary>
        private void LostFocus()
        {
            try
            {
                // This is nullable addition: if either amount is null the result is null,
                // otherwise 100 + 50 gives 150. The catch keeps a focus change from ever raising
                // an error.
                this.AfterAmount = this.BeforeAmount + this.TatalAmount;
            }
            catch (Exception Ex)
            {

            }
        }
        private void Close(Window win)
        {
            win.Close();
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="win">窗口</param>
        private void Save(Window win)
        {
            //本金账本
            if (this.Type == "Add")
            {
                //执行数据插入操作
                var entity = new { serviceProviderId = this.ServiceProviderId, amount = this.TatalAmount, memo = this.Memo, referenceNo = this.ReferenceNo, systemAccount = this.PaymentAccountName, otherAccount = this.OtherAccounts, transferDate = this.PaymentDate };
                // Provider, amount and transfer date must all be set. Memo, reference number and
                // the accounts may be null.
                if (entity.serviceProviderId == null || entity.amount == null || entity.serviceProviderId == null || entity.transferDate == null)
                {
                    MessageBox.Show(Core.Proxy.Language.Get("Lang.PleasePerfectInfo"));
                    return;
                }
                // Json.NET uses the anonymous type's property names as JSON keys, so these
                // camelCase names are the field names the endpoint receives.
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(entity);
                Result<int?> result = DataRequest.Post<int?>("/serviceProvider/transaction", json, 300000, true);
                // Only a Status of exactly success counts. Anything else shows the server's
                // Message after the failure text, and the window stays open.
                if (result.Status == "success")
                {
                    Utils.Toast.Show(Core.Proxy.Language.Get("Lang.AddSuccess"));
                    // Reports success to whoever opened the dialog. On a window opened with
                    // ShowDialog, setting this also closes it.
                    win.DialogResult = true;
                }
                else
                {
                    MessageBox.Show(Core.Proxy.Language.Get("Lang.AddFailed") + ":" + result.Message);
                }

            }
            //交易账本
            if (this.Type == "Update")
            {
                //执行数据更新操作
                if (this.DataList == null)
                {
                    // Without a loaded record there is no id to update, so Save returns without a
                    // message.
                    return;
                }
                try
                {
                    // Only the id plus the memo, reference number and main account are sent. The
                    // other fields are not part of the update request.
                    var entity = new
                    {
                      id=this.Id,
                      memo = this.Memo,
                      reference_No = this.ReferenceNo,
                      system_Account = this.PaymentAccountName

                    };
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(entity);
                    // Posts to the update endpoint. Success shows a toast and sets DialogResult;
                    // failure shows the server's message.
                    Result<int?> result = DataRequest.Post<int?>("/serviceProvider/transactionUpdate", json, 300000, true);
                    if (result.Status == "success")
                    {
                        Utils.Toast.Show(Core.Proxy.Language.Get("Lang.UpdateSuccess"));
                        win.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(Core.Proxy.Language.Get("Lang.UpdateFailed") + ":" + result.Message);
                    }
                }
                catch (Exception Ex)
                {

                }



            }
        }

     
        #endregion
    }
}
