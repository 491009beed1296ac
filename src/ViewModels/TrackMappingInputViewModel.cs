/*
 * Backs the add/edit dialog for one tracking map record, which TrackMappingViewModel opens with Id
 * null for a new record or with a row's ID for an edit. Query loads that record's columns into the
 * bound properties, and Track and SelectNetwork fill fields from modal picker windows. update
 * posts the fields as JSON to the add or the update endpoint, depending on whether Id has a value.
 * On success it sets the dialog result to true so the caller re-queries its list. The constructor
 * checks the W_TrackingMap permission and loads the lookup lists once.
 */
using Core.Proxy;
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
using System.Data;
using System.Linq;
using System.Windows;

namespace LineSetting.ViewModels
{
   public class TrackMappingInputViewModel:NotificationObject
    {
		private bool _isDisplayM;
		public bool IsDisplayM
		{
			get { return _isDisplayM; }
			set { _isDisplayM = value; RaisePropertyChanged("IsDisplayM"); }
		}
		string _manageAuth;
		/// <summary>
		/// Holds "Visible" or "Collapsed", set once in the constructor from the W_TrackingMap
		/// permission, so the view can bind element visibility directly to the string.
		/// </summary>
		public string TrackingMapAuth
		{
			get { return _manageAuth; }
			set { _manageAuth = value; RaisePropertyChanged("TrackingMapAuth"); }
		}
		public DelegateCommand QueryCommand { get; set; }
		public DelegateCommand<Window> UpdateCommand { get; private set; }
		public DelegateCommand<Window> CloseCommand { get; private set; }
		public DelegateCommand SelectNetworkCommand { get; private set; }
		public DelegateCommand TrackCommand { get; private set; }
		private DataTable _trackNetData;
		public DataTable TrackNetData
		{
			get { return _trackNetData; }
			set { _trackNetData = value; RaisePropertyChanged("MyProperty"); }
		}
		private string _trackingStatus;
		public string TrackingStatus
		{
			get { return _trackingStatus; }
			set { _trackingStatus = value; RaisePropertyChanged("TrackingStatus"); }
		}
		private string _localInfo;
		public string LocalInfo
		{
			get { return _localInfo; }
			set { _localInfo = value; RaisePropertyChanged("LocalInfo"); }
		}
		private string _standardInfo;
		public string StandardInfo
		{
			get { return _standardInfo; }
			set { _standardInfo = value; RaisePropertyChanged("StandardInfo"); }
		}
		private int? _id;
		/// <summary>
		/// Null means a new record. Any value makes update call the update endpoint and Query use
		/// it as its single SQL parameter.
		/// </summary>
		public int? Id
		{
			get { return _id; }
			set { _id = value; RaisePropertyChanged("Id"); }
		}
		private string _trackNetwork;
		public string TrackNetwork
		{
			get { return _trackNetwork; }
			set { _trackNetwork = value; RaisePropertyChanged("TrackNetwork"); }
		}
		private List<StringEntry> _dataTrackingConfig;
		public List<StringEntry> DataTrackingConfig
		{
			get { return _dataTrackingConfig; }
			set { _dataTrackingConfig = value; RaisePropertyChanged("DataTrackingConfig"); }
		}
		private string _matchExpression;
		public string MatchExpression
		{
			get { return _matchExpression; }
			set { _matchExpression = value; RaisePropertyChanged("MatchExpression"); }
		}
		private string _trackCode;
		public string TrackCode
		{
			get { return _trackCode; }
			set { _trackCode = value; RaisePropertyChanged("TrackCode"); }
		}
		private string _variableExpression;
		public string VariableExpression
		{
			get { return _variableExpression; }
			set { _variableExpression = value; RaisePropertyChanged("VariableExpression"); }
		}
		private int? _status;
		public int? Status
		{
			get { return _status; }
			set { _status = value; RaisePropertyChanged("Status"); }
		}
		private string _memo;
		public string Memo
		{
			get { return _memo; }
			set { _memo = value; RaisePropertyChanged("Memo"); }
		}
		private string _visibility;
		public string Visibility
		{
			// Computed from Id on every read, so an assigned value is overwritten: Id 7 gives
			// "Visible", while Id null or 0 gives "Collapsed" because the lifted comparison null >
			// 0 is false.
			get {
				if (Id > 0)
				{
					_visibility = "Visible";
				}
				else
				{
					_visibility = "Collapsed";
				}
				return _visibility; }
			set { _visibility = value; RaisePropertyChanged("Visibility"); }
		}
		private Dictionary<string, object> _data;
		/// <summary>
		/// The raw row from Query, keyed by upper-case column names such as TRACKING_NETWORK; the
		/// typed properties are copied from it.
		/// </summary>
		public Dictionary<string, object> Data
		{
			get { return _data; }
			set { _data = value; RaisePropertyChanged("Data"); }
		}


