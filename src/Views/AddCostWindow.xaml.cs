/*
 * Creates its own AddCostViewModel as the DataContext, runs its load command once the window has
 * loaded, and re-queries price tables with the filter box text on every text change.
 */
using LineSetting.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace LineSetting.Views
{
    /// <summary>
    /// 服务类型的成本：新增或修改
    /// </summary>
    public partial class AddCostWindow : Window
    {
        public AddCostWindow()
        {
            InitializeComponent();
            AddCostViewModel vm = new AddCostViewModel();
            DataContext = vm;
            // Loading waits for the Loaded event, so any view model properties the caller sets
            // between construction and ShowDialog are already in place.
            Loaded += (s, e) => vm.LoadCommand.Execute();
        }

        /// <summary>
        /// 按名称过滤价格表
        /// </summary>
        private void Filter_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as AddCostViewModel).QueryPriceCommand.Execute((sender as TextBox).Text);
        }
    }
}
