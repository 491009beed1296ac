/*
 * Creates a service-type selection view model, sets it as the DataContext and runs its
 * QueryCommand once the window has loaded.
 */
using System.Windows;
using LineSetting.ViewModels;

namespace LineSetting.Views
{
    /// <summary>
    /// 选择服务类型
    /// </summary>
    public partial class SelectTypeWindow : Window
    {
        public SelectTypeWindow()
        {
            InitializeComponent();
            var vm = new SelectTypeViewModel();
            DataContext = vm;
            //加载时查询
            Loaded += (s, e) => vm.QueryCommand.Execute();
        }
    }
}
