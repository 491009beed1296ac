/*
 * Backs a WPF dialog that adds or edits a cost configuration. A configuration is either a table
 * type (Type 1), built from ticked supplier-cost rows, or an expression type (Type 2), which holds
 * formula text. The constructor wires the commands and starts in Add mode. Load fills the
 * selectable price table and, when OperType is "Mod", reads the existing record by CostId through
 * InitData. RadioChecked and InitData keep Type, Text and the two panel visibilities in step,
 * QueryPrice filters the shown table against the full copy, and Save posts JSON to the add or
 * update endpoint. OperType and CostId must be set before Load runs for edit mode to take effect.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using Core.Proxy;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Commands;
using LineSetting.Models;
using LineSetting.Data;
using ICSharpCode.AvalonEdit.Document;
using Newtonsoft.Json;

namespace LineSetting.ViewModels
{
    public class AddCostViewModel : NotificationObject
    {
        public DelegateCommand<string> QueryPriceCommand { get; set; }
        public DelegateCommand LoadCommand { get; set; }
        public DelegateCommand QueryCommand { get; set; }
        public DelegateCommand<Window> SaveCommand { get; set; }
        public DelegateCommand<Window> CancleCommand { get; set; }
        public DelegateCommand<string> RadioCheckedCommand { get; set; }
      
        #region 
        /// <summary>
        /// Radio states: InitData sets IsChecked true for the table type and Checked true for the
        /// expression type, so they start as table-selected to match the default Type of 1.
        /// </summary>
        private bool _checked;
        private string _operType;
        private DataRowView _row;
        private string _costName;
        private int? _serveTypeId;
        private int? _costeId;              
        /// <summary>
        /// PriceData is the table the view shows and Save reads; SavePriceData keeps the full list
        /// that QueryPrice filters from.
        /// </summary>
        private DataTable _priceData;
        private DataTable _savePriceData;
        /// <summary>
        /// 1 means table type and 2 means expression type; Save and InitData only act on these two
        /// values.
        /// </summary>
        private int _type = 1;
       private Visibility _isVisi;
        private string _text = Language.Get("Lang.CostTable");


        private bool _isChecked = true;
        private TextDocument _costFormula = new TextDocument() { };
        /// <summary>
        /// Left at the enum default, Visible, so the price panel shows and the formula panel is
        /// hidden until the type changes.
        /// </summary>
        private Visibility _isCostPriceVisibility ;
        private Visibility _isCostFormulaVisibility = Visibility.Collapsed ;

        public bool Checked
        {
            get => _checked;
            set
            {
                _checked = value;
                RaisePropertyChanged("Checked");
            }
        }
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }
        public string OperType
        {
            get => _operType;
            set
            {
                _operType = value;
                RaisePropertyChanged("OperType");
            }
        }
        public DataRowView Row
        {
            get => _row;
            set
            {
                _row = value;
                RaisePropertyChanged("Row");
            }
        }
        
        public TextDocument CostFormula
        {
            get => _costFormula;
            set
            {
                _costFormula = value;
                RaisePropertyChanged("CostFormula");
            }
        }
        public string CostName
        {
            get => _costName;
            set
            {
                _costName = value;
                RaisePropertyChanged("CostName");
            }
        }
        public int? ServeTypeId
        {
            get => _serveTypeId;
            set
            {
                _serveTypeId = value;
                RaisePropertyChanged("Id");
            }
        }
        public int? CostId
        {
            get => _costeId;
            set
            {
                _costeId = value;
                RaisePropertyChanged("CosteId");
            }
        }
        
        public DataTable PriceData
        {
            get => _priceData;
            set
            {
                _priceData = value;
                RaisePropertyChanged("PriceData");
            }
        }
        public DataTable SavePriceData
        {
            get => _savePriceData;
            set
            {
                _savePriceData = value;
                RaisePropertyChanged("SavePriceData");
            }
        }

        public int Type
        {
            get => _type;
            set
            {
                _type = value;
                RaisePropertyChanged("Type");
            }
        }




        public Visibility IsVisi
        {
            get => _isVisi;
            set
            {
                _isVisi = value;
                RaisePropertyChanged("IsVisi");
            }
        }
        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                RaisePropertyChanged("Text");
            }
        }

        public Visibility IsCostPriceVisibility
        {
            get => _isCostPriceVisibility;
            set
            {
                _isCostPriceVisibility = value;
                RaisePropertyChanged("IsCostPriceVisibility");
            }
        }

        public Visibility IsCostFormulaVisibility
        {
            get => _isCostFormulaVisibility;
            set
            {
                _isCostFormulaVisibility = value;
                RaisePropertyChanged("IsCostFormulaVisibility");
            }
        }

        #endregion

        public AddCostViewModel()
        {
            this.QueryPriceCommand = new DelegateCommand<string>(QueryPrice);
            this.LoadCommand = new DelegateCommand(Load);
            this.CancleCommand = new DelegateCommand<Window>(Cancle);
            this.RadioCheckedCommand = new DelegateCommand<string>(RadioChecked);
            this.SaveCommand = new DelegateCommand<Window>(Save);
            this.OperType = "Add";

        }

        /// <summary>
        /// Empty search text restores the full table instance itself, so ticks made there are kept
        /// in SavePriceData.
        /// </summary>
        public void QueryPrice(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                this.PriceData = this.SavePriceData;
                return;
            }
            // Clone copies only the schema, giving an empty table with the same three columns.
            this.PriceData = this.SavePriceData.Clone();
            // Contains is a case-sensitive substring test, so "Fuel" matches "Fuel surcharge" but
            // not "fuel charge".
            var matchingRows = this.SavePriceData.AsEnumerable().Where(i => i["Name"].ToString().Contains(text)).ToList();
            foreach (DataRow item in matchingRows)
            {
                // ImportRow adds copies, so ticks made on a filtered view stay in the clone only;
                // Save then sees just those rows.
                this.PriceData.ImportRow(item);
            }
        }


        public void Load()
        {
            // IsSelected backs the row checkbox; Save finds ticked rows by comparing its string
            // form to "True".
            var priceTable = new DataTable();
            priceTable.Columns.Add("IsSelected", typeof(bool));
            priceTable.Columns.Add("Id", typeof(int));
            priceTable.Columns.Add("Name", typeof(string));

            var supplierCosts = new DynamicDataProvider().SupplierCost;


            // A null OperType is treated as an empty string, so it never counts as edit mode here.
            if ((this.OperType ?? "") == "Mod")
            {
                 supplierCosts = supplierCosts.Where(i => i.Id.Equals(CostId)).ToList();  
                this.InitData();

            }

            // Each supplier cost becomes one unticked row; the string values are converted by the
            // typed Id and Name columns.
            foreach (var item in new DynamicDataProvider().SupplierCost)
            {
                DataRow row = priceTable.NewRow();
                row["Id"] = item.Id.ToString();
                row["Name"] = item.Name.ToString();
                row["IsSelected"] = false;
                priceTable.Rows.Add(row);
            }

            // Both properties get the same instance, so until a search runs, the shown table and
            // the full copy are one object.
            this.PriceData = priceTable;

            this.SavePriceData = priceTable;
        }

      

        public void InitData()
        {
            // Without a CostId there is no record to read and the form keeps its defaults.
            if (!CostId.HasValue)
            {
                return;
            }
            var configTable = Core.Proxy.DataRequest.Query(string.Format("select * from t_cost_config where id='{0}'",CostId));
            // Fields are set from every returned row, so if several rows come back, the last one
            // wins.
            foreach (DataRow item in configTable.Rows)
            {
                CostName = item["NAME"].ToString();
                Type = Core.Proxy.Converter.Convert<int>(item["TYPE"].ToString());
                // Only types 1 and 2 switch the radio state and panels; any other value leaves
                // them as they were while Type still changes.
                if (Type.Equals(1))
                {
                    IsChecked = true;
                    Checked = false;
                    IsCostPriceVisibility = Visibility.Visible;
                    IsCostFormulaVisibility = Visibility.Collapsed;
                    Text = Language.Get("Lang.CostTable");
                }
                if (Type.Equals(2))
                {
                    IsChecked = false;
                    Checked = true;
                    IsCostPriceVisibility = Visibility.Collapsed;
                    IsCostFormulaVisibility = Visibility.Visible;
                    Text = Language.Get("Lang.Express");
                }
                // The formula is written into the existing TextDocument rather than a new one, so
                // the bound editor keeps its document.
                CostFormula.Text = item["COST_FORMULA"].ToString();
            }

        }

        /// <summary>
        /// Closes the dialog without posting anything.
        /// </summary>
        public void Cancle(Window win)
        {
            win.Close();
        }

        public void Save(Window win)
        {
            /// <summary>
            /// 固定类型费用
            /// </summary>
            if (OperType.Equals("Add"))
            {
                #region 添加
                if (Type.Equals(1))
                {
                    string message = null;
                    // Null when PriceData is unset; otherwise a lazy query that Count and the loop
                    // below each run again.
                    var selectedPriceIds = this.PriceData?.AsEnumerable().Where(i => i["IsSelected"].ToString() == "True").Select(i => i["Id"].ToString());

                    if (selectedPriceIds != null && selectedPriceIds.Count() > 0)
                    {
                        // The name check only runs once at least one row is ticked; with none
                        // ticked, the "check the data" message shows instead.
                        if (string.IsNullOrEmpty(CostName))
                        {
                            MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Name"));
                            return;
                        }

                        // Each ticked row is posted on its own: three ticked rows give three
                        // addConfig calls with the same name and type, each with one Id as the
                        // value.
                        foreach (var item in selectedPriceIds)
                        {
                            var json = JsonConvert.SerializeObject(new { ServeTypeId = ServeTypeId, costName = CostName, type = Type, value = item });

                            var result = Core.Proxy.DataRequest.Post<int?>("/fm/cost/addConfig", json, 300000, true);
                            if (result.Status != "success")
                            {
                                // message starts null and only grows on failures, so it stays null
                                // only when every post reports "success"; any failure keeps the
                                // window open and lists the server messages.
                                message += result.Message.ToString();
                            }
                        }
                        
                        
                       
                        if (message == null)
                        {
                            System.Windows.MessageBox.Show(Language.Get("Lang.SaveSuccess"));
                            win.Close();
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(Language.Get("Lang.SaveFailed")+ message) ;

                        }

                    }
                    else
                    {
                        System.Windows.MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                    }
                }
                #endregion
                /// <summary>
                /// 表达式类型费用
                /// </summary>
                else if (Type.Equals(2))
                {
                    // An empty formula ends Save with no message and no request.
                    if (!string.IsNullOrEmpty(CostFormula.Text))
                    {
                        var model = new { ServeTypeId = ServeTypeId, costName = CostName, type = Type, value = CostFormula.Text };
                       
                        // The name is checked on the model after the formula check, so an empty
                        // formula is reported before a missing name.
                        if (string.IsNullOrEmpty(model.costName))
                        {
                           
                            System.Windows.MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Name"));
                            return;
                        }
                        var json = JsonConvert.SerializeObject(model);

                        var result = Core.Proxy.DataRequest.Post<int?>("/fm/cost/addConfig", json, 300000, true);
                        if (result.Status == "success")
                        {
                            System.Windows.MessageBox.Show(Language.Get("Lang.SaveSuccess"));
                            win.Close();
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(result.Message.ToString());

                        }
                    }
                }
                else
                {
                    // Reached in Add mode when Type is neither 1 nor 2.
                    System.Windows.MessageBox.Show(Language.Get("Lang.AddFailed"));
                }
            }
            #region 修改
            // This is a separate if rather than an else; since OperType cannot equal both strings,
            // only one branch runs.
            if (OperType.Equals("Mod"))
            {
                // CostId is included so the update endpoint knows which record to change; the
                // value is always the formula text.
                var model2 = new { ServeTypeId = ServeTypeId, costName = CostName, type = Type, value = CostFormula.Text, CostId = CostId };
                // Table-type records cannot be edited here; the user gets the cannot-update notice
                // and nothing is posted.
                if (model2.type == 1)
                {
                    System.Windows.MessageBox.Show(Language.Get("Lang.Alert.CannotUpdate", "Lang.Permission.R_Price"));
                    return;
                }
                var json = JsonConvert.SerializeObject(model2);
                var result = Core.Proxy.DataRequest.Post<int?>("/fm/cost/updateConfig", json, 300000, true);
                if (result.Status == "success")
                {
                    System.Windows.MessageBox.Show(Language.Get("Lang.SaveSuccess"));
                    win.Close();
                }
                else
                {
                    System.Windows.MessageBox.Show(result.Message.ToString());
                }
            }
            #endregion
        }

        /// <summary>
        /// The view must pass the same localized labels that Language.Get returns here; any other
        /// non-empty text changes nothing.
        /// </summary>
        public void RadioChecked(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return;
            }
            if (content.Equals(Language.Get("Lang.CostTable")))
            {
                // Checked and IsChecked are not changed here, unlike in InitData; only Type, Text
                // and the panels switch.
                Type = 1;
                Text = Language.Get("Lang.CostTable");
                IsCostFormulaVisibility = Visibility.Collapsed;
                IsCostPriceVisibility = Visibility.Visible;

            }
            if (content.Equals(Language.Get("Lang.Express")))
            {
                Type = 2;
                Text = Language.Get("Lang.Express");
                IsCostFormulaVisibility = Visibility.Visible;
                IsCostPriceVisibility = Visibility.Collapsed;
            }
        }


    }
}
