/*
 * Code-behind for a price-list area settings window. It creates one view model, binds it as the
 * DataContext and queries once the window has loaded. It forwards Enter in the search box, grid
 * selection, typed destination text and status changes to view-model members.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LineSetting.ViewModels;

namespace LineSetting.Views
{
    /// <summary>
    /// 价格表分区设置
    /// </summary>
    public partial class PriceListAreaSettingWindow : Window
    {
        /// <summary>
        /// Kept in a field so that the event handlers reach the same instance the window is bound
        /// to.
        /// </summary>
        private readonly PriceListAreaSettingViewModel vm = new PriceListAreaSettingViewModel();

        public PriceListAreaSettingWindow()
        {
            InitializeComponent();
            DataContext = vm;
            //加载时查询
            Loaded += (s, e) => vm.QueryCommand.Execute();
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
            vm.PriceSelectedCommand.Execute();
        }

        //输入目的地时过滤（只响应用户输入）
        private void Des_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text set by bindings or by code arrives while the box lacks keyboard focus, so it
            // does not start filtering.
            if ((sender as ComboBox).IsKeyboardFocusWithin)
            {
                vm.SelectDesCommand.Execute();
            }
        }

        //状态改变写回选中行（未选行时不处理）
        private void Status_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (vm.Row != null)
            {
                vm.SelectStatusCommand.Execute();
            }
        }
    }
}
