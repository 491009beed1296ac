/*
 * Export dialog whose DataContext is a new ExportViewModel; the code-behind does nothing else.
 */
using LineSetting.ViewModels;
using System.Windows;

namespace LineSetting.Views.WIN
{
    /// <summary>
    /// 导出：选择 Excel 或 CSV
    /// </summary>
    public partial class ExportWindow : Window
    {
        public ExportWindow()
        {
            InitializeComponent();
            DataContext = new ExportViewModel();
        }
    }
}
