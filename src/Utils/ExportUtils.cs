/*
 * Drives the user-facing import and export flows. Each method asks for a path through a file
 * dialog, reads or writes the file, and reports the outcome in a message box with texts from
 * Language.Get. CSV export is written directly here, and Excel exports go through an ExcelGrid
 * built from the given columns. Import hands the chosen file to ExcelHelper. Export file names
 * default to the given base name followed by a 14-digit timestamp. After a successful export or
 * template download, the user can open the file in its associated program.
 */
using Core.Proxy;
using Export;
using LineSetting.Models;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;


namespace LineSetting.Utils
{
    public class ExportUtils
    {

        /// <summary>
        /// 导出CSV
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="fullFileName"></param>
        /// <returns></returns>
        public static bool ToCSV(System.Data.DataTable dt, string fullFileName)
        {
            // An empty or whitespace base name leaves the dialog's file name blank instead of
            // producing a bare timestamp.
            string defaultFileName = "";
            if (!string.IsNullOrWhiteSpace(fullFileName))
            {
                defaultFileName = fullFileName + "-" + DateTime.Now.ToString("yyyyMMddHHmmss");
            }
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = defaultFileName;
            sfd.DefaultExt = "csv";
            sfd.Filter = "CSV文件 | *.csv";
            sfd.AddExtension = true;
            sfd.RestoreDirectory = true;
            // Cancelling the dialog skips the export and still returns true. False is returned
            // only when writing throws.
            if (sfd.ShowDialog() == true)
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(sfd.FileName))
                    {
                        FileStream fs = new FileStream(sfd.FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                        // Encoding.UTF8 writes a byte-order mark first, which marks the file as
                        // UTF-8 for programs that open it.
                        StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8);
                        //写表头部份，并含编码
                        string data = "";

                        //写出列名称
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            // The IsSelected column is left out of both the header and the rows.
                            if (dt.Columns[i].ColumnName.ToString() != "IsSelected")
                            {
                                data += dt.Columns[i].ColumnName.ToString();
                                if (i < dt.Columns.Count - 1)
                                {
                                    data += ",";
                                }
                            }
                        }
                        //写出列名称
                        sw.WriteLine(data);

                        //写出各行数据
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            data = "";
                            for (int j = 0; j < dt.Columns.Count; j++)
                            {
                                if (dt.Columns[j].ColumnName.ToString() != "IsSelected")
                                {
                                    // A value containing a comma, quote or line break is wrapped
                                    // in quotes with any inner quotes doubled, so a"b is written
                                    // as "a""b". Header names are written unquoted.
                                    string value = dt.Rows[i][j].ToString();
                                    //含逗号、引号或换行的值加引号
                                    data += value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
                                    if (j < dt.Columns.Count - 1)
                                    {
                                        data += ",";
                                    }
                                }
                            }
                            sw.WriteLine(data);
                        }
                        // Closing the writer flushes its buffered text before the user is offered
                        // to open the file.
                        sw.Close();
                        fs.Close();

