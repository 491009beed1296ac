/*
 * Backs an export window. The caller fills DataSouce, Columns and Name, and the two commands pass
 * them to ExportUtils: Excel gets the column list and CSV does not. The commands read the property
 * values when they run, so values set after construction take effect.
 */
using Export;
using LineSetting.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.Collections.Generic;
using System.Data;

namespace LineSetting.ViewModels
{
    /// <summary>
    /// 导出窗口：把表格数据导出为 Excel 或 CSV
    /// </summary>
    public class ExportViewModel : NotificationObject
    {
        #region Command definition
        public DelegateCommand ExcelCommand { get; private set; }
        public DelegateCommand CSVCommand { get; private set; }
        #endregion

        #region Property definition
        /// <summary>
        /// 导出的数据
        /// </summary>
        private DataTable _dataSouce;
        public DataTable DataSouce
        {
            get
            {
                return this._dataSouce;
            }
            set
            {
                this._dataSouce = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.DataSouce));
            }
        }

        /// <summary>
        /// Excel 的列
        /// </summary>
        private List<ExcelGridTextColumn> _columns;
        public List<ExcelGridTextColumn> Columns
        {
            get
            {
                return this._columns;
            }
            set
            {
                this._columns = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.Columns));
            }
        }

        /// <summary>
        /// 默认文件名
        /// </summary>
        private string _name;
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.Name));
            }
        }
        #endregion

        public ExportViewModel()
        {
            // The commands have no can-execute check, so they run even before any data is set.
            this.ExcelCommand = new DelegateCommand(this.Excel);
            this.CSVCommand = new DelegateCommand(this.CSV);
        }

        /// <summary>
        /// 导出 Excel
        /// </summary>
        public void Excel()
        {
            ExportUtils.ToExcel(this.DataSouce, this.Columns, this.Name);
        }

        /// <summary>
        /// 导出 CSV
        /// </summary>
        public void CSV()
        {
            // CSV export gets no column list, so the headers and converters in Columns don't
            // affect it.
            ExportUtils.ToCSV(this.DataSouce, this.Name);
        }
    }
}
