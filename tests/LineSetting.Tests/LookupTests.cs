/*
 * Checks the lookup data loaded at startup. DataCache.Load fills every cache and reports progress
 * through LogHandler, and concurrent reloads of track networks must not duplicate rows.
 * DynamicDataProvider and EnumProvider build list sources with or without a leading "none" entry
 * when Optional is set. A final scan of the src .cs and .xaml files finds every Lang key the code
 * and views use, and fails if the language dictionary lacks any of them. These tests read and
 * write the static DataCache, so they share state.
 */
using System;
using System.Collections.Generic;
using System.Data;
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
            int finished = 0;
            // The handler can run on several threads at once, so the failure list is locked and
            // the finish count is incremented atomically.
            DataCache.LogHandler = e =>
            {
                if (e.Type == LoadingEvent.LoadingEventType.Failed)
                {
                    lock (failed) failed.Add(e.Id + ": " + e.Message);
                }
                if (e.Type == LoadingEvent.LoadingEventType.Finish)
                {
                    Interlocked.Increment(ref finished);
                }
            };
            DataCache.Load();
            // Load 把 15 项加载放进线程池，每项结束时报告一次 Finish
            for (int i = 0; i < 300 && Volatile.Read(ref finished) < 15; i++)
            {
                Thread.Sleep(100);
            }
            // The handler is cleared so that later loads do not report into this test's locals.
            DataCache.LogHandler = null;
            // If the wait timed out, finished is below 15, and this assertion fails before the
            // contents are checked.
            Assert.Equal(15, finished);
            Assert.Empty(failed);
            Assert.All(new[] { DataCache.ExpressModel, DataCache.Role, DataCache.Organization, DataCache.ServiceProvider, DataCache.ExpressModelGroup,
                DataCache.ReplenishmentType, DataCache.ServiceType, DataCache.SortingRule, DataCache.Price, DataCache.Currency, DataCache.Schedule,
                DataCache.User, DataCache.Client, DataCache.ConnectedTrackNetwrok }, t => Assert.NotEmpty(t.Rows));
            Assert.NotEmpty(DataCache.ConnectedServiceProvider);
            Assert.True(DataCache.ServiceProvider.Columns.Contains("IsSelected"));
            // 跟踪网络：第一行是“无”，其后是服务端给出的网络
            Assert.Equal(Language.Get("Lang.None"), DataCache.ConnectedTrackNetwrok.Rows[0]["Name"]);
            Assert.True(DataCache.ConnectedTrackNetwrok.Rows.Count > 1);
        }

        [Fact]
        public void TrackNetworks_LoadedTogether_AreListedOnce()
        {
            // 启动时 DataCache.Load 与跟踪映射页面的构造函数同时加载；先加载一次，使各线程的请求同样快
            DataCache.LoadConnectedTrackNetwrok();
            // The gate holds all four threads until Set, so their loads start as close together as
            // possible.
            var gate = new ManualResetEventSlim();
            var threads = Enumerable.Range(0, 4).Select(_ => new Thread(() => { gate.Wait(); DataCache.LoadConnectedTrackNetwrok(); })).ToList();
            threads.ForEach(t => t.Start());
            gate.Set();
            threads.ForEach(t => t.Join());
            var names = DataCache.ConnectedTrackNetwrok.Rows.Cast<DataRow>().Select(r => r["Name"]).ToList();
            // Assert.Equal compares the two sequences element by element, so any name that appears
            // twice makes it fail.
            Assert.Equal(names.Distinct(), names);
        }

        [Fact]
        public void DynamicDataProvider_ListsFromSeed_OptionalAddsNoneFirst()
        {
            // With Optional set, the first item is the localized "none" entry with a null Id, and
            // every item after it has an Id.
            var provider = new DynamicDataProvider { Optional = true };
            var prices = provider.Price;
            Assert.Equal(Language.Get("Lang.None"), prices[0].Name);
            Assert.Null(prices[0].Id);
            Assert.All(prices.Skip(1), p => Assert.NotNull(p.Id));
            // 价格表与采购价表按类型分开
            var plain = new DynamicDataProvider();
            Assert.Empty(plain.Price.Select(p => p.Id).Intersect(plain.SupplierCost.Select(p => p.Id)));
            // CostModel names must match the comma-separated cost.type config value, including its
            // order.
            Assert.Equal(DataRequest.QueryOne<string>("select t.value from t_config t where t.key='cost.type'").Split(','),
                plain.CostModel.Select(m => m.Name));
            // 计划任务只列出有名称的配置
            Assert.All(plain.Schedule, s => Assert.Equal(Language.Get("Lang.Enum.Config." + s.Key), s.Name));
            // This makes sure the All check above did not pass just because the list was empty.
            Assert.NotEmpty(plain.Schedule);
            Assert.Equal(Language.Get("Lang.None"), plain.TrackingConfig[0].Name);
            Assert.NotEmpty(plain.OrderTracksList);
            Assert.NotEmpty(plain.Destination);
            Assert.NotEmpty(plain.ConnectedServiceProvider);
            // Without Optional, the first row of OrderTracks is real data, not "none".
            Assert.NotEqual(Language.Get("Lang.None"), plain.OrderTracks.Rows[0]["NAME"]);
        }

        [Fact]
        public void DynamicDataProvider_OptionalNone_IsNotAddedToTheCache()
        {
            // 每次读取都只有一个“无”，缓存本身不变
            var cached = new DynamicDataProvider { Cache = true, Optional = true };
            // Each property is read twice. If the "none" entry were added to the cached table
            // itself, the second read would return one more row than the first.
            Assert.Equal(cached.Role.Rows.Count, cached.Role.Rows.Count);
            Assert.Equal(cached.OrderTracks.Rows.Count, cached.OrderTracks.Rows.Count);
            Assert.Equal(cached.ConnectedServiceProvider.Count, cached.ConnectedServiceProvider.Count);
            Assert.DoesNotContain(DataCache.Role.Rows.Cast<DataRow>(), r => r["NAME"] as string == Language.Get("Lang.None"));
            Assert.DoesNotContain(DataCache.ConnectedServiceProvider, p => p.Name == Language.Get("Lang.None"));
        }

        [Fact]
        public void EnumProvider_ListsNamedValues_OptionalAddsNoneFirst()
        {
            var states = new EnumProvider().CooperationState;
            // The values are expected in the order 1 then 0, not in ascending order.
            Assert.Equal(new int?[] { 1, 0 }, states.Select(s => s.Value));
            Assert.Equal("合作", states[0].Name);
            var optional = new EnumProvider { Optional = true }.VolumetricMethod;
            Assert.Equal(Language.Get("Lang.None"), optional[0].Name);
            // 11 items means the "none" entry plus ten named values.
            Assert.Equal(11, optional.Count);
            Assert.All(optional, v => Assert.False(string.IsNullOrEmpty(v.Name)));
            Assert.NotEmpty(new EnumProvider().QuestionType);
        }

        [Fact]
        public void LanguageDictionary_HasEveryKeyTheCodeAndViewsUse()
        {
            // This walks up from the test output folder until a folder contains
            // src/LineSetting.csproj. Reaching the root without a match makes dir null, and the
            // loop then throws.
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "LineSetting.csproj")))
            {
                dir = dir.Parent;
            }
            // A key must begin with Lang. after a quote or whitespace, and must end before a quote
            // or a closing brace, so both C# strings and XAML markup extensions are matched. Keys
            // ending in "." are prefixes completed at runtime, such as "Lang.Enum.Config." + key,
            // so they are skipped.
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
