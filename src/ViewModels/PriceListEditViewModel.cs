/*
 * View model for a price-list edit dialog. Query reads one price row by Id into bindable
 * properties and three AvalonEdit text documents, and Save posts the edited values back as JSON.
 * When Id is null, Query loads nothing and Save adds a new price list; otherwise Save updates the
 * existing one. The fuel fee is a fraction in storage but a percentage on screen: Query multiplies
 * it by 100 and Save divides it by 100. Each property setter raises a change notification, so
 * bound controls refresh when Query assigns loaded values.
 */
using Core.Proxy;
using ICSharpCode.AvalonEdit.Document;
using LineSetting.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using System.Windows;

namespace LineSetting.ViewModels
{
    public class PriceListEditViewModel : NotificationObject
    {

        public DelegateCommand QueryCommand { get; private set; }

        public DelegateCommand<Window> SaveCommand { get; private set; }

        public DelegateCommand<Window> CancelCommand { get; private set; }

        /// <summary>
        /// Wires the three commands to their handlers without CanExecute predicates, so the
        /// commands stay enabled. Query and Save need the Window passed as the command parameter by
        /// the view.
        /// </summary>
        public PriceListEditViewModel()
        {
            QueryCommand = new DelegateCommand(Query);
            SaveCommand = new DelegateCommand<Window>(Save);
            CancelCommand = new DelegateCommand<Window>(Cancel);
        }

        /// <summary>
        /// Backing field for IsDisplayM, which Query sets from the "W_Price" permission each time
        /// it runs.
        /// </summary>
        private bool _isDisplayM;

        public bool IsDisplayM
        {
            get { return _isDisplayM; }
            set
            {
                _isDisplayM = value;
                this.RaisePropertyChanged("IsDisplayM");
            }
        }

        /// <summary>
        /// Holds "Visible" or "Collapsed", the names of WPF Visibility values. Query derives it
        /// from IsDisplayM so the view can bind element visibility to a string.
        /// </summary>
        private string _priceAuth;

        public string PriceAuth
        {
            get { return _priceAuth; }
            set
            {
                _priceAuth = value;
                this.RaisePropertyChanged("PriceAuth");
            }
        }

        /// <summary>
        /// Null means a new price list: Query then loads nothing and Save posts to the add
        /// endpoint. Setting it does not raise a change notification, so it must be assigned before
        /// Query or Save runs.
        /// </summary>
        public int? Id { get; set; }

        private string _name;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        private decimal? _customsFee;

        public decimal? CustomsFee
        {
            get { return _customsFee; }
            set
            {
                _customsFee = value;
                this.RaisePropertyChanged("CustomsFee");
            }
        }

        /// <summary>
        /// Holds the fuel fee as a percentage. For example, a stored 0.0125 is shown as 1.25, and
        /// saving 1.25 sends 0.0125.
        /// </summary>
        private decimal? _fuelFee;

        public decimal? FuelFee
        {
            get
            {
                return _fuelFee;
            }
            set
            {
                _fuelFee = value;
                RaisePropertyChanged("FuelFee");
            }
        }


        private decimal? _deliveryFee;

        /// <summary>
        /// Delivery fee
        /// </summary>
        public decimal? DeliveryFee
        {
            get
            {
                return _deliveryFee;
            }
            set
            {
                _deliveryFee = value;
                RaisePropertyChanged("DeliveryFee");
            }
        }

        private decimal? _deliveryCharges;

        /// <summary>
        /// Delivery charges
        /// </summary>
        public decimal? DeliveryCharges
        {
            get
            {
                return _deliveryCharges;
            }
            set
            {
                _deliveryCharges = value;
                RaisePropertyChanged("DeliveryCharges");
            }
        }

        private decimal? _packagingFee;

        /// <summary>
        /// Packaging fee
        /// </summary>
        public decimal? PackagingFee
        {
            get
            {
                return _packagingFee;
            }
            set
            {
                _packagingFee = value;
                RaisePropertyChanged("PackagingFee");
            }
        }

        private decimal? _inspectionFee;

        /// <summary>
        /// Inspection fee
        /// </summary>
        public decimal? InspectionFee
        {
            get
            {
                return _inspectionFee;
            }
            set
            {
                _inspectionFee = value;
                RaisePropertyChanged("InspectionFee");
            }
        }

        private decimal? _otherFee;

