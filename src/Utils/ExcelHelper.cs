/*
 * Moves tabular data between Excel workbooks and DataTables using NPOI. The file extension picks
 * the XSSF classes for .xlsx and HSSF for .xls, and any other extension does nothing. Imports turn
 * a header row into column names and the rows below into data, dropping wholly empty rows. A
 * mapping dictionary then renames header texts to internal column names. The Area reader merges
 * every sheet and tags each row with the digits of its sheet name. Exports can rename columns
 * through the same kind of mapping, write every value as text and widen columns to fit their
 * longest content.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;

namespace LineSetting.Utils
{
    /// <summary>
    /// Excel导入导出
    /// </summary>
    class ExcelHelper
    {
        /// <summary>
        /// Reads the file with the reader chosen by type, then projects it through mapping. Each
        /// key is a header text in the sheet, and each value becomes a result column in the
        /// dictionary's enumeration order. The values must be distinct, because a DataTable rejects
        /// duplicate column names. For example, mapping Name→name and IsSelected→IsSelected over a
        /// sheet with only a Name header gives rows with name copied and IsSelected set to "False".
        /// </summary>
        public static DataTable ExcelToTable(string file, Dictionary<string, string> mapping, string type)
        {
            DataTable dt = new DataTable();
            // Only the exact string "Area" selects the multi-sheet reader. Any other value,
            // including an empty string, reads only the first sheet.
            if (type == "Area")
            {
                dt = ExcelToTableArea(file);
            }
            else
            {
                dt = ExcelToTable(file);
            }
            DataTable dt1 = new DataTable();
            foreach (KeyValuePair<string, string> item in mapping)
            {
                dt1.Columns.Add(new DataColumn(item.Value));
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt1.NewRow();
                foreach (KeyValuePair<string, string> item in mapping)
                {
                    if (dt.Columns.Contains(item.Key))
                    {
                        dr[item.Value] = dt.Rows[i][item.Key];
                    }
                    else if (item.Key.ToString() == "IsSelected")
                    {
                        dr[item.Value] = "False";
                    }
                    else
                    {
                        dr[item.Value] = null;
                    }
                }
                dt1.Rows.Add(dr);
            }
            return dt1;
        }

        /// <summary>
        /// 从excel导入到Table
        /// </summary>
        /// <param name="file">excel相对路径</param>
        public static DataTable ExcelToTable(string file)
        {
            // Any failure, such as an unreadable file or two identical header texts, is shown in a
            // message box. The table built so far is then returned, so callers get an empty or
            // partial table instead of an exception.
            DataTable dt = new DataTable();
            try
            {

                IWorkbook workbook;
                string fileExt = Path.GetExtension(file).ToLower();
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    //XSSFWorkbook 适用XLSX格式，HSSFWorkbook 适用XLS格式
                    if (fileExt == ".xlsx")
                    {
                        workbook = new XSSFWorkbook(fs);
                    }
                    else if (fileExt == ".xls")
                    {
                        workbook = new HSSFWorkbook(fs);
                    }
                    else
                    {
                        workbook = null;
                    }
                    if (workbook == null)
                    {
                        return dt;
                    }
                    ISheet sheet = workbook.GetSheetAt(0); //获取第一个工作薄
                    // FirstRowNum skips leading rows that don't exist, so the header is the first
                    // row NPOI holds, not necessarily row 0.
                    IRow headerRow = sheet.GetRow(sheet.FirstRowNum); //首行

                    // Records which cell positions became columns, and data cells are read at the
                    // same positions. LastCellNum is one past the last cell index, so a header in
                    // cells A to C gives positions 0, 1 and 2.
                    List<int> colIndex = new List<int>();
                    //创建列头
                    for (int i = 0; i < headerRow.LastCellNum; i++)
                    {
                        object obj = GetValue(headerRow.GetCell(i));
                        // A blank header cell gets a positional name, so an empty third cell
                        // becomes column2 and column indexes stay aligned with cell indexes.
                        if (obj == null || obj.ToString() == string.Empty)
                        {
                            dt.Columns.Add(new DataColumn("column" + i.ToString()));
                        }
                        else
                        {
                            dt.Columns.Add(new DataColumn(obj.ToString()));
                        }
                        colIndex.Add(i);
                    }
                    for (int i = (sheet.FirstRowNum + 1); i <= sheet.LastRowNum; i++)
                    {

                        DataRow dataRow = dt.NewRow();
                        var flag = false;
                        foreach (int j in colIndex)
                        {
                            // A missing row yields null through ?. instead of throwing, so gaps in
                            // the sheet read as empty cells.
                            dataRow[j] = GetValue(sheet.GetRow(i)?.GetCell(j));
                            if (dataRow[j] != null && dataRow[j].ToString() != string.Empty)
                            {
                                flag = true;
                            }
                        }
                        // A row is kept only if at least one of its cells reads as non-empty text,
                        // so wholly blank rows are dropped.
                        if (flag)
                        {
                            dt.Rows.Add(dataRow);
                        }
                    }

                }
                return dt;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return dt;
            }        
        }

        /// <summary>
        /// 从excel导入到Table
        /// </summary>
        public static DataTable ExcelToTableArea(string file)
        {
            // Combines every sheet into one table. The columns come from the first sheet's header,
            // plus an extra 分区 column that holds the digits of each row's sheet name. Every sheet
            // should share the first sheet's header layout, because columns are created once but
            // each sheet's own header width decides where the area value goes.
            DataTable dt = new DataTable();
            try
            {
                IWorkbook workbook;
                string fileExt = Path.GetExtension(file).ToLower();
                // Declared outside the sheet loop so the column positions set up for the first
                // sheet are reused for all later sheets.
                List<int> colIndex = new List<int>();
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    //XSSFWorkbook 适用XLSX格式，HSSFWorkbook 适用XLS格式
                    if (fileExt == ".xlsx")
                    {
                        workbook = new XSSFWorkbook(fs);
                    }
                    else if (fileExt == ".xls")
                    {
                        workbook = new HSSFWorkbook(fs);
                    }
                    else
                    {
                        workbook = null;
                    }
                    if (workbook == null)
                    {
                        return dt;
                    }

                    foreach (ISheet sheet in workbook)
                    {
                        // Strips every non-digit from the sheet name. For example, a sheet named
                        // Zone 12 gives 12, and a name without digits gives an empty string.
                        string areaName = Regex.Replace(sheet.SheetName, "[^0-9]+", "");
                        IRow headerRow = sheet.GetRow(sheet.FirstRowNum);

                        //创建列头
                        if (dt.Columns.Count == 0)
                        {
                            // The loop runs one step past the last header cell, so that extra slot
                            // becomes the 分区 column. A three-cell header therefore gives columns 0
                            // to 2 plus 分区 at index 3.
                            for (int i = 0; i < headerRow.LastCellNum + 1; i++)
                            {
                                object obj = GetValue(headerRow.GetCell(i));
                                if (i == headerRow.LastCellNum)
                                {
                                    string name = "分区";
                                    dt.Columns.Add(new DataColumn(name));
                                }
                                else if (obj == null || obj.ToString() == string.Empty)
                                {
                                    dt.Columns.Add(new DataColumn("column" + i.ToString()));
                                }
                                else
                                {
                                    dt.Columns.Add(new DataColumn(obj.ToString()));
                                }
                                colIndex.Add(i);
                            }
                        }

                        // A sheet whose last row is 0 holds at most a header, so it adds no data
                        // rows.
                        if (sheet.LastRowNum > 0)
                        {
                            for (int i = (sheet.FirstRowNum + 1); i <= sheet.LastRowNum; i++)
                            {
                                DataRow dataRow = dt.NewRow();
                                var flag = false;
                                foreach (int j in colIndex)
                                {
                                    if (j == headerRow.LastCellNum)
                                    {
                                        dataRow[j] = areaName;
                                    }
                                    else
                                    {
                                        dataRow[j] = GetValue(sheet.GetRow(i)?.GetCell(j));
                                    }
                                    // The area value counts toward the non-empty check, so a blank
                                    // row is still kept whenever the sheet name contains a digit.
                                    if (dataRow[j] != null && dataRow[j].ToString() != string.Empty)
                                    {
                                        flag = true;
                                    }
                                }
                                if (flag)
                                {
                                    dt.Rows.Add(dataRow);
                                }
                            }
                        }
                    }
                }
                return dt;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return dt;
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="dt">数据源</param>
        /// <param name="file">excel路径</param>
        public static void TableToExcel(DataTable dt, Dictionary<string, string> mapping, string file)
        {
            // Renames columns before export. Each mapping key must be a column of dt, and each
            // value becomes an output header in the dictionary's order. Columns not named in
            // mapping are left out. A missing key throws, and nothing here catches it.
            DataTable dt1 = new DataTable();
            foreach (KeyValuePair<string, string> item in mapping)
            {
                dt1.Columns.Add(new DataColumn(item.Value));
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt1.NewRow();
                foreach (KeyValuePair<string, string> item in mapping)
                {
                    dr[item.Value] = dt.Rows[i][item.Key];
                }
                dt1.Rows.Add(dr);
            }

            ExcelHelper.TableToExcel(dt1, file);
        }

        /// <summary>
        /// Builds a new workbook in the format that matches the extension, with a header row of
        /// column names and one sheet row per table row, then writes it to file. An unknown
        /// extension returns without creating anything.
        /// </summary>
        public static void TableToExcel(DataTable dt, string file)
        {
            IWorkbook workbook;
            string fileExt = Path.GetExtension(file).ToLower();
            //XSSFWorkbook 适用XLSX格式，HSSFWorkbook 适用XLS格式
            if (fileExt == ".xlsx")
            {
                workbook = new XSSFWorkbook();
            }
            else if (fileExt == ".xls")
            {
                workbook = new HSSFWorkbook();
            }
            else
            {
                workbook = null;
            }
            if (workbook == null)
            {
                return;
            }

            ISheet sheet = string.IsNullOrEmpty(dt.TableName) ? workbook.CreateSheet("Sheet1") : workbook.CreateSheet(dt.TableName); 

            //表头  
            IRow row = sheet.CreateRow(0);
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                ICell cell = row.CreateCell(i);
                cell.SetCellValue(dt.Columns[i].ColumnName);
            }

            //数据  
            ICellStyle style = workbook.CreateCellStyle();
            IFont font = workbook.CreateFont();
            font.FontHeightInPoints = 12;
            style.SetFont(font);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                IRow row1 = sheet.CreateRow(i + 1);
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    ICell cell = row1.CreateCell(j);
                    // Every value is written as its ToString text, so numbers land as text cells
                    // and DBNull becomes an empty string.
                    cell.SetCellValue(dt.Rows[i][j].ToString());
                    //设置单元格高度
                    row1.Cells[j].CellStyle = style;

                    // Column width is recomputed after each cell. AutoSizeColumn gives a starting
                    // width, and GetColumnWidth returns it in 1/256 of a character. The loop below
                    // then raises it to the longest cell's byte length in the default encoding, so
                    // a multi-byte character counts as more than one.
                    sheet.AutoSizeColumn(j);
                    int width = (int)(sheet.GetColumnWidth(j) / 256);
                    for (int k = 1; k <= sheet.LastRowNum; k++)
                    {
                        IRow currentRow;
                        if (sheet.GetRow(k) == null) //注意这是Row，解决空行的问题
                        {
                            currentRow = sheet.CreateRow(k);
                        }
                        else
                        {
                            currentRow = sheet.GetRow(k);
                        }
                        if (currentRow.GetCell(j) != null)
                        {
                            ICell currentCell = currentRow.GetCell(j);
                            int length = Encoding.Default.GetBytes(currentCell+"").Length;
                            if (width < length)
                            {
                                width = length;
                            }
                        }
                    }
                    // Multiplies by 270 rather than 256, which leaves a little slack per
                    // character. For example, a longest value of 10 bytes sets 2700 units, about
                    // ten and a half characters.
                    sheet.SetColumnWidth(j, width * 270);
                }
            }

            //转为字节数组  
            MemoryStream stream = new MemoryStream();
            // The workbook is serialised fully in memory before the file is opened, so an error
            // while serialising leaves any existing file unchanged.
            workbook.Write(stream);
            var buf = stream.ToArray();

            //保存为Excel文件  
            using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                fs.Write(buf, 0, buf.Length);
                fs.Flush();
            }
        }

        /// <summary>
        /// 获取单元格类型
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        private static object GetValue(ICell cell)
        {
            // Maps a cell to a .NET value by its type. It returns null for absent or blank cells,
            // and otherwise a bool, a double (dates included), a string or the error code. Any
            // other type, such as a formula, gives its formula text with = in front, so a SUM cell
            // reads as =SUM(A1:A2).
            if (cell == null)
                return null;

            switch (cell.CellType)
            {
                case CellType.Blank: //BLANK:
                    return null;
                case CellType.Boolean: //BOOLEAN:
                    return cell.BooleanCellValue;
                case CellType.Numeric: //NUMERIC:
                    return cell.NumericCellValue;
                case CellType.String: //STRING:
                    return cell.StringCellValue;
                case CellType.Error: //ERROR:
                    return cell.ErrorCellValue;
                default:
                    return "=" + cell.CellFormula;
            }
        }
    }
}
