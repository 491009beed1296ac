/*
 * A bindable currency entry that extends Selectable with a name and a nullable exchange rate. Each
 * setter raises a change notification on every assignment, and bound views can tell a null rate
 * apart from a rate of zero.
 */
using Core.Proxy;
using Microsoft.Practices.Prism.Commands;
using System.Windows;

namespace LineSetting.Models
{
    public class Currency : LineSetting.Models.Selectable
    {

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

        private decimal? _exchangeRate;
        public decimal? ExchangeRate
        {
            get
            {
                return _exchangeRate;
            }
            set
            {
                _exchangeRate = value;
                RaisePropertyChanged("ExchangeRate");
            }
        }



    }

}
