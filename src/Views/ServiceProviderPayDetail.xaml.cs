/*
 * Binds a new ledger view model as the window's DataContext and runs its QueryCommand when the
 * window loads.
 */
using LineSetting.ViewModels;
using System.Windows;

namespace LineSetting.Views
{
    /// <summary>
    /// 服务商账本
    /// </summary>
    public partial class ServiceProviderPayDetail : Window
    {
        public ServiceProviderPayDetail()
        {
            InitializeComponent();
            ServiceProviderPayDetailViewModel vm = new ServiceProviderPayDetailViewModel();
            DataContext = vm;
            Loaded += (s, e) => vm.QueryCommand.Execute();
        }
    }
}