        /// <summary>
        /// Other fee
        /// </summary>
        public decimal? OtherFee
        {
            get
            {
                return _otherFee;
            }
            set
            {
                _otherFee = value;
                RaisePropertyChanged("OtherFee");
            }
        }

        private decimal? _discount;

        /// <summary>
        /// 折扣
        /// </summary>
        public decimal? Discount
        {
            get
            {
                return _discount;
            }
            set
            {
                _discount = value;
                RaisePropertyChanged("Discount");
            }
        }

        /// <summary>
        /// Each document is created once and Query only replaces its Text, so an editor bound to
        /// the same TextDocument instance keeps showing the loaded content. The setter is needed
        /// only if a whole new document is swapped in.
        /// </summary>
        TextDocument _nonstandardFeeDocument = new TextDocument();

        /// <summary>
        /// Non-standard items
        /// </summary>
        public TextDocument NonstandardFeeDocument
        {
            get
            {
                return _nonstandardFeeDocument;
            }
            set
            {
                _nonstandardFeeDocument = value;
                RaisePropertyChanged("NonstandardFeeDocument");
            }
        }

        TextDocument _tariffFeeDocument = new TextDocument();

        /// <summary>
        /// Tariff
        /// </summary>
        public TextDocument TariffFeeDocument
        {
            get
            {
                return _tariffFeeDocument;
            }
            set
            {
                _tariffFeeDocument = value;
                RaisePropertyChanged("TariffFeeDocument");
            }
        }

        TextDocument _remoteCostDocument = new TextDocument();

        /// <summary>
        /// Remote cost
        /// </summary>
        public TextDocument RemoteCostDocument
        {
            get
            {
                return _remoteCostDocument;
            }
            set
            {
                _remoteCostDocument = value;
                RaisePropertyChanged("RemoteCostDocument");
            }
        }

        /// <summary>
        /// Query price information
        /// </summary>
        public void Query()
        {
            // The permission check runs before the Id test, so a dialog for a new price list also
            // gets its visibility flags.
            IsDisplayM = UserPermition.HasPermition("W_Price");
            if (IsDisplayM)
            {
                PriceAuth = "Visible";
            }
            else
            {
                PriceAuth = "Collapsed";
            }
            // With no Id there is no row to load, and the fields keep their current values for a
            // new entry.
            if (!this.Id.HasValue)
            {
                return;
            }
            // Single-row lookup with a positional parameter. The dictionary lookups below use
            // upper-case keys, so the returned keys are expected in that form.
            string sql = "select t.id,t.name,t.customs_fee,t.fuel_fee,t.pick_fee,t.ship_fee,t.pack_fee,t.check_fee,t.remote_fee,t.other_fee,t.tariff_fee,t.non_standard_fee,t.discount from t_price t where t.id = ?";
            var dict = DataRequest.QueryDictionary(sql, new object[] { this.Id });
            // A null result leaves every field as it was, with no message to the user.
            if (null == dict)
            {
                return;
            }
            this.Name = Converter.Convert<string>(dict["NAME"]);
            this.CustomsFee = Converter.Convert<decimal?>(dict["CUSTOMS_FEE"]);
            // A null fuel fee becomes 0, not null. Otherwise the fraction is turned into a
            // percentage rounded to 2 places, e.g. 0.03456 → 3.456 → 3.46.
            this.FuelFee = Converter.Convert<decimal?>(dict["FUEL_FEE"]) == null ? 0 : Math.Round(Converter.Convert<decimal?>(dict["FUEL_FEE"]).Value * 100, 2);
            this.DeliveryFee = Converter.Convert<decimal?>(dict["PICK_FEE"]);
            this.DeliveryCharges = Converter.Convert<decimal?>(dict["SHIP_FEE"]);
            this.PackagingFee = Converter.Convert<decimal?>(dict["PACK_FEE"]);
            this.InspectionFee = Converter.Convert<decimal?>(dict["CHECK_FEE"]);
            this.OtherFee = Converter.Convert<decimal?>(dict["OTHER_FEE"]);
            this.Discount = Converter.Convert<decimal?>(dict["DISCOUNT"]);
            // A null text column is replaced by an empty string, so each document always receives
            // a string and any text from an earlier load is cleared.
            this.RemoteCostDocument.Text = Converter.Convert<string>(dict["REMOTE_FEE"]) ?? "";
            this.TariffFeeDocument.Text = Converter.Convert<string>(dict["TARIFF_FEE"]) ?? "";
            this.NonstandardFeeDocument.Text = Converter.Convert<string>(dict["NON_STANDARD_FEE"]) ?? "";
        }

