using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Core.Proxy;
using LineSetting.Models;
using LineSetting.Models.Settings;
using Xunit;

namespace LineSetting.Tests
{
    /// <summary>
    /// 各功能所依赖的规则：转换、语言、列设置
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void Converter_EmptyValuesAndBadTextGiveDefault_OthersConvert()
        {
            Assert.Null(Converter.Convert<int?>(null));
            Assert.Null(Converter.Convert<int?>(DBNull.Value));
            Assert.Null(Converter.Convert<decimal?>(""));
            Assert.Equal(0, Converter.Convert<int>("abc"));
            Assert.Null(Converter.Convert<DateTime?>("not a date"));
            Assert.Equal(12, Converter.Convert<int?>(12L));
            Assert.Equal((short)3, Converter.Convert<short>("3"));
            Assert.Equal(1.25m, Converter.Convert<decimal?>("1.25"));
            Assert.Equal(new DateTime(2025, 2, 27), Converter.Convert<DateTime?>("2025-02-27"));
            Assert.Equal("5", Converter.Convert<string>(5));
            var table = new DataTable();
            Assert.Same(table, Converter.Convert<DataTable>(table));
        }

        [Fact]
        public void Language_MissingKeyIsNull_ArgumentKeyIsFormattedIn()
        {
            Assert.Null(Language.Get("Lang.NoSuchKey"));
            Assert.Equal("成本表", Language.Get("Lang.CostTable"));
            var text = Language.Get("Lang.Alert.Required", "Lang.ServiceProvider");
            Assert.Equal(string.Format(Language.Get("Lang.Alert.Required"), Language.Get("Lang.ServiceProvider")), text);
            Assert.Contains(Language.Get("Lang.ServiceProvider"), text);
        }

        [Fact]
        public void ColumnSettings_SortByDisplayIndex_AndAreKeptThroughSerializeUtils()
        {
            var columns = new List<Column>
            {
                new Column { Header = "B", DisplayIndex = 2, ActualWidth = 80 },
                new Column { Header = "A", DisplayIndex = 0 },
                new Column { Header = "C", DisplayIndex = 1, IsSelected = true },
            };
            columns.Sort();
            Assert.Equal(new[] { "A", "C", "B" }, columns.ConvertAll(c => c.Header));

            SerializeUtils.Folder = Path.Combine(Path.GetTempPath(), "linesetting-tests-" + Guid.NewGuid());
            Assert.Null(SerializeUtils.Deserialize<ColumnSettingModel>());
            var setting = new ColumnSettingModel();
            setting.Setting["Grid"] = columns;
            SerializeUtils.Serialize(setting);
            var read = SerializeUtils.Deserialize<ColumnSettingModel>().Setting["Grid"];
            Assert.Equal(new[] { "A", "C", "B" }, read.ConvertAll(c => c.Header));
            Assert.True(read[1].IsSelected);
            Assert.Equal(80, read[2].ActualWidth);
        }
    }
}
