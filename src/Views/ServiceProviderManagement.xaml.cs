/*
 * Service provider management panel that binds one view model as its DataContext and runs the
 * query only on the first Loaded. Enter in the search box passes the box text to SearchAction, and
 * every grid selection change runs SelectionChangeCommand.
 */
using System.Windows.Controls;
using System.Windows.Input;
using LineSetting.ViewModels;

namespace LineSetting.Views
{
    /// <summary>
    /// 服务商管理
    /// </summary>
    public partial class ServiceProviderManagement : UserControl
    {
        private readonly ServiceProviderManagementViewModel vm = new ServiceProviderManagementViewModel();
        /// <summary>
        /// Set on the first Loaded and never cleared, so later Loaded events skip the query.
        /// </summary>
        private bool loaded;

        public ServiceProviderManagement()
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
    }
}
