/*
 * Lets the user pick one or more service types of a single service provider in a dialog and hands
 * the choice back as comma-joined text. Query loads that provider's types into DataTable once
 * ServiceProvideId is set, and the view marks rows through their IsSelected column. OK joins the
 * NAME and ID values of the selected rows into ServiceType and Result and closes the window with a
 * true dialog result. Cancel closes it with false. The caller sets ServiceProvideId before Query
 * and reads ServiceType and Result after the dialog returns true.
 */
using Core.Proxy;
using LineSetting.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace LineSetting.ViewModels
{
    public class SelectTypeViewModel : NotificationObject
    {
        #region Command definition
        public DelegateCommand<Window> OKCommand { get; private set; }
        public DelegateCommand<Window> CancelCommand { get; private set; }
        public DelegateCommand QueryCommand { get; private set; }
        #endregion
        #region Property definition
        /// <summary>
        /// 表格数据
        /// </summary>
        private System.Data.DataTable _dataTable;
        /// <summary>
        /// Holds the query result. OK reads its IsSelected, NAME and ID columns, so any table
        /// assigned here needs all three.
        /// </summary>
        public System.Data.DataTable DataTable
        {
            get
            {
                return this._dataTable;
            }
            set
            {
                this._dataTable = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.DataTable));
            }
        }
        /// <summary>
        /// 操作当前实体
        /// </summary>
        private System.Data.DataRow _row;
        public System.Data.DataRow Row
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

        private string _serviceType;
        public string ServiceType
        {
            get
            {
                return this._serviceType;
            }
            set
            {
                this._serviceType = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.ServiceType));
            }
        }

        private string _result;
        public string Result
        {
            get
            {
                return this._result;
            }
            set
            {
                this._result= value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.Result));
            }
        }

        private Dictionary<string, object> _data = new Dictionary<string, object>();
        public Dictionary<string, object> Data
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


        private int? _serviceTypeId;
        public int? ServiceTypeId
        {
            get
            {
                return this._serviceTypeId;
            }
            set
            {
                this._serviceTypeId = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.ServiceTypeId));
            }
        }

        private int? _serviceProvideId;
        public int? ServiceProvideId
        {
            get
            {
                return this._serviceProvideId;
            }
            set
            {
                this._serviceProvideId = value;
                this.RaisePropertyChanged(PropertySupport.ExtractPropertyName(() => this.ServiceProvideId));
            }
        }
        #endregion

        /// <summary>
        /// Only the three commands are wired here. DataTable stays null until Query succeeds, so OK
        /// before that shows the prompt instead of closing.
        /// </summary>
        public SelectTypeViewModel()
        {
            this.OKCommand = new DelegateCommand<Window>(this.OK);
            this.CancelCommand = new DelegateCommand<Window>(this.Cancel);
            this.QueryCommand = new DelegateCommand(this.Query);

        }
        public Window Win { get; set; }

        public void Query()
        {
            // Without a provider id nothing is queried, and any table already loaded is kept.
            if (this.ServiceProvideId != null)
            {
                var result = DataRequest.Query($"select * from t_service_type t where t.service_provider_id={this.ServiceProvideId}", DataColumnUtils.IsSelectedDefaultFalse);
                // A null result leaves the existing table in place instead of clearing the grid.
                if (result != null)
                {
                    this.DataTable = result;
                }
            }
        }

        public void OK(Window window)
        {
            // Selection is read back from the IsSelected cell as text, so each cell must print as
            // True or False for bool.Parse. A null table gives a null list.
            var list = this.DataTable?.AsEnumerable().Where(i => { return bool.Parse(i["IsSelected"].ToString()); }).ToList();
            // The lifted comparison is false for a null list, so both a missing table and an empty
            // selection fall through to the prompt.
            if (list?.Count > 0)
            {
                var names = new List<string>();
                var ids= new List<string>();
                foreach (DataRow row in list)
                {

                    names.Add(row["NAME"].ToString());
                    ids.Add(row["ID"].ToString());
                }
                // Names and ids are joined in the same row order, so the two strings line up: rows
                // (A, 3) and (B, 7) give ServiceType "A,B" and Result "3,7".
                this.ServiceType = string.Join(",", names);
                this.Result = string.Join(",", ids);
                // ServiceType and Result are set even without a window; only closing depends on
                // it.
                if (window != null)
                {
                    window.DialogResult = true;
                    window.Close();
                }
            }
            else
            {
                MessageBox.Show(Core.Proxy.Language.Get("Lang.PleaseCheckTheData"));
            }
        }

        public void Cancel(Window window)
        {
            // Only closes the window, so ServiceType and Result keep whatever OK last stored.
            if (window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }
    }
}
