/*
 * Binds a new TrackNetworkSelectWindowViewModel and fills its network list once the window has
 * loaded. The caller then reads Result from the view model.
 */
using LineSetting.ViewModels;
using System.Windows;

namespace LineSetting.Views.CS
{
    /// <summary>
    /// 选择已接入的跟踪网络
    /// </summary>
    public partial class TrackNetworkSelectWindow : Window
    {
        public TrackNetworkSelectWindow()
        {
            InitializeComponent();
            TrackNetworkSelectWindowViewModel vm = new TrackNetworkSelectWindowViewModel();
            DataContext = vm;
            Loaded += (s, e) => vm.QueryCommand.Execute();
        }
    }
}
