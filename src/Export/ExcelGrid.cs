/*
 * Writes a DataTable to an Excel file through NPOI. ExcelGrid holds the ordered column definitions
 * and the source table, and ToExcel writes a header row followed by one sheet row per data row.
 * Each ExcelGridTextColumn turns a row into cell text by reading its named column and passing the
 * value through an optional ExcelGridConverter, which wraps a delegate. Set Columns and ItemSource
 * before calling ToExcel.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Export
{
    /// <summary>
    /// 按列定义把表格数据写成 Excel（.xlsx 或 .xls）
    /// </summary>
    public class ExcelGrid
    {
        /// <summary>
        /// The order of this list is the column order in the sheet, and the header row uses each
        /// column's Header.
        /// </summary>
        public List<ExcelGridTextColumn> Columns { get; } = new List<ExcelGridTextColumn>();

        public DataTable ItemSource { get; set; }

        public void ToExcel(string file)
        {
            // Only a ".xls" extension, in any letter case, picks the older binary format. Any
            // other extension, or none at all, produces the .xlsx format.
            IWorkbook workbook = Path.GetExtension(file).ToLower() == ".xls" ? new HSSFWorkbook() : (IWorkbook)new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet1");
            IRow header = sheet.CreateRow(0);
            for (int i = 0; i < Columns.Count; i++)
            {
                header.CreateCell(i).SetCellValue(Columns[i].Header);
            }
            // With no ItemSource, the file holds only the header row.
            if (ItemSource != null)
            {
                for (int r = 0; r < ItemSource.Rows.Count; r++)
                {
                    // Sheet row 0 is the header, so data row r goes to sheet row r + 1. For
                    // example, the first data row lands on sheet row 1.
                    IRow row = sheet.CreateRow(r + 1);
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        string text = Columns[i].Text(ItemSource.Rows[r]);
                        // A null text creates no cell, so a missing column or a null value shows
                        // as an empty cell.
                        if (text != null)
                        {
                            row.CreateCell(i).SetCellValue(text);
                        }
                    }
                }
            }
            // FileMode.Create replaces any existing file of the same name.
            using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fs);
            }
        }
    }

    /// <summary>
    /// 一列：表头、数据列名和可选的值转换
    /// </summary>
    public class ExcelGridTextColumn
    {
        public ExcelGridTextColumn(string header, string path) : this(header, path, null)
        {
        }

        public ExcelGridTextColumn(string header, string path, ExcelGridConverter converter)
        {
            Header = header;
            Path = path;
            Converter = converter;
        }

        public string Header { get; set; }
        public string Path { get; set; }
        public ExcelGridConverter Converter { get; set; }

        /// <summary>
        /// 该行在本列的文本；表中没有这一列时为空
        /// </summary>
        public string Text(DataRow row)
        {
            // A Path that the table doesn't contain gives null instead of throwing, so one column
            // list can serve tables with different columns.
            if (!row.Table.Columns.Contains(Path))
            {
                return null;
            }
            object value = row[Path];
            // The converter gets the raw cell, DBNull.Value included. Its result is then checked
            // for both null and DBNull.
            if (Converter != null)
            {
                value = Converter.Convert(value);
            }
            return value == null || value == DBNull.Value ? null : Convert.ToString(value);
        }
    }

    /// <summary>
    /// 导出时的值转换
    /// </summary>
    public class ExcelGridConverter
    {
        private readonly Func<object, object> _convert;

        public ExcelGridConverter(Func<object, object> convert)
        {
            _convert = convert;
        }

        public object Convert(object value)
        {
            return _convert(value);
        }
    }
}
