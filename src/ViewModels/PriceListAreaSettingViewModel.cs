/*
 * Manages the area rows of one price list, the price list being chosen by Id. Query loads the
 * t_area rows for that price list, joined to t_des by name, into Data. SaveData keeps that full
 * table so that Search can filter and then restore it. Grid edits flow through Row,
 * VolumetricMethod, Des and Status back into the selected DataRowView. Save and Delete post the
 * checked rows one at a time to the area endpoints. Import and Export use the same localized
 * column headers as DownloadTemplate, so a downloaded template or an exported sheet can be read
 * back by Import.
 */
using LineSetting.Utils;
using System.Collections.Generic;
using Export;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using Core.Proxy;
using System.Data;
using Newtonsoft.Json;
using LineSetting.Data;
using LineSetting.Models;
using LineSetting.Views.WIN;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Win32;
using System.Linq;
using System.Windows;

namespace LineSetting.ViewModels
{
    /// <summary>
    /// Bound as the view's data context. Id must be set before Query, Save or Delete, because all
    /// three filter or post by it.
    /// </summary>
    public class PriceListAreaSettingViewModel : NotificationObject
    {
        /// <summary>
        /// The two destination lists each come from their own DynamicDataProvider instance.
        /// SaveDataDes acts as the full source, and SelectDes replaces DataDes with filtered
        /// subsets of it.
        /// </summary>
        public PriceListAreaSettingViewModel()
        {
            SaveDataDes = new DynamicDataProvider().Destination;
            DataDes = new DynamicDataProvider().Destination;
            QueryCommand = new DelegateCommand(Query);
            AddCommand = new DelegateCommand(Add);
            SaveCommand = new DelegateCommand(Save);
            DeleteCommand = new DelegateCommand(Delete);
            SelectDesCommand = new DelegateCommand(SelectDes);
            PriceSelectedCommand = new DelegateCommand(PriceSelect);
            ExportCommand = new DelegateCommand(Export);
            ImportCommand = new DelegateCommand(Import);
            DownloadTemplateCommand = new DelegateCommand(DownloadTemplate);
            SelectStatusCommand = new DelegateCommand(SelectStatus);
            // Exposes Search as a plain delegate so the view can call it with the search box text.
            SearchAction=new Action<string>(Search);
        }

        public DelegateCommand QueryCommand { get; private set; }
        public DelegateCommand AddCommand { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }
        public DelegateCommand SelectDesCommand { get; private set; }
        public DelegateCommand UpdateCommand { get; private set; }
        public DelegateCommand PriceSelectedCommand { get; private set; }
        public DelegateCommand ImportCommand { get; private set; }
        public DelegateCommand ExportCommand { get; private set; }
        public DelegateCommand DownloadTemplateCommand { get; private set; }
        public DelegateCommand SelectStatusCommand { get; private set; }

        public Action<string> SearchAction { get; set; }

        //文本框内容
        private int? _volumetricMethod;

        /// <summary>
        /// Two-way link with the selected row: setting a value writes VOLUMETRIC_METHOD into Row,
        /// and the Row setter reads that column back into this property.
        /// </summary>
        public int? VolumetricMethod
        {
            get { return _volumetricMethod; }
            set
            {
                _volumetricMethod = value;
                if (Row != null)
                {
                    // DataRow columns take DBNull.Value rather than null, so a cleared value is
                    // stored as DBNull.
                    Row["VOLUMETRIC_METHOD"] = (object)value ?? DBNull.Value;
                }
                RaisePropertyChanged("VolumetricMethod");
            }
        }

        //价格表Id
        public int Id { get; set; }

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

        //显示数据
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

        //保存数据
        private DataTable _saveData;

        public DataTable SaveData
        {
            get { return _saveData; }
            set
            {
                _saveData = value;
                RaisePropertyChanged("SaveData");
            }
        }

        //选中行
        private DataRowView _row;

