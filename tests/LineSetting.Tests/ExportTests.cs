/*
 * Exports DataTables to xlsx files through ExcelGrid and ExcelHelper, then reads the first sheet
 * back with NPOI to check headers, cell text and styles. It also drives the service-provider
 * import view model through its init, add-line and delete-line commands. Each export test writes
 * to its own file from TempFile and reads it back with Read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Core.Proxy;
using Export;
using LineSetting.Utils;
using LineSetting.ViewModels;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace LineSetting.Tests
{
    /// <summary>
    /// 导出 Excel、导入模板和导入表格
    /// </summary>
    public class ExportTests
    {
        /// <summary>
        /// The workbook is built inside the using block, so the file stream is released before the
        /// asserts run.
        /// </summary>
        private static ISheet Read(string file)
        {
            using (var fs = File.OpenRead(file))
            {
                return new XSSFWorkbook(fs).GetSheetAt(0);
            }
        }

        /// <summary>
        /// A new Guid per call gives each test its own file, so tests running at the same time
        /// never write to the same path.
        /// </summary>
        private static string TempFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");

        [Fact]
        public void ExcelGrid_WritesHeadersAndConvertedCells()
        {
            var table = new DataTable();
            table.Columns.Add("NAME");
            table.Columns.Add("STATUS", typeof(int));
            table.Rows.Add("轨迹A", 1);
            table.Rows.Add("轨迹B", 0);
            var grid = new ExcelGrid { ItemSource = table };
            // Each column maps a header to a table column. STATUS values pass through the
            // converter, so 1 becomes 启用 and 0 becomes 停用. The third column names a field the
            // table does not have.
            grid.Columns.AddRange(new List<ExcelGridTextColumn>
            {
                new ExcelGridTextColumn("名称", "NAME"),
                new ExcelGridTextColumn("状态", "STATUS", new ExcelGridConverter(v => (int)v == 1 ? "启用" : "停用")),
                new ExcelGridTextColumn("不存在", "NO_SUCH_COLUMN"),
            });
            var file = TempFile();
            grid.ToExcel(file);

            // Row 0 holds the headers and data starts at row 1, so the second table row, 轨迹B, is
            // expected in row 2.
            var sheet = Read(file);
            Assert.Equal("名称", sheet.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal("轨迹B", sheet.GetRow(2).GetCell(0).StringCellValue);
            Assert.Equal("启用", sheet.GetRow(1).GetCell(1).StringCellValue);
            Assert.Equal("停用", sheet.GetRow(2).GetCell(1).StringCellValue);
            // A column whose field is missing from the table is expected to leave no cell at all,
            // rather than an empty one.
            Assert.Null(sheet.GetRow(1).GetCell(2));
        }

        [Fact]
        public void ExcelHelper_TableToExcel_WritesMappedColumns()
        {
            var table = new DataTable();
            table.Columns.Add("NAME");
            table.Columns.Add("AREA_ID");
            table.Rows.Add("美国", "3");
            var file = TempFile();
            // The header order follows the dictionary, not the table. AREA_ID is the table's
            // second column but is expected as the first sheet column.
            ExcelHelper.TableToExcel(table, new Dictionary<string, string> { { "AREA_ID", "分区" }, { "NAME", "目的地" } }, file);

            var sheet = Read(file);
            Assert.Equal("分区", sheet.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal("目的地", sheet.GetRow(0).GetCell(1).StringCellValue);
            Assert.Equal("3", sheet.GetRow(1).GetCell(0).StringCellValue);
            Assert.Equal("美国", sheet.GetRow(1).GetCell(1).StringCellValue);
            // 各单元格共用一个样式：默认样式之外只有一个
            Assert.Equal(2, sheet.Workbook.NumCellStyles);
        }

        [Fact]
        public void ServiceProviderImport_AddsCooperatingLines_AndDeletesCheckedOnes()
        {
            var vm = new ServiceProviderImportViewModel();
            vm.InitCommand.Execute();
            // Each AddLine appends one row, and its CooperationState is expected to default to the
            // localized text for value 1.
            vm.AddLineCommand.Execute();
            vm.AddLineCommand.Execute();
            Assert.Equal(2, vm.DataList.Rows.Count);
            Assert.Equal(Language.Get("Lang.Enum.CooperationState.1"), vm.DataList.Rows[0]["CooperationState"]);

            vm.DataList.Rows[0]["Name"] = "保留";
            // Only the row marked IsSelected should be removed. The renamed first row is the one
            // expected to remain.
            vm.DataList.Rows[1]["IsSelected"] = true;
            vm.DeleteLineCommand.Execute();
            Assert.Single(vm.DataList.Rows);
            Assert.Equal("保留", vm.DataList.Rows[0]["Name"]);
        }
    }
}
