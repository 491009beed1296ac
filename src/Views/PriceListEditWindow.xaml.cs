/*
 * Creates a price-list edit view model, makes it the window's DataContext and runs its
 * QueryCommand when the window loads.
 */
using System.Windows;
using LineSetting.ViewModels;

namespace LineSetting.Views
{
    /// <summary>
    /// 价格表编辑
    /// </summary>
    public partial class PriceListEditWindow : Window
    {
        public PriceListEditWindow()
        {
            InitializeComponent();
            var vm = new PriceListEditViewModel();
            DataContext = vm;
            //加载时查询
            Loaded += (s, e) => vm.QueryCommand.Execute();
        }
    }
}
