/*
 * Dialog that lists the given columns in DisplayIndex order and lets the user move the selected
 * column up or down. On OK it keeps only the checked columns, renumbers them and closes with
 * DialogResult true.
 */
using LineSetting.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace LineSetting.Views.WIN
{
    /// <summary>
    /// 列设置：勾选显示的列并调整顺序
    /// </summary>
    public partial class ColumnSettingWindow : Window
    {
        /// <summary>
        /// 按显示顺序排列的列
        /// </summary>
        private readonly ObservableCollection<Column> _columns;

        /// <summary>
        /// 确定后勾选的列，DisplayIndex 按显示顺序从 0 编号
        /// </summary>
        public List<Column> SelectedColumns { get; set; }

        public ColumnSettingWindow(List<Column> columns)
        {
            InitializeComponent();
            // Sorting once here makes list position the display order, so later moves only reorder
            // this collection and the list refreshes itself.
            _columns = new ObservableCollection<Column>(columns.OrderBy(c => c.DisplayIndex));
            ColumnList.ItemsSource = _columns;
        }

        private void Up_Click(object sender, RoutedEventArgs e)
        {
            Move(-1);
        }

        private void Down_Click(object sender, RoutedEventArgs e)
        {
            Move(1);
        }

        /// <summary>
        /// 上移或下移选中的列
        /// </summary>
        private void Move(int step)
        {
            int index = ColumnList.SelectedIndex;
            // Example: with 5 columns, moving index 4 down targets 5, which is out of range, so
            // nothing happens; with no selection the index is -1 and is also ignored.
            if (index < 0 || index + step < 0 || index + step >= _columns.Count)
            {
                return;
            }
            _columns.Move(index, index + step);
            ColumnList.SelectedIndex = index + step;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            SelectedColumns = _columns.Where(c => c.IsSelected).ToList();
            for (int i = 0; i < SelectedColumns.Count; i++)
            {
                // These are the caller's own Column objects, so the new indexes also appear in the
                // list passed to the constructor.
                SelectedColumns[i].DisplayIndex = i;
            }
            DialogResult = true;
        }
    }
}
