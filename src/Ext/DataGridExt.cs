/*
 * Attached properties that tie a DataGrid's selection to its items. IsSelectedAll selects or
 * clears every row when it is set. SyncRowState subscribes a handler that copies each row's
 * selection into the item's own IsSelected flag or column after each selection change.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static System.Windows.DependencyProperty;

namespace LineSetting.Ext
{
    public class DataGridExt : DependencyObject
    {

        public static readonly DependencyProperty SyncRowStateProperty = RegisterAttached(
                 "SyncRowState", typeof(bool), typeof(DataGridExt), new PropertyMetadata(false, OnSyncRowStateChanged));

        public static bool GetSyncRowState(DependencyObject obj)
        {
            return (bool)obj.GetValue(SyncRowStateProperty);
        }

        public static void SetSyncRowState(DependencyObject obj, bool value)
        {
            obj.SetValue(SyncRowStateProperty, value);
        }

        #region IsSelected Attached Property

        public static readonly DependencyProperty IsSelectedAllProperty = RegisterAttached(
            "IsSelectedAll", typeof(bool?), typeof(DataGridExt),
            new PropertyMetadata(false, OnIsSelectedAllChanged));

        public static bool? GetIsSelectedAll(DependencyObject obj)
        {
            return (bool?)obj.GetValue(IsSelectedAllProperty);
        }

        public static void SetIsSelectedAll(DependencyObject obj, bool? value)
        {
            obj.SetValue(IsSelectedAllProperty, value);
        }

        private static void OnIsSelectedAllChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // A null value, such as the indeterminate state of a three-state checkbox, leaves the
            // selection as it is.
            if (obj is DataGrid grid && e.NewValue != null)
            {
                if (e.NewValue.Equals(true))
                {
                    grid.SelectAll();
                }
                else if (e.NewValue.Equals(false))
                {
                    grid.UnselectAll();
                }
            }
        }


        private static void OnSyncRowStateChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is DataGrid grid)
            {
                // Only a real false-to-true or true-to-false change adds or removes the handler,
                // so setting the same value again never subscribes twice.
                if (e.OldValue.Equals(false) && e.NewValue.Equals(true))
                {
                    grid.SelectionChanged += SelectionChanged;
                }
                else if (e.OldValue.Equals(true) && e.NewValue.Equals(false))
                {
                    grid.SelectionChanged -= SelectionChanged;
                }
            }
        }

        private static void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var grid = sender as DataGrid;
            var selectedItems = grid.SelectedItems;
            // Visits every item, not just the changed ones, so each flag matches the full current
            // selection; each item costs a lookup in SelectedItems.
            foreach (var item in grid.Items)
            {
                var isSelected = selectedItems.Contains(item);
                if (item is System.Data.DataRowView rowView)
                {
                    // The row's table must have an IsSelected column, or writing this field
                    // throws.
                    rowView.Row["IsSelected"] = isSelected;
                }
                else if (item is Models.Selectable s)
                {
                    s.IsSelected = isSelected;
                }
            }
        }


        #endregion
    }
}
