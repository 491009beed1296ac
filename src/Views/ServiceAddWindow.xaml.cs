/*
 * Binds a new transaction view model as the DataContext and runs its OperateCommand once the
 * window loads.
 */
using LineSetting.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace LineSetting.Views
{
    /// <summary>
    /// 服务商账本：新增或修改一笔交易
    /// </summary>
    public partial class ServiceAddWindow : Window
    {
        public ServiceAddWindow()
        {
            InitializeComponent();
            ServiceAddWindowViewModel vm = new ServiceAddWindowViewModel();
            DataContext = vm;
            Loaded += (s, e) => vm.OperateCommand.Execute();
        }

        /// <summary>
        /// 金额离开焦点：先写回金额，再计算交易后余额
        /// </summary>
        private void AmountBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Forcing the binding to write now means LostFocusCommand reads the amount just typed,
            // rather than relying on when the binding itself updates.
            AmountBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            (DataContext as ServiceAddWindowViewModel).LostFocusCommand.Execute();
        }
    }
}
