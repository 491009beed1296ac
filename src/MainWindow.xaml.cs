/*
 * Code-behind for the main window. Two combo boxes list price tables and service providers, and
 * buttons open dialogs for the chosen item. The price-table buttons go through PickedPriceId,
 * which warns when nothing is picked. Each dialog gets its view model's Id before ShowDialog.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using LineSetting.Data;
using LineSetting.ViewModels;
using LineSetting.Views;

namespace LineSetting
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        //下拉时重新读取，新建或改名的价格表、新增的服务商即可选
        private void Box_DropDownOpened(object sender, EventArgs e)
        {
            var box = (ComboBox)sender;
            var id = box.SelectedValue;
            // The selected value is saved before the list is replaced and restored afterwards, so
            // the user's choice survives the refresh when that Id is still in the new list.
            box.ItemsSource = box == PriceBox ? (IEnumerable)new DynamicDataProvider().Price : new DynamicDataProvider().ServiceProvider;
            box.SelectedValue = id;
        }

        //选中的价格表Id，未选时提示
        private int? PickedPriceId()
        {
            // The cast with "as int?" gives null both when nothing is selected and when the value
            // isn't an int.
            int? id = PriceBox.SelectedValue as int?;
            if (id == null)
            {
                MessageBox.Show(Core.Proxy.Language.Get("Lang.PleaseCheckTheData"));
            }
            return id;
        }

        //编辑价格表
        private void EditPrice_Click(object sender, RoutedEventArgs e)
        {
            int? id = PickedPriceId();
            if (id == null)
            {
                return;
            }
            // The Id is set before ShowDialog so the dialog already has it when it opens.
            var w = new PriceListEditWindow();
            (w.DataContext as PriceListEditViewModel).Id = id;
            w.ShowDialog();
        }

        //新建价格表
        private void AddPrice_Click(object sender, RoutedEventArgs e)
        {
            var w = new PriceListEditWindow();
            (w.DataContext as PriceListEditViewModel).Id = null;
            w.ShowDialog();
        }

        //价格表分区
        private void PriceArea_Click(object sender, RoutedEventArgs e)
        {
            int? id = PickedPriceId();
            if (id == null)
            {
                return;
            }
            var w = new PriceListAreaSettingWindow();
            (w.DataContext as PriceListAreaSettingViewModel).Id = id.Value;
            w.ShowDialog();
        }

        //选择服务商的服务类型
        private void SelectType_Click(object sender, RoutedEventArgs e)
        {
            // This button checks the service provider box itself, because PickedPriceId reads only
            // the price box.
            int? id = ServiceProviderBox.SelectedValue as int?;
            if (id == null)
            {
                MessageBox.Show(Core.Proxy.Language.Get("Lang.PleaseCheckTheData"));
                return;
            }
            var w = new SelectTypeWindow();
            var vm = w.DataContext as SelectTypeViewModel;
            vm.ServiceProvideId = id;
            // The label changes only when the dialog returns true. Cancelling or closing the
            // dialog leaves the old text.
            if (w.ShowDialog() == true)
            {
                ServiceTypeText.Text = vm.ServiceType + " (" + vm.Result + ")";
            }
        }
    }
}