		public TrackMappingInputViewModel()
		{
			IsDisplayM = UserPermition.HasPermition("W_TrackingMap");
			if(IsDisplayM == true)
            {
				TrackingMapAuth = "Visible";
            }
            else
            {
				TrackingMapAuth = "Collapsed";
			}
			QueryCommand = new DelegateCommand(Query);
			UpdateCommand = new DelegateCommand<Window>(update);
			CloseCommand = new DelegateCommand<Window>(CloseWindown);
			SelectNetworkCommand = new DelegateCommand(SelectNetwork);
			TrackCommand = new DelegateCommand(Track);
			// Both lookups come from separate DynamicDataProvider instances and are loaded once
			// per dialog, not refreshed afterwards.
			DataTrackingConfig = new DynamicDataProvider().TrackingConfig;
			//查询已启用追溯网络
			TrackNetData = new DynamicDataProvider().ConnectedTrackNetwrok;
		}
		/// <summary>
		/// Reads the row whose id equals Id through the positional ? parameter and copies each
		/// column into its property through Converter.Convert. If any step throws, the message is
		/// shown, and properties already assigned keep their new values.
		/// </summary>
		public void Query() 
		{
			try
			{
				string sql = @"
                                select t1.id,
                            t1.tracking_network,
                            t1.tracking_code,
                            t1.match_expression,
                            t1.variable_expression,
                            t1.status,
                            t1.tracking_status,
                            t1.local_info,
                            t1.standard_info,
                            t1.memo
                       from t_tracking_map t1
                         where 1 = 1  and t1.id=?";
				Data = DataRequest.QueryDictionary(sql, new object[] { Id }, true);
				TrackNetwork = Converter.Convert<string>(Data["TRACKING_NETWORK"]);
				TrackCode = Converter.Convert<string>(Data["TRACKING_CODE"]);
				MatchExpression = Converter.Convert<string>(Data["MATCH_EXPRESSION"]);
				VariableExpression = Converter.Convert<string>(Data["VARIABLE_EXPRESSION"]);
				Status = Converter.Convert<int?>(Data["STATUS"]);
				Memo = Converter.Convert<string>(Data["MEMO"]);
				TrackingStatus = Converter.Convert<string>(Data["TRACKING_STATUS"]);
				LocalInfo = Converter.Convert<string>(Data["LOCAL_INFO"]);
				StandardInfo = Converter.Convert<string>(Data["STANDARD_INFO"]);

            }
			catch(Exception e) 
			{
				MessageBox.Show(e.Message);
            }
        }
        public void update(Window win)
		{
			try
			{
				// Id decides the endpoint: with a value, the id is sent to updateTrackingMap;
				// without one, the same fields minus id go to addTrackingMap.
				if (Id.HasValue)
				{
					var model = new
					{
						id = Converter.Convert<int?>(Id),
						trackNetwork = Converter.Convert<string>(TrackNetwork),
						matchExpression = Converter.Convert<string>(MatchExpression),
						trackCode = Converter.Convert<string>(TrackCode),
						variableExpression = Converter.Convert<string>(VariableExpression),
						status = Converter.Convert<int?>(Status),
						memo = Converter.Convert<string>(Memo),
						localInfo = LocalInfo,
						standardInfo = StandardInfo,
						trackingStatus = TrackingStatus
					};
					// The localized None entry is the placeholder for no selection, so choosing it
					// blocks saving with a prompt to pick a network.
					if (model.trackNetwork.ToString() == Language.Get("Lang.None"))
					{
						MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.TrackingNetwork"));
						return;
                    }
                    
					var json = JsonConvert.SerializeObject(model);
					Result<int?> result = DataRequest.Post<int?>("/tracking/updateTrackingMap", json, 300000,true);
					// Only the literal status "success" counts as success; any other status shows
					// the server message after the localized failure text and keeps the dialog
					// open.
					if (result.Status == "success")
					{
						Toast.Show(Language.Get("Lang.UpdateSuccess"));
						// Setting DialogResult closes the modal window and makes ShowDialog return
						// true, which is what TrackMappingViewModel checks before it re-queries.
						win.DialogResult = true;
					}
					else
					{
						MessageBox.Show(Language.Get("Lang.UpdateFailed") + result.Message);

					}
				}
				else
				{
					var model = new
					{
						trackNetwork = Converter.Convert<string>(TrackNetwork),
						matchExpression = Converter.Convert<string>(MatchExpression),
						trackCode = Converter.Convert<string>(TrackCode),
						variableExpression = Converter.Convert<string>(VariableExpression),
						status = Converter.Convert<int?>(Status),
						memo = Converter.Convert<string>(Memo),
						localInfo = LocalInfo,
						standardInfo = StandardInfo,
						trackingStatus = TrackingStatus
					};
					// The add branch checks null first so the ToString call below cannot hit a
					// null, then the None placeholder, then blank or whitespace-only text, each
					// with its own message.
					if(model.trackNetwork == null)
					{
						MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.TrackingNetwork"));
						return;
					}
					if (model.trackNetwork.ToString() == Language.Get("Lang.None"))
					{
						MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.TrackingNetwork"));
						return;
                    }
                    if (string.IsNullOrWhiteSpace(model.trackNetwork))
                    {
						MessageBox.Show(Language.Get("Lang.Alert.Required","Lang.TrackingNetwork"));
						return;

                    }
				
					var json = JsonConvert.SerializeObject(model);
					Result<int?> result = DataRequest.Post<int?>("/tracking/addTrackingMap", json, 300000,true);
					if (result.Status == "success")
					{
						Toast.Show(Language.Get("Lang.SaveSuccess"));
						win.DialogResult = true;
					}
					else
					{
						MessageBox.Show(Language.Get("Lang.SaveFailed") + result.Message);

					}

				}
				
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		/// <summary>
		/// Opens the tracking picker modally and, only when it closes with true, copies its status,
		/// local info, standard info and track code into this record; cancelling leaves all four
		/// unchanged.
		/// </summary>
		public void Track()
		{
			TrackSelectedWindow track = new TrackSelectedWindow();
			if(track.ShowDialog() == true)
			{
				TrackingStatus = (track.DataContext as TrackSelectedViewModel).TrackingStatus;
				LocalInfo = (track.DataContext as TrackSelectedViewModel).LocalInfo;
				StandardInfo = (track.DataContext as TrackSelectedViewModel).StandardInfo;
				TrackCode = (track.DataContext as TrackSelectedViewModel).Track_code;
			}


        }
		/// <summary>
		/// Replaces TrackNetwork with the picker's Result only when the dialog returns true; an
		/// exception while reading the picker's view model is shown in a message box.
		/// </summary>
		public void SelectNetwork()
		{
			TrackNetworkSelectWindow selectWindow= new TrackNetworkSelectWindow();
			if(selectWindow.ShowDialog() ==true)
			{
                try
                {
					TrackNetwork = (selectWindow.DataContext as TrackNetworkSelectWindowViewModel).Result;
				}
				catch(Exception e) { MessageBox.Show(e.Message); }
			}
		}
		/// <summary>
		/// Closes without setting DialogResult, so ShowDialog returns false to the caller and no
		/// re-query happens.
		/// </summary>
		public void CloseWindown(Window win) 
		{
			win.Close();
		
		}


	}
}
