/*
 * Holds the check-out messages, one string per event, that users can replace with their own text.
 * Each getter fills a blank field with localized text from Language.Get the first time it is read
 * and keeps it, so one instance doesn't change language afterwards. Assigning null or whitespace
 * brings the localized default back on the next read.
 */
using Core.Proxy;
using System;

namespace LineSetting.Models.Settings
{
    [Serializable]
    public class CheckOut
    {
        /// <summary>
        /// Backing fields stay null until their property is read or set, so a serialized instance
        /// holds only the texts that were touched.
        /// </summary>
        private string _orderRequired;
        private string _orderProcessed;
        private string _orderRepeated;
        private string _multiplePiecesWarn;
        private string _inputSuccess;
        private string _serviceReject;
        private string _moneyRequired;
        private string _passRequired;

        public string OrderRequired
        {
            get
            {

                // Whitespace counts as unset, so a user can't save an empty message; it is
                // replaced by the default.
                if (string.IsNullOrWhiteSpace(_orderRequired))
                {
                    // Written into the field, so later reads skip Language.Get and an instance
                    // that has been read carries the localized text when it is saved.
                    _orderRequired = Language.Get("Lang.Speech.CheckOut.OrderRequired");
                }
                return _orderRequired;

            }
            set
            {
                _orderRequired = value;
            }
        }

        public string OrderProcessed
        {
            get
            {

                if (string.IsNullOrWhiteSpace(_orderProcessed))
                {
                    _orderProcessed = Language.Get("Lang.Speech.CheckOut.OrderProcessed");
                }
                return _orderProcessed;
            }
            set
            {
                _orderProcessed = value;
            }
        }

        public string OrderRepeated
        {
            get
            {

                if (string.IsNullOrWhiteSpace(_orderRepeated))
                {
                    _orderRepeated = Language.Get("Lang.Speech.CheckOut.OrderRepeated");
                }
                return _orderRepeated;
            }
            set
            {
                _orderRepeated = value;
            }
        }

        public string MultiplePiecesWarn
        {
            get
            {

                if (string.IsNullOrWhiteSpace(_multiplePiecesWarn))
                {
                    _multiplePiecesWarn = Language.Get("Lang.Speech.CheckOut.MultiplePiecesWarn");
                }
                return _multiplePiecesWarn;
            }
            set
            {
                _multiplePiecesWarn = value;
            }
        }

        public string InputSuccess
        {
            get
            {

                if (string.IsNullOrWhiteSpace(_inputSuccess))
                {
                    _inputSuccess = Language.Get("Lang.Speech.CheckOut.InputSuccess");
                }
                return _inputSuccess;
            }
            set
            {
                _inputSuccess = value;
            }
        }

        public string ServiceReject
        {
            get
            {

                if (string.IsNullOrWhiteSpace(_serviceReject))
                {
                    _serviceReject = Language.Get("Lang.Speech.CheckOut.ServiceReject");
                }
                return _serviceReject;
            }
            set
            {
                _serviceReject = value;
            }
        }
        public string MoneyRequired
        {
            get
            {

                if (string.IsNullOrWhiteSpace(_moneyRequired))
                {
                    // Each key follows the pattern Lang.Speech.CheckOut plus the property name, so
                    // a new message needs a matching language entry.
                    _moneyRequired = Language.Get("Lang.Speech.CheckOut.MoneyRequired");
                }
                return _moneyRequired;
            }
            set
            {
                _moneyRequired = value;
            }
        }
        public string PassRequired
        {
            get
            {

                if (string.IsNullOrWhiteSpace(_passRequired))
                {
                    // Same lazy default as the other messages; without a language entry, whatever
                    // Language.Get returns for an unknown key is stored here.
                    _passRequired = Language.Get("Lang.Speech.CheckOut.PassRequired");
                }
                return _passRequired;
            }
            set
            {
                _passRequired = value;
            }
        }
    }
}
