/*
 * Drives the tracking map list screen: Query builds a filtered SQL select and runs it on a
 * background worker, and the resulting table backs the grid, its checkboxes and the Excel export.
 * Add and Update open TrackMappingInputWindow with Id null or with the selected row's ID, and they
 * re-run Query only when the dialog returns true. Delete posts the ids of checked rows and removes
 * them from the local table on success. The network list is kept twice: SaveTrackNetwrok stays the
 * full list, and TrackNetwrok narrows DataTrackNetwrok from it by a typed key.
 */
using Core.Proxy;
using Export;
using LineSetting.Data;
using LineSetting.Models;
using LineSetting.Utils;
using LineSetting.Views.CS;
using LineSetting.Views.WIN;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using static Core.Proxy.DataRequest;

namespace LineSetting.ViewModels
{
    public class TrackMappingViewModel : NotificationObject
    {
		private bool _isDisplayM;
		public bool IsDisplayM
        {
			get { return _isDisplayM; }
			set { _isDisplayM = value; RaisePropertyChanged("IsDisplayM"); }
		}
		string _manageAuth;
		public string TrackingMapAuth
        {
			get { return _manageAuth; }
			set { _manageAuth = value; RaisePropertyChanged("TrackingMapAuth"); }
		}
		public DelegateCommand QueryCommand { get; private set; }
		public DelegateCommand AddCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }
		public DelegateCommand UpdateCommand { get; private set; }
		public DelegateCommand<string> SelectTrackNetwrokCommand { get; private set; }
		public DelegateCommand ExportCommand { get; private set; }
		private bool _isLoading;
		public bool IsLoading
		{
			get { return _isLoading; }
			set { _isLoading = value; RaisePropertyChanged("IsLoading"); }
		}

		private DataTable _saveTrackNetwrok;
		/// <summary>
		/// The unfiltered list of connected networks. TrackNetwrok always filters from this one, so
		/// each new key searches the full list rather than an already narrowed one.
		/// </summary>
		public DataTable SaveTrackNetwrok
		{
			get { return _saveTrackNetwrok; }
			set { _saveTrackNetwrok = value; RaisePropertyChanged("SaveTrackNetwrok"); }
		}
		private DataTable _dataTrackNetwrok;
		/// <summary>
		/// The list the network selector shows: either the same table object as SaveTrackNetwrok,
		/// or a filtered clone of it.
		/// </summary>
		public DataTable DataTrackNetwrok
		{
			get { return _dataTrackNetwrok; }
			set { _dataTrackNetwrok = value; RaisePropertyChanged("DataTrackNetwrok"); }
		}
		private DataTable _dataTable;
		public DataTable DataTable
		{
			get { return _dataTable; }
			set { _dataTable = value; RaisePropertyChanged("DataTable"); }
		}
		private DataRowView _row;
		/// <summary>
		/// The grid's current row, used by Update; Delete reads the IsSelected checkboxes instead.
		/// </summary>
		public DataRowView Row
		{
			get { return _row; }
			set { _row = value; RaisePropertyChanged("Row"); }
		}
		private string _trackingNetwork;
		public string TrackingNetwork
		{
			get { return _trackingNetwork; }
			set { _trackingNetwork = value; RaisePropertyChanged("TrackingNetwork"); }
		}

		private string _trackingMappingExpression;
		public string TrackingMappingExpression
		{
			get { return _trackingMappingExpression; }
			set { _trackingMappingExpression = value; RaisePropertyChanged("TrackingMappingExpression"); }
		}




