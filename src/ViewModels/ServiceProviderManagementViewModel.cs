/*
 * Lists service providers in a DataTable and edits the selected one through bound form fields.
 * Query and Search fill BaseSql's where slot, load the rows, reset the selection to the first row
 * and copy Row into the fields through SelectionChange. Save reads those fields back, posting to
 * an add endpoint when Id is 0 or null and to an update endpoint otherwise. Updates are written
 * into Row in place, while adds reload the whole list. Delete works on the checked rows,
 * BalanceDetail on the current Row, and Import reloads the list after its window closes.
 */
using System;
using System.Data;
using System.Windows;
using LineSetting.Views;
using Core.Proxy;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Commands;
using LineSetting.Utils;
using System.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LineSetting.ViewModels
{
    public class ServiceProviderManagementViewModel : NotificationObject
    {
        public DelegateCommand QueryCommand { get; private set; }//查询
        public DelegateCommand AddCommand { get; private set; }//添加
        public DelegateCommand DeleteCommand { get; private set; }//删除
        public DelegateCommand SaveCommand { get; private set; }//保存
        public DelegateCommand ImportCommand { get; private set; }//导入
        public DelegateCommand BalanceDetailCommand { get; private set; }//查看余额明细
        /// <summary>
        /// Bound to the grid's selection change; it only runs SelectionChange, which reloads the
        /// form fields from Row.
        /// </summary>
        public DelegateCommand SelectionChangeCommand { get; private set; }

        /// <summary>
        /// Set to Search in the constructor, so invoking it with the search text runs Search,
        /// unless it is replaced from outside.
        /// </summary>
        public Action<string> SearchAction { get; set; }

        /// <summary>
        /// Starts Collapsed and is set once in the constructor by comparing the configured server
        /// URL with one fixed address.
        /// </summary>
        private Visibility _isVisi = Visibility.Collapsed;
        public Visibility IsVisi
        {
            get { return _isVisi; }
            set
            {
                _isVisi = value;
                RaisePropertyChanged("IsVisi");
            }
        }
        /// <summary>
        /// Holds the text "Visible" or "Collapsed" rather than a Visibility value, chosen in the
        /// constructor from the W_ServiceProvider permission.
        /// </summary>
        private string _serviceProviderAuth;
        public string ServiceProviderAuth
        {
            get { return _serviceProviderAuth; }
            set
            {
                _serviceProviderAuth = value;
                RaisePropertyChanged("ServiceProviderAuth");
            }
        }

        #region 属性
        /// <summary>
        /// Replaced as a whole by Query, Search and Delete, while Add inserts into it directly.
        /// Before the first load it is null: Add then throws, and Delete shows the error in a
        /// message box.
        /// </summary>
        private DataTable _data;
        public DataTable Data
        {
            get { return _data; }
            set
            {
                _data = value;
                RaisePropertyChanged("Data");
            }
        }
        /// <summary>
        /// The grid row whose values fill the form. This class never assigns it, so it is only set
        /// from outside. SelectionChange, Save and BalanceDetail all read it.
        /// </summary>
        private DataRowView _row;
        public DataRowView Row
        {
            get { return _row; }
            set
            {
                _row = value;
                RaisePropertyChanged("Row");
            }
        }
        /// <summary>
        /// Set to 0 after each load and after Add, so the first row becomes the selection; null
        /// means no index has been set.
        /// </summary>
        private int? _selectedIndex;
        public int? SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                RaisePropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// Id of the record in the form: 0 or null makes Save create a new provider, and any other
        /// value makes it update that id.
        /// </summary>
        private int? _id;
        public int? Id
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged("Id");
            }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }
        private string _address;
        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                RaisePropertyChanged("Address");
            }
        }
        private string _contact;
        public string Contact
        {
            get { return _contact; }
            set
            {
                _contact = value;
                RaisePropertyChanged("Contact");
            }
        }
        private string _phone;
        public string Phone
        {
            get { return _phone; }
            set
            {
                _phone = value;
                RaisePropertyChanged("Phone");
            }
        }

        private string _account;
        public string Account
        {
            get { return _account; }
            set
            {
                _account = value;
                RaisePropertyChanged("Account");
            }
        }

        private string _password;
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                RaisePropertyChanged("Password");
            }
        }

        private string _website;
        public string WebSite
        {
            get { return _website; }
            set
            {
                _website = value;
                RaisePropertyChanged("WebSite");
            }
        }
        public string _cooperationstate;
        public string CooperationState
        {
            get { return _cooperationstate; }
            set
            {
                _cooperationstate = value;
                RaisePropertyChanged("CooperationState");
            }
        }
        private decimal? _discount;
        public decimal? Discount
        {
            get { return _discount; }
            set
            {
                _discount = value;
                RaisePropertyChanged("Discount");
            }
        }
        private string _memo;
        public string Memo
        {
            get { return _memo; }
            set
            {
                _memo = value;
                RaisePropertyChanged("Memo");
            }
        }

        /// <summary>
        /// Composite format string with one {0} slot for a where clause. The ordering uses Oracle's
        /// NLSSORT with a pinyin collation, so Chinese names sort by pronunciation.
        /// </summary>
        public string BaseSql { set; get; }

        #endregion 属性

        #region 构造

        public ServiceProviderManagementViewModel()
        {
            // On this one configured server address IsVisi stays Collapsed; on every other server
            // it is Visible.
            if (Language.Get("server.url") == "http://203.0.113.10:8011")
            {
                IsVisi = Visibility.Collapsed;
            }
            else
            {
                IsVisi = Visibility.Visible;
            }
            if (UserPermition.HasPermition("W_ServiceProvider"))
            {
                ServiceProviderAuth = "Visible";
            }
            else
            {
                ServiceProviderAuth = "Collapsed";
            }

            QueryCommand = new DelegateCommand(Query);
            SaveCommand = new DelegateCommand(Save);
            AddCommand = new DelegateCommand(Add);
            DeleteCommand = new DelegateCommand(Delete);
            ImportCommand = new DelegateCommand(Import);
            BalanceDetailCommand = new DelegateCommand(BalanceDetail);
            SelectionChangeCommand = new DelegateCommand(SelectionChange);
            SearchAction = new Action<string>(Search);
            BaseSql = @"select * from t_service_provider t {0} order by nlssort(t.name,'nls_sort=schinese_pinyin_m')";
        }
        #endregion 构造
        #region 命令动作

        public void Query()
        {
            try
            {
                // "where 1=1" matches every row and still fills the {0} slot, so BaseSql can
                // always take a where clause.
                string sql = string.Format(BaseSql, "where 1=1");
                Data = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
                // SelectionChange reads Row, not SelectedIndex, so after the reset the fields
                // match whatever Row holds at the moment it runs.
                SelectedIndex = 0;
                SelectionChange();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 增
        /// </summary>
        public void Add()
        {
            // NewRow gives a row with this table's columns; only name, ID and cooperation status
            // are filled, and the rest stay empty.
            DataRow newRow = Data.NewRow();
            newRow["Name"] = Language.Get("Lang.NewItem");
            // An ID of 0 marks the row as not yet stored: once SelectionChange loads it, Id
            // becomes 0 and Save posts it to the add endpoint.
            newRow["ID"] = "0";
            newRow["COOPERATION_STATUS"] = 1;
            // The new row goes first and becomes the selection. It lives only in memory until Save
            // succeeds, and the reload after that replaces it.
            Data.Rows.InsertAt(newRow, 0);
            SelectedIndex = 0;
        }
        /// <summary>
        /// 删
        /// </summary>
        public void Delete()
        {
            try
            {
                // Collects rows whose IsSelected column parses as true. A value bool.Parse cannot
                // read makes it throw, and the outer catch shows that as a message.
                var list = Data.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).ToList();
                if (list.Count > 0)
                {
                    if (MessageBox.Show(Language.Get("Lang.Alert.ConfirmDeleteSelected", "Lang.ServiceProvider"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                    {
                        List<object> ids = new List<object>();
                        List<DataRow> rows = new List<DataRow>();
                        foreach (var item in list)
                        {
                            // Each id goes into its own one-entry dictionary, so checked rows with
                            // IDs 5 and 7 serialize to [{"id":5},{"id":7}]. An ID that is not a
                            // whole number makes long.Parse throw before anything is posted.
                            Dictionary<string, long> dic = new Dictionary<string, long>();
                            dic.Add("id", long.Parse(item["ID"].ToString()));
                            ids.Add(dic);
                            rows.Add(item);
                        }
                        try
                        {
                            string json = JsonConvert.SerializeObject(ids);
                            // All three posts in this class pass the same 300000 and true
                            // arguments. Only a Status of "success" counts; any other status shows
                            // the server's Message.
                            var result = DataRequest.Post<int?>("/serviceProvider/delete", json, 300000, true);
                            if (result.Status == "success")
                            {
                                Toast.Show(Language.Get("Lang.DeleteSuccess"));
                                // Rows leave the local table only after the server reports
                                // success, so a failed delete leaves the grid unchanged.
                                foreach (var item in rows)
                                {
                                    Data.Rows.Remove(item);
                                }
                                // ToTable copies the view into a new DataTable, and assigning it
                                // to Data raises a change notification for bindings to the new
                                // table.
                                Data = Data.DefaultView.ToTable();
                            }
                            else
                            {
                                MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + result.Message);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                            return;
                        }
                    }
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            // Chooses create or update from Id. The create payload carries the same fields as the
            // update payload, but without id and state.
            if (Id == 0 || Id == null)
            {
                var entity = new
                {
                    name = Converter.Convert<string>(Name),
                    address = Converter.Convert<string>(Address),
                    contact = Converter.Convert<string>(Contact),
                    phone = Converter.Convert<string>(Phone),
                    account = Converter.Convert<string>(Account),
                    website = Converter.Convert<string>(WebSite),
                    password = Converter.Convert<string>(Password),
                    cooperationState = Converter.Convert<string>(CooperationState),
                    discount = Converter.Convert<decimal?>(Discount),
                    memo = Converter.Convert<string>(Memo)
                };
                //名称为空时直接返回
                if (string.IsNullOrWhiteSpace(entity.name))
                {
                    MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.ServiceProvider"));
                    return;
                }

                string json = JsonConvert.SerializeObject(entity);
                Result<int?> result = DataRequest.Post<int?>("/serviceProvider/add", json, 300000, true);
                if (result.Status == "success")
                {
                    Toast.Show(Language.Get("Lang.SaveSuccess"));
                    // After an add the whole list is reloaded rather than patched, so the new
                    // record appears with its stored id and the selection returns to the first
                    // row.
                    Query();
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result.Message);
                }
            }
            else
            {
                // The update payload adds the id and a fixed state of 1 to the fields the add
                // payload sends.
                var entity = new
                {
                    id = Converter.Convert<int?>(Id),
                    state = 1,
                    name = Converter.Convert<string>(Name),
                    address = Converter.Convert<string>(Address),
                    contact = Converter.Convert<string>(Contact),
                    phone = Converter.Convert<string>(Phone),
                    account = Converter.Convert<string>(Account),
                    website = Converter.Convert<string>(WebSite),
                    password = Converter.Convert<string>(Password),
                    cooperationState = Converter.Convert<string>(CooperationState),
                    discount = Converter.Convert<decimal?>(Discount),
                    memo = Converter.Convert<string>(Memo)
                };
                if (entity.id == null)
                {
                    MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.ServiceProvider"));
                    return;
                }

                string json = JsonConvert.SerializeObject(entity);
                Result<int?> result = DataRequest.Post<int?>("/serviceProvider/update", json, 300000, true);
                if (result.Status == "success")
                {
                    Toast.Show(Language.Get("Lang.SaveSuccess"));
                    // On success the form values are copied into Row, so the grid shows the edit
                    // without another query; nothing is written when the post fails.
                    Row["NAME"] = Name;
                    Row["ACCOUNT"] = Account;
                    Row["PASSWORD"] = Password;
                    Row["WEBSITE"] = WebSite;
                    Row["ADDRESS"] = Address;
                    // The two nullable fields become DBNull.Value when null, which is the value a
                    // DataRow uses for an empty field.
                    Row["COOPERATION_STATUS"] = (object)CooperationState ?? DBNull.Value;
                    Row["CONTACT"] = Contact;
                    Row["PHONE"] = Phone;
                    Row["MEMO"] = Memo;
                    Row["DISCOUNT"] = (object)Discount ?? DBNull.Value;
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result.Message);
                }
            }
        }
        /// <summary>
        /// 余额明细
        /// </summary>
        public void BalanceDetail()
        {
            // Without a current row there is no provider id to pass, so the user is asked to pick
            // data and no window opens.
            if (Row == null)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                return;
            }
            try
            {
                // The window's DataContext is cast to its view model and given the provider id and
                // name before ShowDialog. ShowDialog blocks until the window closes.
                var window = new ServiceProviderPayDetail();
                (window.DataContext as ServiceProviderPayDetailViewModel).ServiceId = Converter.Convert<int?>(Row["ID"]);
                (window.DataContext as ServiceProviderPayDetailViewModel).ServiceName = Converter.Convert<string>(Row["NAME"]);
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 表变更
        /// </summary>
        public void SelectionChange()
        {
            if (Row != null)
            {
                Id = Converter.Convert<int?>(Row["ID"]);//纯数字型转 int? 直接转即可
                Name = Converter.Convert<string>(Row["NAME"]);
                Address = Converter.Convert<string>(Row["ADDRESS"]);
                Contact = Converter.Convert<string>(Row["CONTACT"]);
                Phone = Converter.Convert<string>(Row["PHONE"]);
                Account = Converter.Convert<string>(Row["ACCOUNT"]);
                WebSite = Converter.Convert<string>(Row["WEBSITE"]);
                Password = Converter.Convert<string>(Row["PASSWORD"]);
                CooperationState = Converter.Convert<string>(Row["COOPERATION_STATUS"]);
                Discount = Converter.Convert<decimal?>(Row["DISCOUNT"]);
                Memo = Converter.Convert<string>(Row["MEMO"]);
            }
            else
            {
                // With no row every field is cleared, and the null Id makes the next Save an add.
                Id = null;
                Name = null;
                Address = null;
                Contact = null;
                Phone = null;
                Account = null;
                WebSite = null;
                Password = null;
                CooperationState = null;
                Discount = null;
                Memo = null;
            }
        }

        public void Search(string str)
        {
            string whereSql = "";
            // Empty or null text falls back to the match-everything clause, which is the same
            // query Query runs.
            if (string.IsNullOrEmpty(str))
            {
                whereSql = "where 1=1";
            }
            else
            {
                // The text goes inside a quoted LIKE pattern with each single quote doubled, so
                // a'b becomes where t.name like '%a''b%', matching names that contain that text.
                whereSql = string.Format(@"where t.name like '%{0}%'", str.Replace("'", "''"));
            }
            try
            {
                // From here the steps match Query: load, select the first index, then refresh the
                // fields from Row.
                string sql = string.Format(BaseSql, whereSql);
                Data = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
                SelectedIndex = 0;
                SelectionChange();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        #endregion 命令动作

        #region 业务逻辑
        public void Import()
        {
            // The import window is modal, so Query runs only after it closes, and it runs whether
            // or not anything was imported.
            var window = new ServiceProviderImportWindow();
            window.ShowDialog();
            Query();
        }
        #endregion 业务逻辑
    }
}