        /// <summary>
        /// Selecting a row copies its VOLUMETRIC_METHOD into VolumetricMethod. That setter writes
        /// the same value straight back into the row.
        /// </summary>
        public DataRowView Row
        {
            get { return _row; }
            set
            {
                _row = value;

                if (_row != null)
                {
                    VolumetricMethod = Converter.Convert<int?>(_row["VOLUMETRIC_METHOD"]);
                }

                RaisePropertyChanged("Row");

                // Editable is computed from Row, so a change of Row must also raise Editable.
                RaisePropertyChanged("Editable");
            }
        }

        //行编辑状态
        public bool Editable
        {
            get
            {
                if (Row != null)
                {
                    return true;
                }

                return false;
            }
        }

        //下拉数据
        private List<Destination> _dataDes;

        public List<Destination> DataDes
        {
            get { return _dataDes; }
            set
            {
                _dataDes = value;
                RaisePropertyChanged("DataDes");
            }
        }

        //保存下拉数据
        private List<Destination> _saveDataDes;

        public List<Destination> SaveDataDes
        {
            get { return _saveDataDes; }
            set
            {
                _saveDataDes = value;
                RaisePropertyChanged("SaveDataDes");
            }
        }

        //下拉
        private bool _isDropDownOpen;

        public bool IsDropDownOpen
        {
            get { return _isDropDownOpen; }
            set
            {
                _isDropDownOpen = value;
                RaisePropertyChanged("IsDropDownOpen");
            }
        }


        private string _des;

        //名称
        public string Des
        {
            get
            {
                if (!string.IsNullOrEmpty(_des) && Row != null)
                {
                    Row["NAME"] = _des;
                }

                return _des;
            }
            set
            {
                _des = value;
                RaisePropertyChanged("Des");
            }
        }

        private bool _isEditable = true;

        /// <summary>
        /// Set by PriceSelect: true for a row with no PRICE_ID, and false for a row that already
        /// belongs to a price list.
        /// </summary>
        public bool IsEditable
        {
            get { return _isEditable; }
            set
            {
                _isEditable = value;
                RaisePropertyChanged("IsEditable");
            }
        }

        /// <summary>
        /// Starts at 1, the same status that Add and Import give to new rows.
        /// </summary>
        private int? _status = 1;