		public TrackMappingViewModel()
        {
			IsDisplayM = UserPermition.HasPermition("W_TrackingMap");
			if (IsDisplayM == true)
			{
				TrackingMapAuth = "Visible";
			}
			else
			{
				TrackingMapAuth = "Collapsed";
			}

			QueryCommand = new DelegateCommand(Query);
			AddCommand = new DelegateCommand(Add);
			DeleteCommand = new DelegateCommand(Delete);
			UpdateCommand = new DelegateCommand(Update);
			SelectTrackNetwrokCommand = new DelegateCommand<string>(TrackNetwrok);
			ExportCommand = new DelegateCommand(Export);
			DataTrackNetwrok = new DynamicDataProvider().ConnectedTrackNetwrok;
			SaveTrackNetwrok = new DynamicDataProvider().ConnectedTrackNetwrok;

		}
        public void Query()
		{
			try
			{
				string sqlWhere = "";
				// The None placeholder or a blank value means no network filter. Quotes are
				// doubled before concatenation, so a name such as O'Neil becomes 'O''Neil' inside
				// the SQL literal.
				if (!string.IsNullOrWhiteSpace(TrackingNetwork) && TrackingNetwork != Language.Get("Lang.None"))
				{
					sqlWhere = sqlWhere + " and t1.tracking_network = '" + TrackingNetwork.Replace("'", "''") + "'";
				}
				if (!string.IsNullOrEmpty(TrackingMappingExpression))
				{
					// Substring match on the expression: the text ab gives like '%ab%', with
					// quotes doubled as above.
					sqlWhere += string.Format("and t1.match_expression like '%{0}%'", TrackingMappingExpression.Replace("'", "''"));
				}
				// The 1 = 1 lets each optional filter be appended starting with and; the outer
				// rownum <= 5000 caps the newest-first rows that are returned.
				string sql = $@"
                           select * from
                              (
                            select t1.id,
                            t1.tracking_network,
                            t1.tracking_code,
                            t1.match_expression,
                            t1.variable_expression,
                            t1.local_info,
                            t1.standard_info,
                            t1.tracking_status,
                            t1.create_user,
                            t1.create_date,
                            t1.modify_user,
                            t1.modify_date,
                            t1.status
                       from t_tracking_map t1
                       where 1 = 1 {sqlWhere} order by t1.create_date desc
                                            ) where rownum <= 5000 ";
				
				if (!string.IsNullOrEmpty(sql))
				{
					// The query runs off the UI thread. IsLoading is set to true inside the worker
					// and reset in the completion handler.
					BackgroundWorker bw = new BackgroundWorker();
					bw.DoWork += (sender, e) =>
					{
						try
						{
							IsLoading = true;
							// Two extra columns are appended to the result: IsSelected, which
							// starts false and backs the checkboxes that Delete reads, and
							// MapResult.
							DataTable dt = DataRequest.Query(sql, new DataColumn[] { DataColumnUtils.IsSelectedDefaultFalse, DataColumnUtils.MapResult },true);
							e.Result = dt;

						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message);
						}
					};
					bw.RunWorkerCompleted += (sender, e) =>
					{
						// If DoWork threw, e.Result was never set, so DataTable becomes null;
						// Delete then only warns and Export returns.
						DataTable = e.Result as DataTable;
						IsLoading = false;
					};
					bw.RunWorkerAsync();
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}
		public void Add()
		{
			try
			{
				TrackMappingInputWindow add = new TrackMappingInputWindow();
				(add.DataContext as TrackMappingInputViewModel).Id = null;
				if (add.ShowDialog() == true)
				{
					Query();
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

        public void Update()
		{
			try
			{
				if (Row == null)
				{
					MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));return;
				}
				int? id = Converter.Convert<int?>(Row.Row["ID"]);
				TrackMappingInputWindow input = new TrackMappingInputWindow();
				(input.DataContext as TrackMappingInputViewModel).Id = id;
				if(input.ShowDialog()==true)
                {
					Query();
                }

			}
            catch(Exception e) { MessageBox.Show(e.Message); }

		}

		public void Delete()
		{
			try
			{
				if (DataTable == null)
				{
					MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
					return;
				}
				// Only rows whose IsSelected value parses as true are deleted; the grid's current
				// Row plays no part here.
				List<DataRow> rows = DataTable.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).ToList();

				if (rows.Count > 0)
				{
					if (MessageBox.Show(Language.Get("Lang.Tips.ConfirmDelete"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
					{
						List<object> ids = new List<object>();

						List<DataRow> rowssave = new List<DataRow>();
						foreach (DataRow row in rows)
						{
							// Each id becomes its own object, so two checked rows with IDs 5 and 7
							// are sent as [{"id":5},{"id":7}].
							Dictionary<string, object> data = new Dictionary<string, object>();
							data.Add("id", Converter.Convert<int>(row["ID"].ToString()));
							ids.Add(data);
							rowssave.Add(row);
						}

						var json = JsonConvert.SerializeObject(ids);
					    Result<int?> result = DataRequest.Post<int?>("/tracking/deleteTrackingMap", json,300000,true);
						if (result.Status == "success")
						{
						
							Toast.Show(Language.Get("Lang.DeleteSuccess"));
						
							// Rows are removed locally only after the server reports success.
							// DataTable is then reassigned to a fresh copy so the setter raises a
							// change for the grid.
							foreach (DataRow row in rowssave)
							{
								DataTable.Rows.Remove(row);
							}
							//删除后更新界面
							DataTable = DataTable.DefaultView.ToTable();

						}
						else
						{
							MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + result.Message);
						}
					}
				}
				else
				{
					MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
				}
			}
			catch (Exception e) { MessageBox.Show(e.Message); }
		}
		public void TrackNetwrok(string key)
		{
            // An empty key or the None entry restores the full list by reference instead of
            // filtering it.
            if (string.IsNullOrEmpty(key) || key.Equals(Language.Get("Lang.None")))
            {
				DataTrackNetwrok = SaveTrackNetwrok;
				return;
            }
			DataTrackNetwrok = SaveTrackNetwrok.Clone();
			// Clone copies only the schema, and then each matching row is imported. Brackets, *
			// and % in the key are wrapped in brackets so DataTable.Select treats them literally,
			// and quotes are doubled: a%b becomes NAME like '%a[%]b%'.
			Array.ForEach(SaveTrackNetwrok.Select("NAME like '%" + System.Text.RegularExpressions.Regex.Replace(key, @"[\[\]*%]", "[$0]").Replace("'", "''") + "%'"), DataTrackNetwrok.ImportRow);
		}


		public void Export()
		{
			// Nothing is exported before a query has produced a table.
			if (DataTable == null)
				return;
			List<ExcelGridTextColumn> columns = new List<ExcelGridTextColumn>();
			columns.Add(new ExcelGridTextColumn(Language.Get("Lang.TrackingNetwork"), "TRACKING_NETWORK"));
			columns.Add(new ExcelGridTextColumn(Language.Get("Lang.TrackMappingExpression"), "MATCH_EXPRESSION"));
			columns.Add(new ExcelGridTextColumn(Language.Get("Lang.TrackVariable"), "VARIABLE_EXPRESSION"));
			columns.Add(new ExcelGridTextColumn(Language.Get("Lang.TrackMappingResult"), "TRACKING_CODE"));
			columns.Add(new ExcelGridTextColumn(Language.Get("Lang.TrackMappingResultLocal"), "LOCAL_INFO"));
			columns.Add(new ExcelGridTextColumn(Language.Get("Lang.TrackMappingResultStandard"), "STANDARD_INFO"));
			// The raw STATUS value is turned into display text through ResourceUtils.Status with
			// the "Default" argument.
			columns.Add(new ExcelGridTextColumn(Language.Get("Lang.State"), "STATUS", new ExcelGridConverter((object value) =>
			{
				return ResourceUtils.Status("Default", value);
			})));

			// The export window receives the live DataTable, not a copy. It is shown modeless, so
			// this screen stays usable while it is open.
			ExportWindow window = new ExportWindow();
			(window.DataContext as ExportViewModel).DataSouce = DataTable;
			(window.DataContext as ExportViewModel).Columns = columns;
			(window.DataContext as ExportViewModel).Name = Language.Get("Lang.TrackMap");
			window.Show();
		}
	}
}
