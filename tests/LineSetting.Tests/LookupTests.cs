using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Core.Proxy;
using LineSetting.Data;
using Xunit;

namespace LineSetting.Tests
{
    /// <summary>
    /// 启动时的缓存、下拉数据源、枚举和语言字典
    /// </summary>
    public class LookupTests
    {
        [Fact]
        public void DataCacheLoad_FillsEveryCacheWithoutFailure()
        {
            var failed = new List<string>();
            DataCache.LogHandler = e =>
            {
                if (e.Type == LoadingEvent.LoadingEventType.Failed)
                {
                    lock (failed) failed.Add(e.Id + ": " + e.Message);
                }
            };
            DataCache.Load();
            Func<bool> loaded = () => DataCache.ExpressModel != null && DataCache.Role != null && DataCache.Organization != null
                && DataCache.ServiceProvider != null && DataCache.ExpressModelGroup != null && DataCache.ReplenishmentType != null
                && DataCache.ServiceType != null && DataCache.SortingRule != null && DataCache.Price != null && DataCache.Currency != null
                && DataCache.Schedule != null && DataCache.User != null && DataCache.Client != null
                && DataCache.ConnectedServiceProvider != null && DataCache.ConnectedTrackNetwrok != null;
            for (int i = 0; i < 300 && !loaded(); i++)
            {
                Thread.Sleep(100);
            }
            DataCache.LogHandler = null;
            Assert.Empty(failed);
            Assert.True(loaded());
            Assert.True(DataCache.ServiceProvider.Columns.Contains("IsSelected"));
            Assert.All(new[] { DataCache.ExpressModel, DataCache.Role, DataCache.ServiceType, DataCache.Price, DataCache.Client },
                t => Assert.NotEmpty(t.Rows));
            // 跟踪网络：第一行是“无”，其后是服务端给出的网络
            Assert.Equal(Language.Get("Lang.None"), DataCache.ConnectedTrackNetwrok.Rows[0]["Name"]);
            Assert.True(DataCache.ConnectedTrackNetwrok.Rows.Count > 1);
        }

        [Fact]
        public void DynamicDataProvider_ListsFromSeed_OptionalAddsNoneFirst()
        {
            var provider = new DynamicDataProvider { Optional = true };
            var prices = provider.Price;
            Assert.Equal(Language.Get("Lang.None"), prices[0].Name);
            Assert.Null(prices[0].Id);
            Assert.All(prices.Skip(1), p => Assert.NotNull(p.Id));
            // 价格表与采购价表按类型分开
            var plain = new DynamicDataProvider();
            Assert.Empty(plain.Price.Select(p => p.Id).Intersect(plain.SupplierCost.Select(p => p.Id)));
            Assert.Equal(DataRequest.QueryOne<string>("select t.value from t_config t where t.key='cost.type'").Split(','),
                plain.CostModel.Select(m => m.Name));
            // 计划任务只列出有名称的配置
            Assert.All(plain.Schedule, s => Assert.Equal(Language.Get("Lang.Enum.Config." + s.Key), s.Name));
            Assert.NotEmpty(plain.Schedule);
            Assert.Equal(Language.Get("Lang.None"), plain.TrackingConfig[0].Name);
            Assert.NotEmpty(plain.OrderTracksList);
            Assert.NotEmpty(plain.Destination);
            Assert.NotEmpty(plain.ConnectedServiceProvider);
        }

        [Fact]
        public void EnumProvider_ListsNamedValues_OptionalAddsNoneFirst()
        {
            var states = new EnumProvider().CooperationState;
            Assert.Equal(new int?[] { 1, 0 }, states.Select(s => s.Value));
            Assert.Equal("合作", states[0].Name);
            var optional = new EnumProvider { Optional = true }.VolumetricMethod;
            Assert.Equal(Language.Get("Lang.None"), optional[0].Name);
            Assert.Equal(11, optional.Count);
            Assert.All(optional, v => Assert.False(string.IsNullOrEmpty(v.Name)));
            Assert.NotEmpty(new EnumProvider().QuestionType);
        }

        [Fact]
        public void LanguageDictionary_HasEveryKeyTheCodeAndViewsUse()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "LineSetting.csproj")))
            {
                dir = dir.Parent;
            }
            var missing = Directory.EnumerateFiles(Path.Combine(dir.FullName, "src"), "*.*", SearchOption.AllDirectories)
                .Where(f => f.EndsWith(".cs") || f.EndsWith(".xaml"))
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"(?<=[""\s])Lang\.[\w.÷]+(?=[""}])").Select(m => m.Value))
                .Distinct()
                .Where(k => !k.EndsWith(".") && Language.Get(k) == null)
                .ToList();
            Assert.Empty(missing);
        }
    }
}
