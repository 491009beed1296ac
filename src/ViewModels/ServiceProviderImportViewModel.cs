/*
 * Loads, edits and bulk-creates service providers from a grid. Init must run first: it builds
 * DataList with selection and status columns plus one text column per provider field. Import,
 * AddLine and DeleteLine all write to that table without creating it. Import fills the table from
 * an Excel file whose headers match the localized captions that DownloadTemplate writes. Save
 * sends each selected row to the server on background threads and writes a per-row outcome into
 * RunStatus and RunResult. Those cells are written through the application dispatcher, so the
 * bound table is only changed on the UI thread.
 */
using Core.Proxy;
using Export;
using LineSetting.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Win32;
using Newtonsoft.Json;
using NPOI.SS.Formula.Functions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;

namespace LineSetting.ViewModels
{
    class ServiceProviderImportViewModel :NotificationObject
    {
        #region Command definition
        public DelegateCommand InitCommand { get; private set; }
        public DelegateCommand AddLineCommand { get; private set; }
        public DelegateCommand DeleteLineCommand { get; private set; }
        public DelegateCommand DownloadTemplateCommand { get; private set; }
        public DelegateCommand ImportCommand { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }
        #endregion
        #region Property definition
        /// <summary>
        /// 表格数据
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
        #endregion
        public ServiceProviderImportViewModel()
        {
            this.InitCommand = new DelegateCommand(this.Init);
            this.ImportCommand = new DelegateCommand(this.Import);
            this.AddLineCommand = new DelegateCommand(this.AddLine);
            this.DeleteLineCommand = new DelegateCommand(this.DeleteLine);
            this.DownloadTemplateCommand = new DelegateCommand(this.DownloadTemplate);
            this.SaveCommand = new DelegateCommand(this.Save);
        }

        /// <summary>
        /// IsSelected is typed bool and RunStatus int; every other column is a string. Imported and
        /// typed values stay text until Save converts them.
        /// </summary>
        private void Init()
        {
            this.DataList = new DataTable();
            this.DataList.Columns.Add("IsSelected", typeof(bool));
            this.DataList.Columns.Add("RunStatus", typeof(int));
            this.DataList.Columns.Add("RunResult", typeof(string));
            this.DataList.Columns.Add("Name", typeof(string));
            this.DataList.Columns.Add("Account", typeof(string));
            this.DataList.Columns.Add("Password", typeof(string));
            this.DataList.Columns.Add("WebSite", typeof(string));
            this.DataList.Columns.Add("Address", typeof(string));
            this.DataList.Columns.Add("CooperationState", typeof(string));
            this.DataList.Columns.Add("Contact", typeof(string));
            this.DataList.Columns.Add("Phone", typeof(string));
            this.DataList.Columns.Add("Memo", typeof(string));
        }

