/*
 * Base class that gives models an IsSelected flag. The flag notifies bindings on every set without
 * an equality check, so tick boxes in grids stay in step.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace LineSetting.Models
{
    /// <summary>
    /// 可勾选的项
    /// </summary>
    public class Selectable : NotificationObject
    {
        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }
    }
}
