/*
 * Lets a DataGrid's column order, visibility and width be edited in a dialog and kept between
 * sessions under a per-grid key. Setting the TriggerElement attached property on a grid does the
 * wiring: it hooks the grid's Loaded event to restore a saved layout and the given button's Click
 * to open ColumnSettingWindow. Both paths end in render, which applies a list of Column records to
 * the live columns. Saved layouts sit in one ColumnSettingModel whose Setting dictionary is keyed
 * by the grid's Id.
 */
using LineSetting.Models;
using LineSetting.Models.Settings;
using LineSetting.Views.WIN;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using static Core.Proxy.SerializeUtils;
using static Core.Proxy.Language;

namespace LineSetting.Ext
{
    public class ColumnManager : DependencyObject
    {
        /// <summary>
        /// Id is the grid's key in ColumnSettingModel.Setting; with a blank Id the dialog still
        /// rearranges columns, but nothing is saved or restored.
        /// </summary>
        public static readonly DependencyProperty IdProperty = DependencyProperty.RegisterAttached(
                 "Id", typeof(string), typeof(ColumnManager), new PropertyMetadata(null));



        public static string GetId(DependencyObject obj)
        {
            return (string)obj.GetValue(IdProperty);
        }

        public static void SetId(DependencyObject obj, string value)
        {
            obj.SetValue(IdProperty, value);
        }


        /// <summary>
        /// Marks a grid whose Loaded and Click handlers are already attached, so later changes of
        /// TriggerElement don't attach them a second time.
        /// </summary>
        public static readonly DependencyProperty HasBindingTriggerProperty =
            DependencyProperty.RegisterAttached("HasBindingTrigger", typeof(bool), typeof(ColumnManager),
          new PropertyMetadata { DefaultValue = false });

        public static bool GetHasBindingTrigger(DependencyObject obj)
        {
            return (bool)obj.GetValue(HasBindingTriggerProperty);
        }

        public static void SetHasBindingTrigger(DependencyObject obj, bool value)
        {
            obj.SetValue(HasBindingTriggerProperty, value);
        }


        /// <summary>
        /// Assigning this on a DataGrid is what starts the wiring in OnChanged; the new value is
        /// used as the Button that opens the column dialog.
        /// </summary>
        public static readonly DependencyProperty TriggerElementProperty =
            DependencyProperty.RegisterAttached("TriggerElement", typeof(object), typeof(ColumnManager),
                new FrameworkPropertyMetadata(null, OnChanged));

        public static bool GetTriggerElement(DependencyObject obj)
        {
            return (bool)obj.GetValue(TriggerElementProperty);
        }

        public static void SetTriggerElement(DependencyObject obj, bool value)
        {
            obj.SetValue(TriggerElementProperty, value);
        }

