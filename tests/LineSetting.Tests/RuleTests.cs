/*
 * Checks that a Column list sorts by DisplayIndex, and that a ColumnSettingModel keeps column
 * order, selection and width after a round trip through SerializeUtils in a fresh temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Core.Proxy;
using LineSetting.Models;
using LineSetting.Models.Settings;
using Xunit;

namespace LineSetting.Tests
{
    /// <summary>
    /// 各功能所依赖的规则：列设置
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void ColumnSettings_SortByDisplayIndex_AndAreKeptThroughSerializeUtils()
        {
            var columns = new List<Column>
            {
                new Column { Header = "B", DisplayIndex = 2, ActualWidth = 80 },
                new Column { Header = "A", DisplayIndex = 0 },
                new Column { Header = "C", DisplayIndex = 1, IsSelected = true },
            };
            // DisplayIndex values 2, 0, 1 on B, A, C sort to A, C, B.
            columns.Sort();
            Assert.Equal(new[] { "A", "C", "B" }, columns.ConvertAll(c => c.Header));

            // A new folder for each run means no settings file exists yet, so the first
            // Deserialize is expected to return null.
            SerializeUtils.Folder = Path.Combine(Path.GetTempPath(), "linesetting-tests-" + Guid.NewGuid());
            Assert.Null(SerializeUtils.Deserialize<ColumnSettingModel>());
            var setting = new ColumnSettingModel();
            setting.Setting["Grid"] = columns;
            SerializeUtils.Serialize(setting);
            var read = SerializeUtils.Deserialize<ColumnSettingModel>().Setting["Grid"];
            Assert.Equal(new[] { "A", "C", "B" }, read.ConvertAll(c => c.Header));
            // read[1] is C, the selected column, and read[2] is B with width 80, so both
            // properties must survive serialization.
            Assert.True(read[1].IsSelected);
            Assert.Equal(80, read[2].ActualWidth);
        }
    }
}
