/*
 * A checkbox column subclass whose constructor loads its XAML, so the settings declared in that
 * markup apply.
 */
using System.Windows;
using System.Windows.Controls;

namespace LineSetting.Ext
{
    /// <summary>
    /// DataGridCheckBoxColumn.xaml 的交互逻辑
    /// </summary>
    public partial class DataGridCheckBoxColumn : System.Windows.Controls.DataGridCheckBoxColumn
    {
        public DataGridCheckBoxColumn()
        {
            InitializeComponent();
        }
    }
}