                        if (MessageBox.Show(Language.Get("Lang.ExportCompletedOpenNow"), Language.Get("Lang.Title.Alert"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            System.Diagnostics.Process.Start(new ProcessStartInfo(sfd.FileName) { UseShellExecute = true });
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Language.Get("Lang.ExportFailed") + ":" + ex.Message);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 导出到Excel
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="columns"></param>
        /// <param name="defaultFileName"></param>
        public static void ToExcel(DataTable dt, List<ExcelGridTextColumn> columns, string defaultFileName)
        {
            // Exports the rows whose IsSelected is true. When none are selected, it exports the
            // whole table after the user confirms. An empty or null table only shows a hint.
            if (dt == null || dt.Rows.Count == 0)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                return;
            }
            try
            {
                // The filter needs an IsSelected column that can be compared with True. Without
                // it, Select throws and the error is handled in the catch below.
                var rows = dt.Select("IsSelected = True");
                ExcelGrid excelGrid = new ExcelGrid();
                excelGrid.Columns.AddRange(columns);
                if (rows.Length == 0)
                {
                    if (MessageBox.Show(Language.Get("Lang.ConfirmExportAll"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                    {
                        excelGrid.ItemSource = dt;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // Clone copies only the schema, so the selected rows go into an empty table of
                    // the same shape, which becomes the grid's source.
                    excelGrid.ItemSource = dt.Clone();
                    rows.CopyToDataTable(excelGrid.ItemSource, LoadOption.OverwriteChanges);
                }
                ExportUtils.ToExcel(excelGrid, defaultFileName);
            }
            catch (Exception ex)
            {
                // Exceptions from the grid export also surface here, because the overload below
                // doesn't catch them.
                MessageBox.Show(Language.Get("Lang.ExportFailed") + ":" + Language.Get("Lang.CloseFile") + ":" + ex.Message);
            }

        }

        /// <summary>
        ///  导出到Excel.
        /// </summary>
        /// <param name="excelGrid"></param>
        /// <param name="defaultFileName"></param>
        public static void ToExcel(ExcelGrid excelGrid, string defaultFileName)
        {   
            // Shared by table export and template download. Any exception from ExcelGrid.ToExcel
            // passes up to the caller.
            string file = "";
            if (!string.IsNullOrWhiteSpace(defaultFileName))
            {
                file = defaultFileName + "-" + DateTime.Now.ToString("yyyyMMddHHmmss");
            }
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = file;
            sfd.DefaultExt = "xlsx";
            sfd.Filter = "excel|*.xlsx";
            sfd.AddExtension = true;
            sfd.RestoreDirectory = true;
            // Both cancelling and a blank name end the method without writing.
            if (sfd.ShowDialog() == true && !string.IsNullOrWhiteSpace(sfd.FileName))
            {
                excelGrid.ToExcel(sfd.FileName);
                if (MessageBox.Show(Language.Get("Lang.ExportCompletedOpenNow"), Language.Get("Lang.Title.Alert"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    System.Diagnostics.Process.Start(new ProcessStartInfo(sfd.FileName) { UseShellExecute = true });
                }
            }
        }

        /// <summary>
        /// 导入Excel文件.
        /// </summary>
        /// <param name="mapping"></param>
        /// <returns></returns>
        public static DataTable ImportExcel(Dictionary<string, string> mapping)
        {
            // Starts empty so a cancelled dialog returns an empty table rather than null. The
            // empty type argument selects the first-sheet reader.
            DataTable dt = new DataTable();
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Excel文件|*.xls;*.xlsx";
            var result = openFileDialog.ShowDialog();
            if (result == true)
            {
                dt = ExcelHelper.ExcelToTable(openFileDialog.FileName, mapping, "");
                return dt;
            }
            return dt;
        }

        /// <summary>
        /// 下载模板.
        /// </summary>
        /// <param name="columns"></param>
        /// <param name="defaultFileName"></param>
        public static void DownloadTemplate(List<ExcelGridTextColumn> columns, string defaultFileName)
        {
            try
            {
                // No ItemSource is assigned here; only the column definitions are passed on.
                ExcelGrid excelGrid = new ExcelGrid();
                excelGrid.Columns.AddRange(columns);
                ExportUtils.ToExcel(excelGrid, defaultFileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Language.Get("Lang.ExcelError") + ex.Message);
            }
        }

        /// <summary>
        /// Copies a template file from the path excelTemplateUrl to the location the user picks,
        /// starting from the suggested excelTemplateName.
        /// </summary>
        public static void DownloadTemplate(string excelTemplateName, string excelTemplateUrl)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog save = new System.Windows.Forms.SaveFileDialog();
                save.Filter = "Excel文件|*.xls;*.xlsx";
                save.RestoreDirectory = true;
                save.FileName = excelTemplateName;
                //设置文件类型     
                if (save.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // An existing target is deleted first, because File.Copy without the overwrite
                    // flag throws when the destination exists.
                    if (File.Exists(save.FileName))
                    {
                        File.Delete(save.FileName);
                    }
                    File.Copy(excelTemplateUrl, save.FileName); //保存文件   
                    if (MessageBox.Show(Language.Get("Lang.DownloadCompletedOpenNow"), Language.Get("Lang.Title.Alert"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        Process.Start(new ProcessStartInfo(save.FileName) { UseShellExecute = true });
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Language.Get("Lang.ExcelError") + ex.Message);
            }
        }


    }
}
