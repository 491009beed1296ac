/*
 * Binds a new TrackSelectedViewModel and loads the tracking-status list once the window has
 * loaded, so the user can pick one.
 */
using LineSetting.ViewModels;
using System.Windows;

namespace LineSetting.Views.CS
{
    /// <summary>
    /// 选择跟踪状态
    /// </summary>
    public partial class TrackSelectedWindow : Window
    {
        public TrackSelectedWindow()
        {
            InitializeComponent();
            TrackSelectedViewModel vm = new TrackSelectedViewModel();
            DataContext = vm;
            Loaded += (s, e) => vm.QueryCommand.Execute();
        }
    }
}