        public void Save()
        {
            if (DataList == null)
            {
                return;
            }
            // Nothing is sent unless the user confirms with OK.
            if (System.Windows.MessageBox.Show(Core.Proxy.Language.Get("Lang.Alert.AreYouSure", "Lang.Save"), Core.Proxy.Language.Get("Lang.Title.Alert"), System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.OK)
            {
                // bool.Parse on the cell text picks the rows whose IsSelected is true. Rows from
                // Import and AddLine start out false.
                List<DataRow> list = DataList.AsEnumerable().Where(i => { return bool.Parse(i["IsSelected"].ToString()); }).ToList();
                if (list.Count == 0 || list == null)
                {
                    System.Windows.MessageBox.Show(Core.Proxy.Language.Get("Lang.PleaseCheckTheData"));
                    return;
                }
                //执行添加该行
                try
                {
                    // The loop runs on its own thread, so the name checks and countdown.Wait do
                    // not block the UI. The surrounding try only covers creating and starting that
                    // thread.
                    Thread threadCheck = new Thread(() =>
                    {
                        // These calls change the thread-pool limits for the whole process, not
                        // only for this batch.
                        ThreadPool.SetMinThreads(1, 1);
                        ThreadPool.SetMaxThreads(3, 3);
                        // The count equals the number of selected rows, and each row signals
                        // exactly once: either on the existing-name path or in the worker's
                        // finally. Wait therefore returns only after every row is handled.
                        CountdownEvent countdown = new CountdownEvent(list.Count);
                        foreach (var item in list)
                        {
                            // The name lookup runs on this thread, one row at a time, before that
                            // row's post is queued. A non-null dictionary is treated as an
                            // existing provider, so the row is marked failed and not posted.
                            var dic = DataRequest.QueryDictionary("select * from t_service_provider where name= ?", new object[] { item["Name"].ToString() });
                            if (dic != null)
                            {
                                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                {
                                    item["RunStatus"] = 0;
                                    item["RunResult"] = Core.Proxy.Language.Get("Lang.Alert.Existed", "Lang.Permission.R_ServiceProvider");
                                });
                                countdown.Signal();
                                continue;
                            }
                            // Posting is queued to the thread pool, so several rows can be in
                            // flight at once and may finish in any order.
                            ThreadPool.QueueUserWorkItem(p =>
                            {
                                try
                                {
                                    // Only the exact literal that AddLine puts in new rows maps to
                                    // 1. Any other text, including an empty cell, maps to 0.
                                    var CooperationState = 0;
                                    if (Converter.Convert<string>(item["CooperationState"]) == "合作")
                                    {
                                        CooperationState = 1;
                                    }
                                    var serviceProvider = new
                                    {
                                        name = Converter.Convert<string>(item["Name"]),
                                        account = Converter.Convert<string>(item["Account"]),
                                        password = Converter.Convert<string>(item["Password"]),
                                        website = Converter.Convert<string>(item["WebSite"]),
                                        address = Converter.Convert<string>(item["Address"]),
                                        contact = Converter.Convert<string>(item["Contact"]),
                                        phone = Converter.Convert<string>(item["Phone"]),
                                        cooperationState = CooperationState,
                                        memo = Converter.Convert<string>(item["Memo"])
                                                };
                                    // A blank name shows a message and leaves the row's status
                                    // unchanged. The finally block still signals the countdown.
                                    if (string.IsNullOrWhiteSpace(serviceProvider.name))
                                    {
                                        System.Windows.MessageBox.Show(Core.Proxy.Language.Get("Lang.Alert.Required", "Lang.ServiceProvider"));
                                        return;
                                    }
                                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(serviceProvider);
                                    var result = DataRequest.Post<int?>("/serviceProvider/add", json, 300000, true);
                                    // Both outcomes update the row through the dispatcher: 1 with
                                    // a success text, or 0 with a failure text.
                                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        if (result.Status == "success")
                                        {
                                            item["RunStatus"] = 1;
                                            item["RunResult"] = Core.Proxy.Language.Get("Lang.RunSuccess");
                                        }
                                        else
                                        {
                                            item["RunStatus"] = 0;
                                            item["RunResult"] = Core.Proxy.Language.Get("Lang.RunFailed");
                                        }
                                    });
                                }
                                catch (Exception Ex)
                                {
                                    // An exception during conversion or posting marks the row
                                    // failed, the same way as a failed response.
                                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        item["RunStatus"] = 0;
                                        item["RunResult"] = Core.Proxy.Language.Get("Lang.RunFailed");
                                    });
                                }
                                finally
                                {
                                    countdown.Signal();
                                }
                            });
                        }
                        // This blocks only the background thread, until every queued row has
                        // signalled.
                        countdown.Wait();
                    });
                    threadCheck.Start();
                }
                catch (Exception Ex)
                {
                    System.Windows.MessageBox.Show(Ex.Message);
                }
            }
          
        }

        public void Import()
        {
                // Only .xls and .xlsx files are offered.
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "Excel文件|*.xls;*.xlsx";
                if (ofd.ShowDialog() == true)
                {
                    // Keys are the localized column captions and values are the DataList column
                    // names. Dictionary.Add throws if two captions resolve to the same text, and
                    // that happens before the try.
                    Dictionary<string, string> columnMappings = new Dictionary<string, string>();
                    columnMappings.Add(Core.Proxy.Language.Get("Lang.Name"), "Name");
                    columnMappings.Add(Core.Proxy.Language.Get("Lang.Account"), "Account");
                    columnMappings.Add(Core.Proxy.Language.Get("Lang.PassWord"), "Password");
                    columnMappings.Add(Core.Proxy.Language.Get("Lang.Enum.WebSite"), "WebSite");
                    columnMappings.Add(Core.Proxy.Language.Get("Lang.Addr"), "Address");
                    columnMappings.Add(Core.Proxy.Language.Get("Lang.CooperationStatus"), "CooperationState");
                    columnMappings.Add(Core.Proxy.Language.Get("Lang.ContactsUser"), "Contact");
                    columnMappings.Add(Core.Proxy.Language.Get("Lang.ContactPhone"), "Phone");
                    columnMappings.Add(Core.Proxy.Language.Get("Lang.Memo"), "Memo");
                    // The loop below reads each mapped column by name. A file missing one of the
                    // captions makes the indexer throw, which ends in the catch with the Excel
                    // error message.
                    System.Data.DataTable dt = ExcelHelper.ExcelToTable(ofd.FileName, columnMappings, "");
                    try
                    {
                        // Existing rows are cleared first, so an import replaces the grid instead
                        // of appending to it. If Init has not run, DataList is null and NewRow
                        // throws into the catch.
                        DataList?.Clear();
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            var dr = DataList.NewRow();
                            dr["Name"] = dt.Rows[i]["Name"].ToString();
                            dr["Account"] = dt.Rows[i]["Account"].ToString();
                            dr["Password"] = dt.Rows[i]["Password"].ToString();
                            dr["WebSite"] = dt.Rows[i]["WebSite"].ToString();
                            dr["Address"] = dt.Rows[i]["Address"].ToString();
                            dr["CooperationState"] = dt.Rows[i]["CooperationState"].ToString();
                            dr["Contact"] = dt.Rows[i]["Contact"].ToString();
                            dr["Phone"] = dt.Rows[i]["Phone"].ToString();
                            dr["Memo"] = dt.Rows[i]["Memo"].ToString();
                            // Imported rows start unselected, and RunStatus and RunResult stay
                            // null until Save fills them.
                            dr["IsSelected"] = false;
                            DataList.Rows.Add(dr);

                     }
                }
                    catch (Exception ex)
                    {
                        System.Windows.MessageBox.Show(Core.Proxy.Language.Get("Lang.ExcelError") + ex.Message);
                    }
                }
           
        }

        public void AddLine()
        {
            var newRow = DataList.NewRow();
            // The text is assigned to the bool column, so the row starts unselected like imported
            // rows.
            newRow["IsSelected"] = "False";
            // New rows default to the cooperation literal that Save maps to 1.
            newRow["CooperationState"] = "合作";
            DataList.Rows.Add(newRow);
            // Copying the view into a new table and assigning it raises the DataList change
            // notification, so bindings pick up the added row. The previous table object is
            // dropped.
            DataList = DataList.DefaultView.ToTable();
        }

        public void DeleteLine()
        {
            // Rows are collected first because removing them from Rows inside a foreach over Rows
            // would break the enumeration.
            List<DataRow> list = new List<DataRow>();
            foreach (DataRow row in DataList.Rows)
            {
                // Compares the cell text with True, which is how a true bool prints. Null cells
                // print as empty text and are kept.
                if (row["IsSelected"].ToString().Equals("True"))
                {
                    list.Add(row);
                }
            }
            foreach (DataRow row in list)
            {
                DataList.Rows.Remove(row);
            }
        }

        public void DownloadTemplate()
        {
            // The captions repeat the keys used in Import's column mapping, so a filled-in
            // template maps back onto DataList's columns when it is imported.
            ExportUtils.DownloadTemplate(new List<ExcelGridTextColumn>(){
                new ExcelGridTextColumn(
                    Core.Proxy.Language.Get("Lang.Name")
                    ,"Name"
                    ),
                   new ExcelGridTextColumn(
                   Core.Proxy.Language.Get("Lang.Account")
                           ,"Account"
                    ),
                   new ExcelGridTextColumn(
                   Core.Proxy.Language.Get("Lang.PassWord")
                           ,"Password"
                    ),
                   new ExcelGridTextColumn(
                   Core.Proxy.Language.Get("Lang.Enum.WebSite")
                           ,"Website"
                    ),
                   new ExcelGridTextColumn(
                   Core.Proxy.Language.Get("Lang.Addr")
                           ,"Address"
                    ),
                   new ExcelGridTextColumn(
                   Core.Proxy.Language.Get("Lang.CooperationStatus")
                           ,"CooperationState"
                    ),
                   new ExcelGridTextColumn(
                   Core.Proxy.Language.Get("Lang.ContactsUser")
                           ,"Contact"
                    ),
                   new ExcelGridTextColumn(
                   Core.Proxy.Language.Get("Lang.ContactPhone")
                           ,"Phone"
                    ),
                   new ExcelGridTextColumn(
                   Core.Proxy.Language.Get("Lang.Memo")
                           ,"Memo"
                    )
                }, Core.Proxy.Language.Get("Lang.ServiceProviderTemplate"));
           
        }
    }
}
