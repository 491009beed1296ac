/*
 * Holds one price list path and raises a change notification on every assignment, even when the
 * value is the same, so bound views refresh.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;

namespace LineSetting.Models
{
    /// <summary>
    /// 成本价格表路径
    /// </summary>
    public class PriceList : NotificationObject
    {
        private string _path;
        public string Path
        {
            get
            {
                return _path;
            }
            set
            {
                _path = value;
                this.RaisePropertyChanged("Path");
            }
        }
    }
}
