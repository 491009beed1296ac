/*
 * Binds a new import view model as the window's DataContext and runs its InitCommand once the
 * window has loaded.
 */
using LineSetting.ViewModels;
using System.Windows;

namespace LineSetting.Views
{
    /// <summary>
    /// 从 Excel 导入服务商
    /// </summary>
    public partial class ServiceProviderImportWindow : Window
    {
        public ServiceProviderImportWindow()
        {
            InitializeComponent();
            ServiceProviderImportViewModel vm = new ServiceProviderImportViewModel();
            DataContext = vm;
            Loaded += (s, e) => vm.InitCommand.Execute();
        }
    }
}
