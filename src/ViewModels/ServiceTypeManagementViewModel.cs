/*
 * Backs a WPF screen for maintaining service types. It loads rows from t_service_type into Data,
 * copies the selected Row into editable form properties, and posts inserts, updates and deletes as
 * JSON to server endpoints through DataRequest. After a successful save or delete, Query reloads
 * the grid, sets index 0 and calls SelectionChange, which also loads that row's cost
 * configurations into CostData through SelectCost. Lookup lists for price tables, service
 * providers and connectable services are fetched once in the constructor and kept in unfiltered
 * copies so the filter commands can narrow and restore them. A null Id marks the current row as
 * unsaved, which switches Save to insert and Delete to a local removal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using Core.Proxy;
using LineSetting.Data;
using LineSetting.Models;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using LineSetting.Utils;
using LineSetting.Views;

namespace LineSetting.ViewModels
{
    public class ServiceTypeManagementViewModel : NotificationObject
    {
        public DelegateCommand QueryCommand { get; private set; }

        /// <summary>
        /// Delegate bound by the view for free-text search; the constructor points it at Search, so
        /// the view can run a filtered query without going through a command.
        /// </summary>
        public Action<string> SearchAction { get; set; }

        public DelegateCommand AddCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }

        public DelegateCommand AddCostCommand { get; private set; }
        /// <summary>
        /// Runs UpdateCost, which edits the first checked cost row in the cost dialog.
        /// </summary>
        public DelegateCommand UpdatCosteCommand { get; private set; }

        public DelegateCommand DeleteCostCommand { get; private set; }

        public DelegateCommand SaveCommand { get; private set; }

        public DelegateCommand SelectionChangeCommand { get; private set; }


        public DelegateCommand SelectPriceCommand { get; private set; }

        public DelegateCommand SelectServiceProviderCommand { get; private set; }

        public DelegateCommand ConnectedServiceProviderCommand { get; private set; }

        private List<ServiceProvider> _serviceProviderData;
        public List<ServiceProvider> ServiceProviderData
        {
            get { return _serviceProviderData; }
            set { _serviceProviderData = value; RaisePropertyChanged("ServiceProviderData"); }
        }

        /// <summary>
        /// Unfiltered source for SelectServiceProvider: ServiceProviderData is replaced by filtered
        /// lists while this keeps the full set, so clearing the search text can restore it.
        /// </summary>
        private List<ServiceProvider> _serviceProviderSaveData;
        public List<ServiceProvider> ServiceProviderSaveData
        {
            get { return _serviceProviderSaveData; }
            set { _serviceProviderSaveData = value; RaisePropertyChanged("ServiceProviderSaveData"); }
        }

        private List<ServiceProviderConnectionMessage> _apiData;
        public List<ServiceProviderConnectionMessage> ApiData
        {
            get { return _apiData; }
            set { _apiData = value; RaisePropertyChanged("ApiData"); }
        }

        /// <summary>
        /// Unfiltered source for SelectAPI, kept apart from ApiData for the same narrow-and-restore
        /// reason as ServiceProviderSaveData.
        /// </summary>
        private List<ServiceProviderConnectionMessage> _apiSaveData;
        public List<ServiceProviderConnectionMessage> ApiSaveData
        {
            get { return _apiSaveData; }
            set { _apiSaveData = value; RaisePropertyChanged("ApiSaveData"); }
        }

        /// <summary>
        /// Unfiltered grid query used by Query; it has no where clause and sorts by name with
        /// Oracle's nlssort pinyin ordering, unlike Search, which adds a filter and no order by.
        /// </summary>
        private string _baseSql;

        public string BaseSql
        {
            get
            {
                return _baseSql;
            }
            set
            {
                _baseSql = value;
                RaisePropertyChanged("BaseSql");
            }
        }

        private string _apiName;
        public string ApiName
        {
            get { return _apiName; }
            set { _apiName = value; RaisePropertyChanged("ApiName"); }
        }

        private string _serviceProviderName;
        public string ServiceProviderName
        {
            get { return _serviceProviderName; }
            set { _serviceProviderName = value; RaisePropertyChanged("ServiceProviderName"); }
        }

        private bool _isServiceProviderDropDownOpen;
        public bool IsServiceProviderDropDownOpen
        {
            get
            {
                return _isServiceProviderDropDownOpen;
            }
            set
            {
                _isServiceProviderDropDownOpen = value;
                RaisePropertyChanged("IsServiceProviderDropDownOpen");
            }
        }

        private bool _isApiDropDownOpen;
        public bool IsApiDropDownOpen
        {
            get
            {
                return _isApiDropDownOpen;
            }
            set
            {
                _isApiDropDownOpen = value;
                RaisePropertyChanged("IsApiDropDownOpen");
            }
        }


        /// <summary>
        /// Mirrors the PRICE_CHECK column: SelectionChange sets it from the row and Save sends it
        /// back as 1 or 0 in priceCheck.
        /// </summary>
        private bool _isCheck;
        public bool IsCheck
        {
            get
            {
                return _isCheck;
            }
            set
            {
                _isCheck = value;
                RaisePropertyChanged("IsCheck");
            }
        }

        private bool _isDisplayM;

        public bool IsDisplayM
        {
            get { return _isDisplayM; }
            set { _isDisplayM = value; RaisePropertyChanged("IsDisplayM"); }
        }

        /// <summary>
        /// Holds the text "Visible" or "Collapsed", the names of WPF Visibility values, so the view
        /// can bind element visibility to the W_ServiceType permission checked in the constructor.
        /// </summary>
        private string _serviceTypeAuth;

        public string ServiceTypeAuth
        {
            get { return _serviceTypeAuth; }
            set
            {
                _serviceTypeAuth = value;
                RaisePropertyChanged("ServiceTypeAuth");
            }
        }

        /// <summary>
        /// Grid rows from t_service_type; Add, Delete and the selection logic all work on this
        /// table, so Query or Search must have filled it before Add calls NewRow on it.
        /// </summary>
        private DataTable _data;

        public DataTable Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                RaisePropertyChanged("Data");
            }
        }


        /// <summary>
        /// Cost configurations for the selected service type, filled by SelectCost with an extra
        /// IsSelected column that UpdateCost and DeleteCost read to find the checked rows.
        /// </summary>
        private DataTable _costData;

        public DataTable CostData
        {
            get
            {
                return _costData;
            }
            set
            {
                _costData = value;
                RaisePropertyChanged("CostData");
            }
        }

        private DataRowView _costRow;

        public DataRowView CostRow
        {
            get
            {
                return _costRow;
            }
            set
            {
                _costRow = value;
                RaisePropertyChanged("CostRow");
            }
        }

        /// <summary>
        /// Grid row currently selected in the view; SelectionChange copies its columns into the
        /// form properties, and the cost commands read its ID to know which service type they act
        /// on.
        /// </summary>
        private DataRowView _row;
        public DataRowView Row
        {
            get
            {
                return _row;
            }
            set
            {
                _row = value;
                RaisePropertyChanged("Row");
            }
        }

        private int? _selectedIndex;

        public int? SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;
                RaisePropertyChanged("SelectedIndex");
            }
        }


        /// <summary>
        /// Database id of the selected service type, or null when the selected row was added with
        /// Add and never saved; Save and Delete branch on this.
        /// </summary>
        private int? _id;
        public int? Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                RaisePropertyChanged("Id");
            }
        }

        /// <summary>
        /// Full price-table list kept so SelectPrice can filter PriceData and later restore it.
        /// </summary>
        private List<Price> _savePrice;
        public List<Price> SavePrice
        {
            get { return _savePrice; }
            set { _savePrice = value; RaisePropertyChanged("SavePrice"); }
        }

        private List<Price> _priceData;
        public List<Price> PriceData
        {
            get { return _priceData; }
            set { _priceData = value; RaisePropertyChanged("PriceData"); }
        }

        private string _priceName;
        public string PriceName
        {
            get
            {
                return _priceName;
            }
            set
            {
                _priceName = value;
                RaisePropertyChanged("PriceName");
            }
        }

        /// <summary>
        /// Price table linked to the service type; Save clears it whenever PriceName is empty, so
        /// erasing the price text unlinks the price table on the next save.
        /// </summary>
        private int? _priceId;
        public int? PriceId
        {
            get
            {
                return _priceId;
            }
            set
            {
                _priceId = value;
                RaisePropertyChanged("PriceId");
            }
        }

        private bool _isDropDownOpen;
        public bool IsDropDownOpen
        {
            get
            {
                return _isDropDownOpen;
            }
            set
            {
                _isDropDownOpen = value;
                RaisePropertyChanged("IsDropDownOpen");
            }
        }

        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        private string _code;
        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
                RaisePropertyChanged("Code");
            }
        }

        private string _memo;
        public string Memo
        {
            get
            {
                return _memo;
            }
            set
            {
                _memo = value;
                RaisePropertyChanged("Memo");
            }
        }

        private int? _serviceProviderId;
        public int? ServiceProviderId
        {
            get { return _serviceProviderId; }
            set
            {
                _serviceProviderId = value;
                RaisePropertyChanged("ServiceProviderId");
            }
        }

        /// <summary>
        /// Connection settings of the chosen connectable service; its PropertyList is filled from
        /// the row's API_CONFIG JSON in SelectionChange and turned back into JSON by getConfig on
        /// save.
        /// </summary>
        private ServiceProviderConnectionMessage _serviceProviderConnectionMessage;
        public ServiceProviderConnectionMessage ServiceProviderConnectionMessage
        {
            get { return _serviceProviderConnectionMessage; }
            set
            {
                _serviceProviderConnectionMessage = value;
                RaisePropertyChanged("ServiceProviderConnectionMessage");
            }
        }

        private PriceList _priceList;
        public PriceList PriceList
        {
            get
            {
                return _priceList;
            }
            set
            {
                _priceList = value;
                RaisePropertyChanged("PriceList");
            }
        }

        public ServiceTypeManagementViewModel()
        {
            // Permission decides both IsDisplayM and ServiceTypeAuth, so the view can bind either
            // a boolean or a Visibility string.
            IsDisplayM = UserPermition.HasPermition("W_ServiceType");
            if (IsDisplayM)
            {
                ServiceTypeAuth = "Visible";
            }
            else
            {
                ServiceTypeAuth = "Collapsed";
            }

            LineSetting.Data.DynamicDataProvider dynamicDataProvider = new LineSetting.Data.DynamicDataProvider();
            dynamicDataProvider.Optional = true;
            //服务商主数据
            ServiceProviderData = dynamicDataProvider.ServiceProvider;
            // The service provider list is read twice from the provider, once for the list shown
            // and once for the unfiltered copy the filter command restores from.
            ServiceProviderSaveData = dynamicDataProvider.ServiceProvider;

            //可连接服务商主数据
            ApiData = dynamicDataProvider.ConnectedServiceProvider;
            ApiSaveData = dynamicDataProvider.ConnectedServiceProvider;

            //查询
            QueryCommand = new DelegateCommand(Query);

            //新增
            AddCommand = new DelegateCommand(Add);

            //删除
            DeleteCommand = new DelegateCommand(Delete);

            //保存
            SaveCommand = new DelegateCommand(Save);

            //选中改变
            SelectionChangeCommand = new DelegateCommand(SelectionChange);

            //搜索
            SearchAction = this.Search;

            //编辑成本
            UpdatCosteCommand = new DelegateCommand(UpdateCost);

            //删除成本
            DeleteCostCommand = new DelegateCommand(DeleteCost);

            //添加成本
            AddCostCommand = new DelegateCommand(AddCost);

            //选择价格表
            SelectPriceCommand = new DelegateCommand(SelectPrice);
            //选择服务商
            SelectServiceProviderCommand = new DelegateCommand(SelectServiceProvider);
            //选择可连接服务商
            ConnectedServiceProviderCommand = new DelegateCommand(SelectAPI);
            // PriceList is created here because SelectionChange assigns PriceList.Path on every
            // selection and needs a non-null instance.
            PriceList = new PriceList();
            // Two separate DynamicDataProvider instances fill the price copy and the shown price
            // list.
            SavePrice = new DynamicDataProvider().SupplierCost;
            PriceData = new DynamicDataProvider().SupplierCost;

            // The {0} slot is given no filter text, so the query returns every service type.
            BaseSql = string.Format(@"
                                            select t.id,
                                                   t.name,
                                                   t.memo,
                                                   t.api_code,
                                                   t.api_config,
                                                   t.service_provider_id,
                                                   t.cost_price_path,
                                                   t.price_check,
                                                   t.price_id
                                              from t_service_type t {0} order by nlssort(t.name,'NLS_SORT=SCHINESE_PINYIN_M')", "");
        }


        public void Query()
        {
            try
            {

                // Reloads the whole grid; every successful Save and Delete calls this, so the
                // selection always jumps back to the first row afterwards.
                Data = DataRequest.Query(this.BaseSql);
                // Walks every row and assigns PriceId from each, so after the loop PriceId holds
                // the last row's value until SelectionChange overwrites it from the selected row.
                foreach (DataRow item in Data.Rows)
                {
                    PriceId = Converter.Convert<int?>(item["PRICE_ID"]);
                }
                // Sets index 0 and then calls SelectionChange directly, which reads whatever Row
                // currently holds, so the form and cost list are refreshed without waiting for a
                // selection event.
                SelectedIndex = 0;
                SelectionChange();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        public void Search(string str)
        {
            string sqlStr = "";
            // An empty search uses the always-true "where 1=1", giving the same rows as Query
            // without its ordering.
            if (string.IsNullOrEmpty(str))
            {
                sqlStr = "where 1=1";
            }
            else
            {
                // Single quotes are doubled before the text goes into the LIKE literal, so a
                // search for a'b becomes like '%a''b%' and matches names containing a'b.
                sqlStr = string.Format("where t.name like '%{0}%'", str.Replace("'", "''"));
            }
            try
            {
                string sql = string.Format(@"
                                                select t.id,
                                                       t.name,
                                                       t.memo,
                                                       t.api_code,
                                                       t.api_config,
                                                       t.service_provider_id,
                                                       t.cost_price_path,
                                                       t.price_check,
                                                       t.price_id
                                                  from t_service_type t {0}", sqlStr);
                Data = DataRequest.Query(sql);
                SelectedIndex = 0;
                SelectionChange();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        public void Add()
        {
            // The new row only exists in Data until saved; its ID column stays empty, which makes
            // Id null once SelectionChange copies the row, and Save then takes the insert branch.
            DataRow row = Data.NewRow();
            row["Name"] = Language.Get("Lang.NewItem");
            // PRICE_CHECK starts at 0 so SelectionChange shows the price check unticked for a new
            // row.
            row["PRICE_CHECK"] = 0;
            this.Data.Rows.InsertAt(row, 0);
            // Selects the new row by index only; the form properties keep their old values until
            // SelectionChange runs for it.
            this.SelectedIndex = 0;
        }
        public void Delete()
        {

            //未保存
            if (Id == null && Row != null)
            {
                Data.Rows.Remove(Row.Row);
                return;
            }
            //删除
            if (Id != null && System.Windows.MessageBox.Show(Language.Get("Lang.Tips.ConfirmDelete", "Lang.ServiceType"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                List<object> list = new List<object>();
                var row = new { id = Id };
                list.Add(row);
                // The endpoint takes a JSON array of objects, here a single one such as
                // [{"id":12}].
                string data = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                var result = DataRequest.Post<int?>("/serviceProvider/deleteType", data, 300000, true);
                if (result.Status == "success")
                {
                    Toast.Show(Language.Get("Lang.DeleteSuccess"));
                    Query();
                }
                else
                {
                    System.Windows.MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + result.Message);
                }
            }
        }

        public void Save()
        {
            // Empty price text means no price table, so the id is dropped before building either
            // payload.
            if (String.IsNullOrEmpty(PriceName))
            {
                PriceId = null;
            }
            //新增
            if (Id == null)
            {
                // Insert payload: fields come from the form properties, apiConfig is the JSON from
                // getConfig, and the price check is sent as 1 or 0.
                var row = new { name = Converter.Convert<string>(Name), memo = Converter.Convert<string>(Memo), apiCode = Converter.Convert<string>(Code), apiConfig = getConfig(), serviceProviderId = Converter.Convert<int?>(ServiceProviderId), priceCheck = IsCheck ? 1 : 0, priceId = PriceId };
                // Name is the only field checked before posting; a blank or whitespace-only name
                // stops the insert with a warning.
                if (string.IsNullOrWhiteSpace(row.name))//检查非空字段是否有输入
                {
                    System.Windows.MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.ServiceType"));
                    return;
                }
                string data = Newtonsoft.Json.JsonConvert.SerializeObject(row);
                var result = DataRequest.Post<int?>("/serviceProvider/addType", data, 300000, true);
                if (result.Status == "success")
                {
                    Toast.Show(Language.Get("Lang.SaveSuccess"));
                    Query();
                }
                else
                {
                    System.Windows.MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result.Message);
                }
            }
            //修改
            else
            {
                // Update payload carries the id plus type = 1 alongside the same fields as the
                // insert.
                var row = new { id = Converter.Convert<int?>(Id), type = 1, name = Converter.Convert<string>(Name), memo = Converter.Convert<string>(Memo), apiCode = Converter.Convert<string>(Code), apiConfig = getConfig(), serviceProviderId = Converter.Convert<int?>(ServiceProviderId), priceCheck = IsCheck ? 1 : 0, priceId = PriceId };
                if (row.id == null)//检查是否选中
                {
                    System.Windows.MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.ServiceType"));
                    return;
                }
                string data = Newtonsoft.Json.JsonConvert.SerializeObject(row);
                var result = DataRequest.Post<int?>("/serviceProvider/updateType", data, 300000, true);

                if (result.Status == "success")
                {
                    Toast.Show(Language.Get("Lang.SaveSuccess"));
                    Query();
                }
                else
                {
                    System.Windows.MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result.Message);
                }
            }
        }

        /// <summary>
        /// Opens the cost dialog in add mode for the selected service type; the type must already
        /// be saved, because cost configurations are keyed by its database ID.
        /// </summary>
        public void AddCost()
        {
            AddCostWindow costWindow = new AddCostWindow();
            // A null Row or an unsaved row with no ID stops here with a prompt to add the service
            // type first.
            if (Row == null || !Converter.Convert<int?>(Row["ID"]).HasValue)
            {
                System.Windows.MessageBox.Show(Language.Get("Lang.Alert.FirstAdd", "Lang.Enum.OrderEditField.2"));
                return;
            }
            (costWindow.DataContext as AddCostViewModel).ServeTypeId = Converter.Convert<int?>(Row["ID"]);
            (costWindow.DataContext as AddCostViewModel).OperType = "Add";
            costWindow.ShowDialog();
            // The cost list is reloaded only when the dialog ends with DialogResult false; a true
            // or null result leaves CostData as it was.
            if (costWindow.DialogResult == false)
            {
                SelectCost(Converter.Convert<int>(Row["ID"]));
            }
        }

        /// <summary>
        /// Opens the cost dialog in edit mode for the checked cost rows; it needs Row set, since
        /// the service type ID is read from it.
        /// </summary>
        public void UpdateCost()
        {
            if (CostData == null)
            {
                return;
            }
            // IsSelected is the checkbox column SelectCost adds through
            // DataColumnUtils.IsSelectedDefaultFalse; its value is parsed from text, so each row
            // must hold True or False.
            var rows = CostData.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).ToList();
            if (rows.Count > 0)
            {
                foreach (var row in rows)
                {
                    // TYPE is the label SelectCost produces with decode: type 1 becomes the
                    // cost-table text and type 2 the formula text, and a checked row whose label
                    // equals the localized cost-table text blocks editing for the whole selection.
                    if (row["TYPE"].ToString().Equals(Language.Get("Lang.CostTable")))
                    {
                        System.Windows.MessageBox.Show(Language.Get("Lang.Alert.CannotUpdate", "Lang.Permission.R_Price"));
                        return;
                    }
                }
                AddCostWindow costWindow = new AddCostWindow();
                (costWindow.DataContext as AddCostViewModel).ServeTypeId = Converter.Convert<int?>(Row["ID"]);
                (costWindow.DataContext as AddCostViewModel).CostId = Converter.Convert<int?>(rows[0]["ID"]);
                (costWindow.DataContext as AddCostViewModel).OperType = "Mod";
                costWindow.ShowDialog();
                if (costWindow.DialogResult == false)
                {
                    SelectCost(Converter.Convert<int>(Row["ID"]));
                }
            }
            else
            {
                System.Windows.MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
            }
        }
        /// <summary>
        /// Deletes every checked cost configuration in one request after confirmation, then reloads
        /// the cost list for the selected service type.
        /// </summary>
        public void DeleteCost()
        {
            try
            {
                // A null CostData throws here and lands in the outer catch, which shows the
                // message.
                var ids = CostData.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).Select(i => i["ID"].ToString()).ToList();
                if (ids.Count > 0)
                {
                    if (System.Windows.MessageBox.Show(Language.Get("Lang.Alert.ConfirmDeleteSelected", "Lang.AllocationCost"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                    {
                        List<object> list = new List<object>();
                        // Each id is parsed to long and wrapped as its own {"id": n} object, so
                        // ids 5 and 7 are sent as [{"id":5},{"id":7}].
                        foreach (var id in ids)
                        {
                            var item = new Dictionary<string, long>();
                            item.Add("id", long.Parse(id.ToString()));
                            list.Add(item);
                        }
                        try
                        {
                            string data = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                            var result = DataRequest.Post<int?>("/fm/cost/deleteConfig", data, 300000, true);
                            if (result.Status == "success")
                            {
                                Toast.Show(Language.Get("Lang.DeleteSuccess"));
                                SelectCost(Converter.Convert<int?>(Row["ID"]));
                            }
                            else
                            {
                                System.Windows.MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + result.Message);
                            }
                        }
                        catch (Exception e)
                        {
                            System.Windows.MessageBox.Show(e.Message);
                            return;
                        }
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                }
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Narrows the price list to names containing the typed text; String.Contains is
        /// case-sensitive, so "ab" matches "xaby" but not "xABy".
        /// </summary>
        private void SelectPrice()
        {
            try
            {
                // Empty text restores the full list without opening the drop-down; whitespace is
                // not treated as empty here, unlike the two filter methods below.
                if (string.IsNullOrEmpty(PriceName))
                {
                    this.PriceData = SavePrice;
                }
                else
                {
                    // A new filtered list is assigned rather than changing SavePrice, so later
                    // searches always start from the full set.
                    this.PriceData = SavePrice.Where(p => p.Name.Contains(PriceName)).ToList();
                    IsDropDownOpen = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same filter pattern for service providers: blank or whitespace text restores
        /// ServiceProviderSaveData, other text keeps names containing it and opens the drop-down.
        /// </summary>
        public void SelectServiceProvider()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ServiceProviderName))
                {
                    this.ServiceProviderData = ServiceProviderSaveData;
                }
                else
                {
                    this.ServiceProviderData = ServiceProviderSaveData.Where(p => p.Name.Contains(ServiceProviderName)).ToList();
                    IsServiceProviderDropDownOpen = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same filter pattern for connectable services, working on ApiSaveData and opening the API
        /// drop-down on a match search.
        /// </summary>
        public void SelectAPI()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ApiName))
                {
                    this.ApiData = ApiSaveData;
                }
                else
                {
                    this.ApiData = ApiSaveData.Where(p => p.Name.Contains(ApiName)).ToList();
                    IsApiDropDownOpen = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Copies the selected Row into the form properties and reloads its costs; Query, Search
        /// and the bound SelectionChangeCommand all funnel through here.
        /// </summary>
        public void SelectionChange()
        {
            string apiConfig;
            if (this.Row != null)
            {
                Id = Converter.Convert<int?>(Row["ID"]);
                Name = Converter.Convert<string>(Row["NAME"]);
                Code = Converter.Convert<string>(Row["API_CODE"]);
                Memo = Converter.Convert<string>(Row["MEMO"]);
                ServiceProviderId = Converter.Convert<int?>(Row["SERVICE_PROVIDER_ID"]);
                PriceList.Path = Converter.Convert<string>(Row["COST_PRICE_PATH"]);
                PriceId = Converter.Convert<int?>(Row["PRICE_ID"]);
                // Any value other than 0, a null int? included, ticks the price check.
                if (Converter.Convert<int?>(Row["PRICE_CHECK"]) == 0)
                {
                    IsCheck = false;
                }
                else
                {
                    IsCheck = true;
                }
                apiConfig = Converter.Convert<string>(Row["API_CONFIG"]);
                // Costs are loaded only for saved rows, so an unsaved new row leaves CostData
                // showing the previous type's costs.
                if (Converter.Convert<int?>(Row["ID"]) != null)
                {
                    SelectCost(Converter.Convert<int?>(Row["ID"]));
                }
                if (!string.IsNullOrWhiteSpace(apiConfig))
                {
                    try
                    {
                        // API_CONFIG is a flat JSON object of property name to value, e.g.
                        // {"host":"a","port":"1"}, the same shape getConfig writes.
                        var connect = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(apiConfig);
                        if (ServiceProviderConnectionMessage != null && ServiceProviderConnectionMessage.PropertyList != null && connect != null)
                        {
                            foreach (var property in ServiceProviderConnectionMessage.PropertyList)
                            {
                                // Each property of the current connection message is looked up by
                                // name; a name missing from the stored JSON makes the indexer
                                // throw, which ends the loop inside the try and leaves the
                                // remaining properties with their previous values.
                                property.Value = connect[property.Name];
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    // A row with no stored configuration clears the values but keeps the property
                    // list itself.
                    if (ServiceProviderConnectionMessage != null && ServiceProviderConnectionMessage.PropertyList != null)
                    {

                        foreach (var property in ServiceProviderConnectionMessage.PropertyList)
                        {
                            property.Value = null;
                        }
                    }
                }
            }
            else
            {
                // With no row selected, the identity and text fields are cleared and the
                // connection message dropped; PriceId, IsCheck, PriceList.Path and CostData are
                // left as they were.
                Id = null;
                Name = null;
                Code = null;
                Memo = null;
                ServiceProviderId = null;
                ServiceProviderConnectionMessage = null;
            }
        }

        /// <summary>
        /// Loads the cost configurations of one service type into CostData and also returns the
        /// table; the join supplies the linked price table's name as p_name.
        /// </summary>
        public DataTable SelectCost(int? sid)
        {
            string sql = string.Format(@"select c.id,
                                                   c.service_type_id,
                                                   c.name,
                                                   decode(c.type, 1, '成本表', 2, '公式') type,
                                                   p.name p_name,
                                                   c.cost_formula
                                              from t_cost_config c
                                              left join t_price p
                                                on c.price_id = p.id
                                             where c.service_type_id ={0} ", sid);
            // The extra argument asks DataRequest.Query for the IsSelected checkbox column that
            // UpdateCost and DeleteCost filter on.
            this.CostData = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
            return CostData;
        }

        //获取可接入服务商连接信息
        private string getConfig()
        {
            // Builds the apiConfig JSON sent by Save: property names become keys, e.g. host=a and
            // port=1 give {"host":"a","port":"1"}; with no connection message the result is {}.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            if (ServiceProviderConnectionMessage != null && ServiceProviderConnectionMessage.PropertyList != null)
            {
                foreach (var property in ServiceProviderConnectionMessage.PropertyList)
                {
                    // Dictionary.Add throws ArgumentException if two properties share a name, so
                    // property names in PropertyList must be unique.
                    dictionary.Add(property.Name, property.Value);
                }
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(dictionary);
        }
    }
}
