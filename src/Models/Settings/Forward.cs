/*
 * Holds the two forward-step messages, each falling back to localized text from Language.Get when
 * blank and keeping that text in its field.
 */
using Core.Proxy;
using System;

namespace LineSetting.Models.Settings
{
    [Serializable]
    public class Forward
    {
        private string _inputSuccess;
        private string _bag;

        public string InputSuccess
        {
            get
            {

                if (string.IsNullOrWhiteSpace(_inputSuccess))
                {
                    _inputSuccess = Language.Get("Lang.Speech.Forward.InputSuccess");
                }
                return _inputSuccess;
            }
            set
            {
                _inputSuccess = value;
            }
        }

        public string Bag
        {
            get
            {

                // A null or whitespace value counts as unset and brings back the default on the
                // next read.
                if (string.IsNullOrWhiteSpace(_bag))
                {
                    _bag = Language.Get("Lang.Speech.Forward.Bag");
                }
                return _bag;
            }
            set
            {
                _bag = value;
            }
        }
    }
}
