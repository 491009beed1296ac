/*
 * Track mapping panel that binds one view model, runs its query on the first Loaded only, and
 * sends typed track-network text to a filter command.
 */
using System.Windows.Controls;
using LineSetting.ViewModels;

namespace LineSetting.Views
{
    /// <summary>
    /// 轨迹映射
    /// </summary>
    public partial class TrackMapping : UserControl
    {
        private readonly TrackMappingViewModel vm = new TrackMappingViewModel();
        private bool loaded;

        public TrackMapping()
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

        //输入跟踪网络时过滤（只响应用户输入）
        private void TrackNetwork_TextChanged(object sender, TextChangedEventArgs e)
        {
            var box = sender as ComboBox;
            if (box.IsKeyboardFocusWithin)
            {
                // Unlike the parameterless command calls in the other views, this one receives the
                // box's current text as its argument.
                vm.SelectTrackNetwrokCommand.Execute(box.Text);
            }
        }
    }
}
