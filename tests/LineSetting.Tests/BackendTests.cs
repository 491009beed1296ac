/*
 * Each test posts JSON, shaped the way the view models build it, to a REST path through
 * DataRequest.Post, then reads the row back with a view model's own SQL or query method and
 * compares column values. Each test makes its own records, with names made unique by a GUID
 * fragment, and checks them after add and after update; where a delete path exists, it removes
 * them again. All tests share one database, so they run one after another. Rows come back with
 * upper-case column names, plus the IsSelected column passed in as
 * DataColumnUtils.IsSelectedDefaultFalse. Some view models are built without their constructors,
 * and the test sets the properties that Query needs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using Core.Proxy;
using ICSharpCode.AvalonEdit.Document;
using LineSetting.Data;
using LineSetting.Utils;
using LineSetting.ViewModels;
using Newtonsoft.Json;
using Xunit;

namespace LineSetting.Tests
{
    /// <summary>
    /// 各界面的增删改：按视图模型拼出的 JSON 提交，再用视图模型自己的 SQL 读回
    /// </summary>
    public class BackendTests
    {
        /// <summary>
        /// Timeout is 300000 ms. Data is int? because add handlers answer with the new row id and
        /// delete or update handlers answer with an affected-row count. A "failure" or "error"
        /// answer leaves Data null.
        /// </summary>
        private static Result<int?> Post(string path, object body) => DataRequest.Post<int?>(path, JsonConvert.SerializeObject(body), 300000, true);

        /// <summary>
        /// The "N" format has no hyphens, so this appends 8 hex digits. A name like "测试服务商" plus 8
        /// characters keeps repeated runs on one database from colliding, so the Single calls below
        /// find exactly one row.
        /// </summary>
        private static string Unique(string name) => name + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// 构造函数要创建以 WPF 窗口为参数的命令，这里不经构造函数取得视图模型
        /// </summary>
        private static T Bare<T>() => (T)RuntimeHelpers.GetUninitializedObject(typeof(T));

        [Fact]
        public void ServiceProviders_AddSearchUpdateDelete()
        {
            // ServiceProviderManagementViewModel 的查询
            const string baseSql = @"select * from t_service_provider t {0} order by nlssort(t.name,'nls_sort=schinese_pinyin_m')";
            var name = Unique("测试服务商");
            // cooperationState goes out as the string "1". The assertion below expects
            // COOPERATION_STATUS to read back as the number 1.
            var provider = new { name, address = "深圳", contact = "张三", phone = "13800000000", account = "acc", website = "https://a.example", password = "pw", cooperationState = "1", discount = (decimal?)0.9m, memo = "备注" };
            Assert.Equal("success", Post("/serviceProvider/add", provider).Status);

            // The unique name is spliced into a like pattern inside the view model's SQL. Single
            // fails if any other row matched, and Unique prevents that.
            var row = DataRequest.Query(string.Format(baseSql, $"where t.name like '%{name}%'"), DataColumnUtils.IsSelectedDefaultFalse).Rows.Cast<DataRow>().Single();
            Assert.Equal(false, row["IsSelected"]);
            Assert.Equal("https://a.example", row["WEBSITE"]);
            Assert.Equal("张三", row["CONTACT"]);
            // Converter.Convert is used so the check does not depend on which numeric type the
            // driver returns for the column.
            Assert.Equal(1, Converter.Convert<int>(row["COOPERATION_STATUS"]));
            int id = Converter.Convert<int>(row["ID"]);

            // website and memo are sent as empty strings and discount as null. The server's field
            // reader turns empty strings into null, so DISCOUNT reads back as null. state=1 fills
            // the nvl(?,status) slot.
            Assert.Equal("success", Post("/serviceProvider/update", new { id, state = 1, name, address = "广州", contact = "李四", phone = "1", account = "acc", website = "", password = "pw", cooperationState = "0", discount = (decimal?)null, memo = "" }).Status);
            var changed = DataRequest.QueryDictionary("select * from t_service_provider where id = ?", new object[] { id });
            Assert.Equal("广州", changed["ADDRESS"]);
            Assert.Equal(0, Converter.Convert<int>(changed["COOPERATION_STATUS"]));
            Assert.Null(changed["DISCOUNT"]);

            // The delete body is an array of objects with an "id" key, because the delete handlers
            // treat an array body as one item per element.
            Assert.Equal("success", Post("/serviceProvider/delete", new[] { new Dictionary<string, long> { { "id", id } } }).Status);
            // Without emptyWhenNone, QueryDictionary gives null when no row matches, which proves
            // the delete took effect.
            Assert.Null(DataRequest.QueryDictionary("select * from t_service_provider where id = ?", new object[] { id }));
            // The record is gone, so the update changes zero rows. The server's Change then
            // throws, and the answer's Status is not "success".
            Assert.NotEqual("success", Post("/serviceProvider/update", new { id, name }).Status);
        }

        [Fact]
        public void ProviderLedger_AddThenUpdateTransaction()
        {
            var add = Post("/serviceProvider/transaction", new { serviceProviderId = (int?)2, amount = (double?)1234.5, memo = "预付", referenceNo = "R-1", systemAccount = Language.Get("Lang.BankAccount.1"), otherAccount = "收款户", transferDate = (DateTime?)new DateTime(2025, 3, 1) });
            Assert.Equal("success", add.Status);
            // ServiceAddWindowViewModel.Operate 的查询
            string sql = $@"SELECT t.id,t.amount, t.create_user, to_char(t.create_date,'yyyy-mm-dd hh24:mi:ss')create_date, t.memo, t.reference_no, t.system_account, t.other_account,
                            to_char(t.transfer_date,'yyyy-mm-dd')transfer_date FROM T_SERVICE_PROVIDER_TRANSACTION t where t.service_provider_id={2} and id={add.Data}";
            var row = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse, true).Rows[0];
            // AMOUNT is compared through its string form, which is then converted to double?. The
            // check holds whatever numeric type the column has, as long as it prints 1234.5.
            Assert.Equal(1234.5, Converter.Convert<double?>(row["AMOUNT"].ToString()));
            Assert.Equal(new DateTime(2025, 3, 1), Converter.Convert<DateTime?>(row["TRANSFER_DATE"].ToString()));
            // create_user is filled from the Account request header, which DataRequest.Post sets
            // from Environmental.Account.
            Assert.Equal(Environmental.Account, row["CREATE_USER"]);

            // The field names reference_No and system_Account match the spellings the
            // transactionUpdate handler reads. Only memo, reference_no and system_account change.
            Assert.Equal("success", Post("/serviceProvider/transactionUpdate", new { id = add.Data, memo = "改", reference_No = "R-2", system_Account = "B" }).Status);
            row = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse, true).Rows[0];
            Assert.Equal("改", row["MEMO"]);
            Assert.Equal("R-2", row["REFERENCE_NO"]);
            Assert.Equal("B", row["SYSTEM_ACCOUNT"]);
        }

        [Fact]
        public void SelectType_ListsOnlyTheProvidersServiceTypes()
        {
            // Only ServiceProvideId is set on the bare view model before Query. NotEmpty needs
            // provider 1 to already have at least one service type in the database.
            var vm = Bare<SelectTypeViewModel>();
            vm.ServiceProvideId = 1;
            vm.Query();
            Assert.NotEmpty(vm.DataTable.Rows);
            Assert.All(vm.DataTable.Rows.Cast<DataRow>(), r =>
            {
                Assert.Equal(1, Converter.Convert<int>(r["SERVICE_PROVIDER_ID"]));
                Assert.Equal(false, r["IsSelected"]);
            });
        }

        [Fact]
        public void ServiceTypes_AddUpdateDelete_WithTheirCosts()
        {
            var vm = new ServiceTypeManagementViewModel();
            var name = Unique("测试服务类型");
            var type = new { name, memo = "m", apiCode = "YANWEN", apiConfig = "{\"userId\":\"u\"}", serviceProviderId = (int?)2, priceCheck = 1, priceId = (int?)null };
            Assert.Equal("success", Post("/serviceProvider/addType", type).Status);
            // BaseSql is run without formatting, and the new type is picked out of the full list
            // by its unique name.
            var row = DataRequest.Query(vm.BaseSql).Rows.Cast<DataRow>().Single(r => (string)r["NAME"] == name);
            int id = Converter.Convert<int>(row["ID"]);
            Assert.Equal("YANWEN", row["API_CODE"]);
            Assert.Contains(DataCache.LoadServiceType().Rows.Cast<DataRow>(), r => (string)r["NAME"] == name);

            // The type field is sent, but the updateType handler does not read it.
            Assert.Equal("success", Post("/serviceProvider/updateType", new { id = (int?)id, type = 1, name, memo = "改", apiCode = "4PX", apiConfig = "{}", serviceProviderId = (int?)2, priceCheck = 0, priceId = (int?)null }).Status);
            row = DataRequest.Query(vm.BaseSql).Rows.Cast<DataRow>().Single(r => Converter.Convert<int>(r["ID"]) == id);
            Assert.Equal("4PX", row["API_CODE"]);
            Assert.Equal(0, Converter.Convert<int>(row["PRICE_CHECK"]));

            // 成本：成本表一项（值为采购价表 Id），公式一项
            var supplier = new DynamicDataProvider().SupplierCost[0];
            Assert.Equal("success", Post("/fm/cost/addConfig", new { ServeTypeId = (int?)id, costName = "运费", type = 1, value = supplier.Id.ToString() }).Status);
            Assert.Equal("success", Post("/fm/cost/addConfig", new { ServeTypeId = (int?)id, costName = "燃油费", type = 2, value = "weight*0.5" }).Status);
            // The assertions expect SelectCost to show a type 1 item as the Lang.CostTable text
            // with the price table's name in P_NAME, and a type 2 item as the Lang.Express text
            // with its formula in COST_FORMULA.
            var costs = vm.SelectCost(id).Rows.Cast<DataRow>().ToList();
            var table = costs.Single(c => (string)c["NAME"] == "运费");
            Assert.Equal(Language.Get("Lang.CostTable"), table["TYPE"]);
            Assert.Equal(supplier.Name, table["P_NAME"]);
            var formula = costs.Single(c => (string)c["NAME"] == "燃油费");
            Assert.Equal(Language.Get("Lang.Express"), formula["TYPE"]);
            Assert.Equal("weight*0.5", formula["COST_FORMULA"]);

            // The formula item is renamed and its formula changed. CostId picks the row, and
            // ServeTypeId passes through nvl, so the item keeps its service type.
            Assert.Equal("success", Post("/fm/cost/updateConfig", new { ServeTypeId = (int?)id, costName = "燃油附加费", type = 2, value = "weight*0.6", CostId = (int?)Converter.Convert<int>(formula["ID"]) }).Status);
            Assert.Contains(vm.SelectCost(id).Rows.Cast<DataRow>(), c => (string)c["NAME"] == "燃油附加费" && (string)c["COST_FORMULA"] == "weight*0.6");
            Assert.Equal("success", Post("/fm/cost/deleteConfig", new[] { new Dictionary<string, long> { { "id", Converter.Convert<long>(table["ID"]) } } }).Status);
            // After the cost-table item is deleted, only the formula item is left, so exactly one
            // row remains.
            Assert.Single(vm.SelectCost(id).Rows);

            // The deleteType handler first removes the type's t_cost_config rows, so the remaining
            // formula item does not stay behind.
            Assert.Equal("success", Post("/serviceProvider/deleteType", new[] { new { id = (int?)id } }).Status);
            Assert.DoesNotContain(DataRequest.Query(vm.BaseSql).Rows.Cast<DataRow>(), r => Converter.Convert<int>(r["ID"]) == id);
        }

        [Fact]
        public void PriceList_CreateThenEdit()
        {
            var name = Unique("测试价格表");
            // fuelFee is sent as a fraction: 15m/100 gives 0.15. The view model is expected to
            // show it as 15, and later 0.2 as 20. deliveryFee and deliveryCharges land in pick_fee
            // and ship_fee. remark is not read by the server.
            var price = new { name, customsFee = (decimal?)20m, fuelFee = Math.Round(15m / 100, 4), discount = (decimal?)0.9m, deliveryFee = (decimal?)5m, deliveryCharges = (decimal?)6m, packagingFee = (decimal?)7m, inspectionFee = (decimal?)8m, otherFee = (decimal?)9m, remark = "", remoteFee = "weight*2", tarriFfee = "", nonstandardFee = "", isEnable = 1 };
            Assert.Equal("success", Post("/price/add", price).Status);
            // The add answer's id is not used. The id is found again by the unique name through
            // DynamicDataProvider.Price.
            var id = new DynamicDataProvider().Price.Single(p => p.Name == name).Id;

            var vm = Bare<PriceListEditViewModel>();
            // Query's formula fields are read back from these three documents, and a bare view
            // model has none of them.
            vm.RemoteCostDocument = new TextDocument();
            vm.TariffFeeDocument = new TextDocument();
            vm.NonstandardFeeDocument = new TextDocument();
            vm.Id = id;
            vm.Query();
            Assert.Equal(name, vm.Name);
            Assert.Equal(15m, vm.FuelFee);
            Assert.Equal(5m, vm.DeliveryFee);
            Assert.Equal(8m, vm.InspectionFee);
            Assert.Equal("weight*2", vm.RemoteCostDocument.Text);
            Assert.Equal("Visible", vm.PriceAuth);

            // Null fees become null columns, so DeliveryFee reads back as null. The empty
            // remoteFee is stored as null too.
            Assert.Equal("success", Post("/price/update", new { id, name, customsFee = (decimal?)25m, fuelFee = 0.2m, discount = (decimal?)0.8m, deliveryFee = (decimal?)null, deliveryCharges = (decimal?)null, packagingFee = (decimal?)null, inspectionFee = (decimal?)null, otherFee = (decimal?)null, remark = "", remoteFee = "", tarriFfee = "weight", nonstandardFee = "", isEnable = 1 }).Status);
            vm.Query();
            Assert.Equal(25m, vm.CustomsFee);
            Assert.Equal(20m, vm.FuelFee);
            Assert.Null(vm.DeliveryFee);
            Assert.Equal("weight", vm.TariffFeeDocument.Text);
        }

        [Fact]
        public void PriceListAreas_AddSearchUpdateDelete()
        {
            // Id 2 is the same price table as the area's priceId, so Query lists the new area.
            var vm = new PriceListAreaSettingViewModel { Id = 2 };
            // memo is written to the status column of t_area. CODE is not part of the posted area;
            // the assertion expects Query to return FR for it.
            var area = new { areaId = (int?)4, name = "法国", memo = "1", estimatedTime = "8-12", weightLimit = (decimal?)30m, lengthLimit = (decimal?)120m, volumeLimit = (decimal?)null, priceId = (int?)2, description = "说明", chargedMark = "否", discount = (decimal?)0.9m, volumetricMethod = (int?)6000 };
            Assert.Equal("success", Post("/area/addBatch", new[] { area }).Status);
            vm.Query();
            var row = vm.Data.Rows.Cast<DataRow>().Single(r => (string)r["NAME"] == "法国");
            Assert.Equal("FR", row["CODE"]);
            Assert.Equal(4, Converter.Convert<int>(row["AREA_ID"]));
            Assert.Equal(6000, Converter.Convert<int>(row["VOLUMETRIC_METHOD"]));
            Assert.Equal(false, row["IsSelected"]);

            // 搜索前的修改和新增行在清空搜索后仍在
            row["ESTIMATED_TIME"] = "7-9";
            vm.Add();
            vm.Search("法");
            // Only 法国 is left, because the added row has no name and does not match "法".
            Assert.Equal("法国", vm.Data.Rows.Cast<DataRow>().Single()["NAME"]);
            vm.Search("");
            // Clearing the search hands back the very SaveData table, not a copy, which is why the
            // edit and the new row are still there.
            Assert.Same(vm.SaveData, vm.Data);
            Assert.Equal("7-9", vm.Data.Rows.Cast<DataRow>().Single(r => r["NAME"] as string == "法国")["ESTIMATED_TIME"]);
            Assert.Contains(vm.Data.Rows.Cast<DataRow>(), r => r["NAME"] == DBNull.Value);
            // 选中行的计泡方式随下拉框改变，保存时各行提交自己的值
            vm.Row = vm.Data.DefaultView.Cast<DataRowView>().Single(r => r["NAME"] as string == "法国");
            vm.VolumetricMethod = 8000;
            Assert.Equal(8000, Converter.Convert<int>(vm.Row.Row["VOLUMETRIC_METHOD"]));
            // 新增行没有计泡方式，选中时不应抛出
            vm.Add();
            // The last row of the view is the one just added. Its VOLUMETRIC_METHOD is DBNull, so
            // the getter must return null.
            vm.Row = vm.Data.DefaultView[vm.Data.DefaultView.Count - 1];
            Assert.Null(vm.VolumetricMethod);

            // The update finds the row by name and price id. memo "0" becomes status 0, which is
            // checked below.
            Assert.Equal("success", Post("/area/update", new[] { new { area.areaId, area.name, memo = "0", estimatedTime = "9-14", area.weightLimit, area.lengthLimit, area.volumeLimit, area.priceId, area.description, area.chargedMark, discount = (decimal?)null, area.volumetricMethod } }).Status);
            vm.Query();
            row = vm.Data.Rows.Cast<DataRow>().Single(r => (string)r["NAME"] == "法国");
            Assert.Equal("9-14", row["ESTIMATED_TIME"]);
            Assert.Equal(0, Converter.Convert<int>(row["STATUS"]));

            // Unlike addBatch and update, delete takes a single object, not an array.
            Assert.Equal("success", Post("/area/delete", new { name = "法国", priceId = vm.Id }).Status);
            vm.Query();
            Assert.DoesNotContain(vm.Data.Rows.Cast<DataRow>(), r => (string)r["NAME"] == "法国");
        }

        [Fact]
        public void TrackingMaps_AddUpdateDelete()
        {
            // TrackMappingInputViewModel.Query 的查询
            const string sql = @"select t1.id, t1.tracking_network, t1.tracking_code, t1.match_expression, t1.variable_expression, t1.status, t1.tracking_status, t1.local_info, t1.standard_info, t1.memo
                       from t_tracking_map t1 where 1 = 1  and t1.id=?";
            // trackingStatus goes out as the string "2" and is expected to read back as the number
            // 2.
            var map = new { trackNetwork = "YANWEN", matchExpression = ".*Arrived.*", trackCode = "IN_TRANSIT", variableExpression = "", status = (int?)1, memo = "m", localInfo = "运输途中", standardInfo = "在途", trackingStatus = "2" };
            var add = Post("/tracking/addTrackingMap", map);
            Assert.Equal("success", add.Status);
            // add.Data is the new row id, and it fills the single ? in the query.
            var data = DataRequest.QueryDictionary(sql, new object[] { add.Data }, true);
            Assert.Equal(".*Arrived.*", data["MATCH_EXPRESSION"]);
            Assert.Equal("运输途中", data["LOCAL_INFO"]);
            Assert.Equal(2, Converter.Convert<int?>(data["TRACKING_STATUS"]));

            Assert.Equal("success", Post("/tracking/updateTrackingMap", new { id = add.Data, map.trackNetwork, matchExpression = ".*Landed.*", trackCode = "DELIVERED", map.variableExpression, status = (int?)0, map.memo, localInfo = "已签收", standardInfo = "签收", trackingStatus = "3" }).Status);
            data = DataRequest.QueryDictionary(sql, new object[] { add.Data }, true);
            Assert.Equal("DELIVERED", data["TRACKING_CODE"]);
            Assert.Equal(0, Converter.Convert<int?>(data["STATUS"]));

            // The delete path expects an array body, so the id is wrapped as one element.
            Assert.Equal("success", Post("/tracking/deleteTrackingMap", new[] { new Dictionary<string, object> { { "id", add.Data } } }).Status);
            // 没有数据：不带标志为 null，带标志为各列为 null 的字典
            Assert.Null(DataRequest.QueryDictionary(sql, new object[] { add.Data }));
            data = DataRequest.QueryDictionary(sql, new object[] { add.Data }, true);
            // The query selects ten columns, so the empty dictionary has ten keys, every value
            // null.
            Assert.Equal(10, data.Count);
            Assert.All(data.Values, Assert.Null);
        }

        [Fact]
        public void TrackMapping_NetworkFilter()
        {
            var vm = new TrackMappingViewModel();
            // Filtering by "YAN" must leave exactly one network, YANWEN, in the Name column.
            vm.TrackNetwrok("YAN");
            Assert.Equal(new[] { "YANWEN" }, vm.DataTrackNetwrok.Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
            vm.TrackNetwrok("没有这个网络");
            Assert.Empty(vm.DataTrackNetwrok.Rows);
            // 过滤表达式的特殊字符按字面匹配
            vm.TrackNetwrok("O'[]*%");
            Assert.Empty(vm.DataTrackNetwrok.Rows);
            // The Lang.None text clears the filter, and DataTrackNetwrok must then be the same
            // SaveTrackNetwrok table object.
            vm.TrackNetwrok(Language.Get("Lang.None"));
            Assert.Same(vm.SaveTrackNetwrok, vm.DataTrackNetwrok);
        }
    }
}