        public int? Status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged("Status");
            }
        }


        /// <summary>
        /// Reloads every area row of the current price list and resets any search, because Data and
        /// SaveData end up pointing to the same table.
        /// </summary>
        public void Query()
        {
            // Discount values of null or 0 both come back as null. NAME is matched against t_des
            // to bring in the destination CODE, which Search also matches on.
            string sqlPL =
                @"
                select t.area_id,
                       t.status,
                       t.name,
                       t.charged_mark,
                       t.estimated_time,
                       t.weight_limit,
                       t.length_limit,
                       t.volume_limit,
                       t.description,
                       t.price_id,
                       t2.code,
                      t.VOLUMETRIC_METHOD,
                       (case t2.id when null then 0 else 1 end) as is_valid,
                                   (case
                                     when t.discount is null or t.discount = 0 then
                                      null
                                     else
                                      t.discount
                                   end) as discount
                  from t_area t
                  left join t_des t2
                    on t.name = t2.name
                 where t.price_id = ?
                ";

            Data = DataRequest.Query(sqlPL, new object[] {Id},
                DataColumnUtils.IsSelectedDefaultFalse, true);

            // SaveData shares the reference with Data. Search builds a new table for its results,
            // so SaveData keeps the full set until the next Query or Import.
            SaveData = Data;
        }

        /// <summary>
        /// 搜索方法
        /// </summary>
        /// <param name="str"></param>
        public void Search(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                DataTable d = new DataTable();
                // Clone copies only the schema. ItemArray then copies each matching row's values
                // into the new table.
                d = Data.Clone();
                foreach (var a in Data.AsEnumerable().Where(i =>
                             i["NAME"].ToString().Contains(str) ||
                             i["CODE"].ToString().Contains(str.ToUpper().Trim())))
                {
                    d.Rows.Add(a.ItemArray);
                }
                Data = d;
            }
            else
            {
                Data = SaveData;
            }
        }


        //保存方法
        public void Save()
        {
            var rows = Data.AsEnumerable().Where(i =>
            {
                // Boolean.Parse needs IsSelected to read as "True" or "False". Any other text
                // throws here, before any row is posted.
                return Boolean.Parse(i["IsSelected"].ToString());
            }).ToList();

            var errorsMessage = "";

            if (rows.Count > 0)
            {
                foreach (var row in rows)
                {
                    List<object> areaAdd = new List<object>();

                    var areaAddParam = new
                    {
                        areaId = Converter.Convert<int?>(row["AREA_ID"]),
                        name = Converter.Convert<string>(row["NAME"]),
                        memo = Converter.Convert<string>(row["STATUS"]),
                        estimatedTime = Converter.Convert<string>(row["ESTIMATED_TIME"]),
                        weightLimit = Converter.Convert<decimal?>(row["WEIGHT_LIMIT"]),
                        lengthLimit = Converter.Convert<decimal?>(row["LENGTH_LIMIT"]),
                        volumeLimit = Converter.Convert<decimal?>(row["VOLUME_LIMIT"]),
                        priceId = Converter.Convert<int?>(Id),
                        description = Converter.Convert<string>(row["DESCRIPTION"]),
                        chargedMark = Converter.Convert<string>(row["CHARGED_MARK"]),
                        discount = Converter.Convert<decimal?>(row["DISCOUNT"]),
                        volumetricMethod = Converter.Convert<int?>(row["VOLUMETRIC_METHOD"]),
                    };

                    //校验
                    var errorsLength = errorsMessage.Length;
                    if (string.IsNullOrWhiteSpace(areaAddParam.name))
                    {
                        errorsMessage += Language.Get("Lang.Alert.Required", "Lang.Des") + "\r\n";
                    }

                    // A zero AREA_ID and a null AREA_ID both produce the same Partition-required
                    // message. Each is checked separately, so a row can add the message only once.
                    if (areaAddParam.areaId == 0)
                    {
                        errorsMessage += Language.Get("Lang.Alert.Required", "Lang.Partition") + "\r\n";
                    }

                    if (areaAddParam.areaId == null)
                    {
                        errorsMessage += Language.Get("Lang.Alert.Required", "Lang.Partition") + "\r\n";
                    }

                    //校验不通过的行不提交
                    if (errorsMessage.Length > errorsLength)
                    {
                        continue;
                    }

                    // Each request carries a one-element list, because the same JSON array shape
                    // is sent to both endpoints.
                    areaAdd.Add(areaAddParam);
                    // This existence check is a separate query for each row, keyed on name and
                    // this price list's Id. It decides whether the row is updated or added.
                    if (DataRequest.Query(
                        "select * from t_area a where a.name=? and a.price_id=?",
                        new object[] {areaAddParam.name, Id},
                        DataColumnUtils.IsSelectedDefaultFalse, true).Rows.Count >
                        0)
                    {
                        try
                        {
                            string json = JsonConvert.SerializeObject(areaAdd);
                            var result = DataRequest.Post<int?>("/area/update",
                                json, 300000, true);
                            if (result.Status != "success")
                            {
                                errorsMessage += areaAddParam.name + result.Message + "\r\n";
                            }
                        }
                        catch (Exception ex)
                        {
                            errorsMessage += areaAddParam.name + ex.Message + "\r\n";
                        }
                    }
                    else
                    {
                        try
                        {
                            string json = JsonConvert.SerializeObject(areaAdd);
                            var result = DataRequest.Post<int?>("/area/addBatch",
                                json, 300000, true);
                            if (result.Status != "success")
                            {
                                errorsMessage += areaAddParam.name + result.Message + "\r\n";
                            }
                        }
                        catch (Exception ex)
                        {
                            errorsMessage += areaAddParam.name + ex.Message + "\r\n";
                        }
                    }
                }

                // If any row failed, the grid is not reloaded. Rows that succeeded stay as they
                // are, with IsSelected still set. The Query reload runs only when every checked
                // row went through.
                if (!string.IsNullOrEmpty(errorsMessage))
                {
                    MessageBox.Show(errorsMessage);
                }
                else
                {
                    Toast.Show(Language.Get("Lang.SaveSuccess"));
                    Query();
                }
            }
            else
            {
                // Shown when no row is checked.
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
            }
        }

        /// <summary>
        /// Copies the selected row's NAME and STATUS into the Des and Status editors. The row's
        /// PRICE_ID then decides whether the name can be edited.
        /// </summary>
        public void PriceSelect()
        {
            if (Row != null)
            {
                Des = Converter.Convert<string>(Row["NAME"]);

                Status = Converter.Convert<int?>(Row["STATUS"]);

                var priceId = Converter.Convert<int?>(Row["PRICE_ID"]);
                // Rows loaded by Query carry a PRICE_ID. A row whose PRICE_ID converts to null is
                // treated as new, and its name stays editable.
                if (priceId == null)
                {
                    IsEditable = true;
                }
                else
                {
                    IsEditable = false;
                }
            }
        }

        /// <summary>
        /// Reads an Excel sheet into a new table. It keeps only rows whose NAME matches an active
        /// t_des record, and reports all other rows in a TextWindow.
        /// </summary>
        public void Import()
        {
            // The grid is cleared before the file dialog opens, so cancelling the dialog leaves
            // Data with no rows.
            Data.Rows.Clear();
            string textBox = string.Empty;
            OpenFileDialog fileDialog = new OpenFileDialog();

            fileDialog.Filter = "Excel文件|*.xls;*.xlsx";

            if (fileDialog.ShowDialog() == true)
            {
                // Keys are the localized header texts from the template columns, mapped to their
                // data column names. The headers in the file must match the current language's
                // texts.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add(Language.Get("Lang.Des"), "NAME");
                dic.Add(Language.Get("Lang.Partition"), "AREA_ID");
                dic.Add(Language.Get("Lang.ExpectArrivalTime"), "ESTIMATED_TIME");
                dic.Add(Language.Get("Lang.LimitWeight"), "WEIGHT_LIMIT");
                dic.Add(Language.Get("Lang.LimitLength"), "LENGTH_LIMIT");
                dic.Add(Language.Get("Lang.LimitVolume"), "VOLUME_LIMIT");
                dic.Add(Language.Get("Lang.Instructions"), "DESCRIPTION");
                dic.Add(Language.Get("Lang.Discount"), "DISCOUNT");
                dic.Add(Language.Get("Lang.IsPowered"), "CHARGED_MARK");
                dic.Add(Language.Get("Lang.BubbleCountingMethod"), "VOLUMETRIC_METHOD");
                dic.Add("IsSelected", "IsSelected");
                dic.Add("STATUS", "STATUS");
                dic.Add("CODE", "CODE");
                dic.Add("", "PRICE_ID");

                DataTable dt = ExcelHelper.ExcelToTable(fileDialog.FileName, dic, "");
                try
                {
                    // Data and SaveData become the same empty clone, so every accepted row is
                    // visible to Search as the full set.
                    Data = dt.Clone();
                    SaveData = Data;

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Every imported row is given status 1, whatever the sheet contains.
                        dt.Rows[i]["STATUS"] = 1;
                        string desName = string.Empty;
                        Dictionary<string, object> DesInfo = new Dictionary<string, object>();
                        if (!string.IsNullOrWhiteSpace(dt.Rows[i]["NAME"].ToString()))
                        {
                            desName = dt.Rows[i]["NAME"].ToString().Trim();
                        }

                        // Looks up the trimmed name among destinations with status 1. A blank name
                        // is queried as an empty string.
                        DesInfo = DataRequest.QueryDictionary(
                            @"
                                                select 
                                                t.id,
                                                t.name
                                                from t_des t 
                                                where
                                                t.status = 1 and t.name=? order by t.name asc", new object[] {desName}, true);
                        // A missing destination only adds a line to the report; the row is left
                        // out. Valid rows are added with their original values, not with the
                        // trimmed name.
                        if (DesInfo["NAME"] == null)
                        {
                            textBox += string.Format(dt.Rows[i]["NAME"].ToString() + ":" +
                                                     Language.Get("Lang.Alert.NotExist", "Lang.Des") +
                                                     "\r\n");
                        }
                        else
                        {
                            Data.Rows.Add(dt.Rows[i].ItemArray);
                        }
                    }

                    if (!string.IsNullOrEmpty(textBox))
                    {
                        var window = new TextWindow();
                        window.Text = textBox;
                        window.ShowDialog();
                    }
                }
                catch (Exception e)
                {
                    // The catch covers the copy and lookup loop. It does not cover the
                    // ExcelToTable call above it.
                    MessageBox.Show(Language.Get("Lang.ExcelError") + e.Message);
                }
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        public void Export()
        {
            // Export needs a loaded table. It hands the current Data to the export window, which
            // is the filtered copy if a search is active.
            if (Data == null)
            {
                MessageBox.Show(Language.Get("Lang.Tips.DataRequired"));
                return;
            }

            // The same headers and column order as DownloadTemplate and the Import dictionary, so
            // an exported file can be imported again.
            List<ExcelGridTextColumn> Columns = new List<ExcelGridTextColumn>
            {
                new ExcelGridTextColumn(Language.Get("Lang.Des"), "NAME"),
                new ExcelGridTextColumn(Language.Get("Lang.Partition"), "AREA_ID"),
                new ExcelGridTextColumn(Language.Get("Lang.ExpectArrivalTime"), "ESTIMATED_TIME"),
                new ExcelGridTextColumn(Language.Get("Lang.LimitWeight"), "WEIGHT_LIMIT"),
                new ExcelGridTextColumn(Language.Get("Lang.LimitLength"), "LENGTH_LIMIT"),
                new ExcelGridTextColumn(Language.Get("Lang.LimitVolume"), "VOLUME_LIMIT"),
                new ExcelGridTextColumn(Language.Get("Lang.Instructions"), "DESCRIPTION"),
                new ExcelGridTextColumn(Language.Get("Lang.Discount"), "DISCOUNT"),
                new ExcelGridTextColumn(Language.Get("Lang.IsPowered"), "CHARGED_MARK"),
                new ExcelGridTextColumn(Language.Get("Lang.BubbleCountingMethod"), "VOLUMETRIC_METHOD"),
            };

            var exportWindow = new ExportWindow();
            (exportWindow.DataContext as ExportViewModel).DataSouce = Data;
            (exportWindow.DataContext as ExportViewModel).Columns = Columns;
            (exportWindow.DataContext as ExportViewModel).Name = Language.Get("Lang.SetPartition");
            exportWindow.Show();
        }

        //下载模板
        public void DownloadTemplate()
        {
            // Writes an empty sheet whose headers are the localized texts Import expects.
            ExportUtils.DownloadTemplate(new List<ExcelGridTextColumn>
            {
                new ExcelGridTextColumn(Language.Get("Lang.Des"), "NAME"),
                new ExcelGridTextColumn(Language.Get("Lang.Partition"), "AREA_ID"),
                new ExcelGridTextColumn(Language.Get("Lang.ExpectArrivalTime"), "ESTIMATED_TIME"),
                new ExcelGridTextColumn(Language.Get("Lang.LimitWeight"), "WEIGHT_LIMIT"),
                new ExcelGridTextColumn(Language.Get("Lang.LimitLength"), "LENGTH_LIMIT"),
                new ExcelGridTextColumn(Language.Get("Lang.LimitVolume"), "VOLUME_LIMIT"),
                new ExcelGridTextColumn(Language.Get("Lang.Instructions"), "DESCRIPTION"),
                new ExcelGridTextColumn(Language.Get("Lang.Discount"), "DISCOUNT"),
                new ExcelGridTextColumn(Language.Get("Lang.IsPowered"), "CHARGED_MARK"),
                new ExcelGridTextColumn(Language.Get("Lang.BubbleCountingMethod"), "VOLUMETRIC_METHOD")
            }, Language.Get("Lang.AreaTemplate"));
        }


        //选择状态下拉
        public void SelectStatus()
        {
            Row["STATUS"] = Status;
        }

        //新增
        public void Add()
        {
            var dataRow = Data.NewRow();
            dataRow["STATUS"] = 1;
            Data.Rows.Add(dataRow);
        }

        //删除
        public void Delete()
        {
            string textBlock = "";
            // An Id of 0 means no price list is loaded, so nothing is sent.
            if (Id == 0)
            {
                return;
            }

            // Checked rows are gathered first, because removing rows from Data.Rows while
            // enumerating it would break the foreach.
            List<DataRow> selectedRows = new List<DataRow>();
            foreach (DataRow item in Data.Rows)
            {
                // The check is an exact string comparison against "True".
                if (item["IsSelected"].ToString().Equals("True"))
                {
                    selectedRows.Add(item);
                }
            }

            foreach (DataRow selectedRow in selectedRows)
            {
                string json = JsonConvert.SerializeObject(new
                {
                    name = selectedRow["NAME"] == null ? "" : selectedRow["NAME"].ToString(),
                    priceId = Id,
                });
                var result =
                    DataRequest.Post<int?>("/area/delete", json, 300000,
                        true);
                if (result.Status == "success")
                {
                    Data.Rows.Remove(selectedRow);
                }
                else
                {
                    textBlock += selectedRow["NAME"] == null ? "" : selectedRow["NAME"].ToString() + result.Message + "\r\n";
                }
            }

            if (textBlock != "")
            {
                MessageBox.Show(textBlock);
            }
        }


        /// <summary>
        /// 下拉选中
        /// </summary>
        private void SelectDes()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(Des))
                {
                    DataDes = SaveDataDes;
                }
                else
                {
                    // The loop replaces DataDes on each pass, so only the last character decides
                    // the filter. For "ab北", the last character is in the ideograph range, so the
                    // list is filtered by Name containing "ab北". For "北a", it is filtered by Code
                    // containing "北A".
                    var des = Des.ToCharArray();
                    
                    for (int i = 0; i < des.Length; i++)
                    {
                    	// 0x4E00–0x9FBB lies within the CJK Unified Ideographs block of Unicode.
                    	if (des[i] >= 0x4e00 && des[i] <= 0x9fbb)//中文
                        {
                          DataDes = SaveDataDes.Where(p=>p.Name.Contains(Des)).ToList();  
                        }else{
                        	// Destinations with an empty Code are excluded before Contains is
                        	// called, which also avoids calling Contains on a null Code.
                        	DataDes = SaveDataDes.Where(P=>!string.IsNullOrEmpty(P.Code) && P.Code.Contains(Des.ToUpper().Trim())).ToList();
                        }
                    }
                }

                // The drop-down is opened after either branch, including when Des is blank and the
                // full list is restored.
                IsDropDownOpen = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //取消
        public void Cancel(Window window)
        {
            window.Close();
        }
    }

    /// <summary>
    /// A named set of area fields with non-nullable numbers. It differs from the anonymous object
    /// that Save serializes, which uses nullable types and adds more fields. Json.NET would write
    /// these public fields under the names shown.
    /// </summary>
    public class AreaAddParam
    {
        public int areaId;
        public string name;
        public string memo;
        public string estimatedTime;
        public decimal weightLimit;
        public decimal lengthLimit;
        public decimal volumeLimit;
        public int priceId;
        public string description;
    }
}
