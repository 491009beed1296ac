/*
 * Service type management panel backed by one view model, which is kept in a field and bound as
 * the DataContext. The first Loaded runs the query once, guarded by a flag because Loaded can fire
 * again. Enter in the search box passes its text to SearchAction, and a grid selection change runs
 * SelectionChangeCommand. Typing in the three filter combo boxes runs the matching filter command.
 */
using System.Windows.Controls;
using System.Windows.Input;
using LineSetting.ViewModels;

namespace LineSetting.Views
{
    /// <summary>
    /// 服务类型管理
    /// </summary>
    public partial class ServiceTypeManagement : UserControl
    {
        private readonly ServiceTypeManagementViewModel vm = new ServiceTypeManagementViewModel();
        private bool loaded;

        public ServiceTypeManagement()
        {
            InitializeComponent();
            DataContext = vm;
            //首次加载时查询（切换标签页会再次触发 Loaded）
            Loaded += (s, e) =>
            {
                if (!loaded)
                {
                    loaded = true;
                    vm.QueryCommand.Execute();
                }
            };
        }

        //回车搜索
        private void SearchBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                vm.SearchAction(SearchBox.Text);
            }
        }

        //选中行改变
        private void Grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.SelectionChangeCommand.Execute();
        }

        //输入服务商名称时过滤（只响应用户输入）
        private void ServiceProvider_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only text changes made while the box has keyboard focus count, so text set by
            // bindings or by code does not start a filter.
            if ((sender as ComboBox).IsKeyboardFocusWithin)
            {
                vm.SelectServiceProviderCommand.Execute();
            }
        }

        //输入可接入服务商名称时过滤
        private void Api_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((sender as ComboBox).IsKeyboardFocusWithin)
            {
                vm.ConnectedServiceProviderCommand.Execute();
            }
        }

        //输入价格表名称时过滤
        private void Price_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((sender as ComboBox).IsKeyboardFocusWithin)
            {
                vm.SelectPriceCommand.Execute();
            }
        }
    }
}
