/*
 * Creates its view model as the DataContext. Once the window has loaded, it queries existing data
 * only when Id has a value, so a caller sets Id before showing the window to edit and leaves it
 * null to add.
 */
using LineSetting.ViewModels;
using System.Windows;

namespace LineSetting.Views.CS
{
    /// <summary>
    /// 轨迹状态映射的新增和编辑
    /// </summary>
    public partial class TrackMappingInputWindow : Window
    {
        public TrackMappingInputWindow()
        {
            InitializeComponent();
            TrackMappingInputViewModel vm = new TrackMappingInputViewModel();
            DataContext = vm;
            Loaded += (s, e) =>
            {
                if (vm.Id.HasValue)
                {
                    vm.QueryCommand.Execute();
                }
            };
        }
    }
}