        /// <summary>
        /// Save
        /// </summary>
        public void Save(Window window)
        {
            // Without an Id, the record is created through the add endpoint. The update branch
            // below builds the same payload plus the id.
            if (!this.Id.HasValue)
            {
                // The anonymous type's property names become the JSON keys exactly as written, so
                // renaming one changes what the server receives. The fuel fee is converted back to
                // a fraction rounded to 4 places, e.g. 1.25 → 0.0125, with null sent as 0. The
                // remark is always empty and isEnable is always 1.
                var param = new { name = Converter.Convert<string>(this.Name), customsFee = Converter.Convert<decimal?>(this.CustomsFee), fuelFee = FuelFee == null ? 0 : Math.Round(FuelFee.Value / 100, 4), discount = Converter.Convert<decimal?>(this.Discount), deliveryFee = Converter.Convert<decimal?>(this.DeliveryFee), deliveryCharges = Converter.Convert<decimal?>(this.DeliveryCharges), packagingFee = Converter.Convert<decimal?>(this.PackagingFee), inspectionFee = Converter.Convert<decimal?>(this.InspectionFee), otherFee = Converter.Convert<decimal?>(this.OtherFee), remark = "", remoteFee = this.RemoteCostDocument.Text, tarriFfee = this.TariffFeeDocument.Text, nonstandardFee = this.NonstandardFeeDocument.Text, isEnable = 1 };
                // A name that is null, empty or only whitespace stops the save before any request
                // is made, and the dialog stays open.
                if (string.IsNullOrWhiteSpace(param.name))
                {
                    MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Name"));
                    return;
                }
                if (string.IsNullOrEmpty(param.name))
                {
                    MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Name"));
                    return;
                }
                try
                {
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(param);
                    // The third argument is 300 * 1000 = 300000. Only a Status of exactly
                    // "success" counts as saved.
                    var result = DataRequest.Post<int?>("/price/add", json, 300 * 1000, true);
                    if (result.Status == "success")
                    {
                        Toast.Show(Language.Get("Lang.SaveSuccess"));
                        // Setting DialogResult to true before Close makes the caller's ShowDialog
                        // return true, which tells it the list was saved.
                        window.DialogResult = true;
                        window.Close();
                    }
                    else
                    {
                        // Any other status shows the server's message and leaves the window open,
                        // so the user can correct the input and retry.
                        MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result.Message);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from serialising or posting are shown as raw messages, and the
                    // window stays open.
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                var param = new { id = Converter.Convert<int?>(this.Id), name = Converter.Convert<string>(this.Name), customsFee = Converter.Convert<decimal?>(this.CustomsFee), fuelFee = FuelFee == null ? 0 : Math.Round(FuelFee.Value / 100, 4), discount = Converter.Convert<decimal?>(this.Discount), deliveryFee = Converter.Convert<decimal?>(this.DeliveryFee), deliveryCharges = Converter.Convert<decimal?>(this.DeliveryCharges), packagingFee = Converter.Convert<decimal?>(this.PackagingFee), inspectionFee = Converter.Convert<decimal?>(this.InspectionFee), otherFee = Converter.Convert<decimal?>(this.OtherFee), remark = "", remoteFee = this.RemoteCostDocument.Text, tarriFfee = this.TariffFeeDocument.Text, nonstandardFee = this.NonstandardFeeDocument.Text, isEnable = 1 };
                if (!param.id.HasValue)
                {
                    MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.PriceList"));
                    return;
                }
                try
                {
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(param);
                    // Same request, result handling and dialog behaviour as the add branch, but
                    // sent to the update endpoint with the record's id.
                    var result = DataRequest.Post<int?>("/price/update", json, 300 * 1000, true);
                    if (result.Status == "success")
                    {
                        Toast.Show(Language.Get("Lang.SaveSuccess"));
                        window.DialogResult = true;
                        window.Close();
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result.Message);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

        }

        /// <summary>
        /// Cancel
        /// </summary>
        public void Cancel(Window window)
        {
            // Closes without setting DialogResult, so the caller's ShowDialog returns false, and
            // nothing that was edited is posted.
            window.Close();
        }


    }
}
