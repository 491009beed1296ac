/*
 * Runs the base startup, which raises the Startup event, and then loads the cached data.
 */
using System.Windows;
using LineSetting.Data;

namespace LineSetting
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            //加载缓存数据
            DataCache.Load();
        }
    }
}