        private static void OnChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is DataGrid dg)
            {

                // Read as a nullable so an unset value counts as not yet wired.
                bool? v = obj.GetValue(HasBindingTriggerProperty) as bool?;
                if (v == null || v == false)
                {
                    dg.Loaded += Dg_Loaded;
                    (e.NewValue as System.Windows.Controls.Button).Click += (sender, rea) =>
                      {
                          string Id = obj.GetValue(IdProperty) as string;
                          var columns = dg.Columns;
                          List<Column> list = new List<Column>();
                          for (int i = 0; i < columns.Count; i++)
                          {
                              DataGridColumn c = columns[i];
                              // A leading checkbox column is never offered in the dialog; render
                              // skips it the same way and shifts display indices by one.
                              if (i == 0 && c is DataGridCheckBoxColumn)
                              {
                                  continue;
                              }
                              Column column = new Column();
                              column.Header = c.Header as string;
                              column.DisplayIndex = c.DisplayIndex;
                              // Only Visible columns count as selected; Hidden and Collapsed ones
                              // don't.
                              column.IsSelected = c.Visibility == Visibility.Visible;
                              column.ActualWidth = c.ActualWidth;
                              column.Path = c.SortMemberPath;
                              // Columns without a non-blank string header are left out, as are the
                              // two amount columns when the server.url setting equals one fixed
                              // value.
                              if (!string.IsNullOrWhiteSpace(column.Header)
                                  && !(Core.Proxy.Language.Get("server.url") == "http://203.0.113.10:8011"
                                  && (column.Header == Core.Proxy.Language.Get("Lang.TheTotalAmountOfTheBill")
                                     || column.Header == Core.Proxy.Language.Get("Lang.AmountOfPaid"))))
                              {
                                  list.Add(column);
                              }
                          }
                          ColumnSettingWindow win = new ColumnSettingWindow(list);
                          bool? b = win.ShowDialog();
                          // Only a true dialog result applies changes; false or null leaves the
                          // grid as it was.
                          if (b == true)
                          {
                              render(win.SelectedColumns, columns);
                              if (!string.IsNullOrWhiteSpace(Id))
                              {
                                  // Loads the whole model, replaces or adds only this grid's entry
                                  // and writes it back, so other grids' layouts are kept.
                                  ColumnSettingModel setting = Deserialize<ColumnSettingModel>();
                                  if (setting == null)
                                  {
                                      setting = new ColumnSettingModel();
                                  }
                                  setting.Setting[Id] = win.SelectedColumns;

                                  Serialize(setting);
                              }
                          }
                      };
                    // Set once both handlers are attached, so the guard above skips any later
                    // TriggerElement change.
                    obj.SetValue(HasBindingTriggerProperty, true);

                }

            }
        }

        /// <summary>
        /// Runs on each Loaded event and reapplies the saved layout for the grid's Id, if there is
        /// one.
        /// </summary>
        private static void Dg_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataGrid dg = sender as DataGrid;
                string Id = dg.GetValue(IdProperty) as string;
                var columns = dg.Columns;

                ColumnSettingModel setting = Core.Proxy.SerializeUtils.Deserialize<ColumnSettingModel>();
                // No saved model or no Id means no layout to restore, and the grid keeps its
                // markup order.
                if (setting == null || string.IsNullOrWhiteSpace(Id))
                {
                    return;
                }
                if (setting.Setting.ContainsKey(Id))
                {
                    List<Column> list = setting.Setting[Id];
                    if (list == null || list.Count == 0)
                    {
                        return;
                    }
                    render(list, columns);
                }
            }
            catch (Exception ex)
            {
                // Any failure while restoring is shown in a message box rather than thrown.
                MessageBox.Show(ex.Message);

            }
        }

        /// <summary>
        /// Matches each grid column to a saved record by header text; matched ones are placed and
        /// shown, unmatched ones are moved after them and collapsed.
        /// </summary>
        private static void render(List<Column> list, ObservableCollection<DataGridColumn> columns)
        {
            // Unmatched columns are numbered from the saved count on, so they end up after every
            // saved column.
            int maxIndex = list.Count;
            int begin = 0;
            // With a leading checkbox column, begin is 1 so that column keeps display index 0.
            if (columns != null && columns.Count > 0 && columns[0] is DataGridCheckBoxColumn)
            {
                begin = 1;
            }
            // Any exception in here, such as a display index outside the grid's range, is
            // swallowed and the columns stay as far as they got.
            try
            {
                if (list != null && list.Count > 0)
                {
                    // Sorts in place with Column's own comparison, so the caller's list (the
                    // dialog's selection or the loaded setting) is reordered too.
                    list.Sort();

                    for (int i = 0; i < columns.Count; i++)
                    {
                        DataGridColumn c = columns[i];
                        if (i == 0 && c is DataGridCheckBoxColumn)
                        {
                            continue;
                        }
                        string header = c.Header as string;
                        Column col = null;
                        // The first record with an equal header wins, so two columns with the same
                        // header both take that one record.
                        foreach (Column item in list)
                        {
                            if (item.Header == header)
                            {
                                col = item;
                                break;
                            }
                        }
                        if (col != null)
                        {
                            c.DisplayIndex = begin + col.DisplayIndex;
                            c.Visibility = Visibility.Visible;
                            // A saved width of zero means none was recorded, and the column keeps
                            // its current width.
                            if (col.ActualWidth != 0)
                            {

                                c.Width = col.ActualWidth;
                            }
                        }
                        else
                        {
                            // Example: three saved records and a checkbox first gives begin 1, so
                            // the unmatched columns get indices 4, 5 and so on.
                            c.DisplayIndex = begin + maxIndex++;
                            c.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }


}
