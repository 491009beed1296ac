// 替身：后台服务端的替身。每个 REST 路径一个处理器，在替身数据库（MariaDB，Oracle 模式）上做增删改，
// 回答 {Status, Message, Data}；字段名不分大小写，操作人取自请求头 Account。
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;
using MySqlConnector;

var cs = "Server=127.0.0.1;Port=3316;Database=linesetting;User ID=linesetting;Password=linesetting";
var app = WebApplication.Create(args);
var plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.Create(UnicodeRanges.All) };

void Map(string path, Func<Req, object> handler) => app.MapPost(path, async (HttpRequest http) =>
{
    var text = await new StreamReader(http.Body).ReadToEndAsync();
    try
    {
        using var db = new MySqlConnection(cs);
        db.Open();
        using var tx = db.BeginTransaction();
        var body = string.IsNullOrWhiteSpace(text) ? default : JsonDocument.Parse(text).RootElement;
        var data = handler(new Req(db, tx, body, http.Headers["Account"].ToString()));
        tx.Commit();
        return Results.Json(new { Status = "success", Message = (string)null, Data = data }, plain);
    }
    catch (Exception e)
    {
        return Results.Json(new { Status = "failure", Message = e.Message, Data = (object)null }, plain);
    }
});

// 服务商
Map("/serviceProvider/add", r =>
{
    var b = r.Body;
    return r.Insert("insert into t_service_provider(name,address,contact,phone,account,password,website,cooperation_status,discount,memo,status) values(?,?,?,?,?,?,?,?,?,?,1)",
        Req.Need(b, "name"), Req.F(b, "address"), Req.F(b, "contact"), Req.F(b, "phone"), Req.F(b, "account"), Req.F(b, "password"),
        Req.F(b, "website"), Req.F(b, "cooperationState"), Req.F(b, "discount"), Req.F(b, "memo"));
});
Map("/serviceProvider/update", r =>
{
    var b = r.Body;
    return r.Change("update t_service_provider set name=?,address=?,contact=?,phone=?,account=?,password=?,website=?,cooperation_status=?,discount=?,memo=?,status=nvl(?,status) where id=?",
        Req.Need(b, "name"), Req.F(b, "address"), Req.F(b, "contact"), Req.F(b, "phone"), Req.F(b, "account"), Req.F(b, "password"),
        Req.F(b, "website"), Req.F(b, "cooperationState"), Req.F(b, "discount"), Req.F(b, "memo"), Req.F(b, "state"), Req.Need(b, "id"));
});
Map("/serviceProvider/delete", r => r.Items.Sum(i => r.Change("delete from t_service_provider where id=?", Req.Need(i, "id"))));

// 服务商账本
Map("/serviceProvider/transaction", r =>
{
    var b = r.Body;
    return r.Insert("insert into t_service_provider_transaction(service_provider_id,amount,memo,reference_no,system_account,other_account,transfer_date,create_user,create_date) values(?,?,?,?,?,?,?,?,now())",
        Req.Need(b, "serviceProviderId"), Req.Need(b, "amount"), Req.F(b, "memo"), Req.F(b, "referenceNo"), Req.F(b, "systemAccount"), Req.F(b, "otherAccount"),
        DateTime.Parse(Req.Need(b, "transferDate").ToString()), r.User);
});
Map("/serviceProvider/transactionUpdate", r => r.Change("update t_service_provider_transaction set memo=?,reference_no=?,system_account=? where id=?",
    Req.F(r.Body, "memo"), Req.F(r.Body, "reference_No"), Req.F(r.Body, "system_Account"), Req.Need(r.Body, "id")));

// 服务类型（type 为修改类型，替身不区分）
Map("/serviceProvider/addType", r =>
{
    var b = r.Body;
    return r.Insert("insert into t_service_type(name,memo,api_code,api_config,service_provider_id,price_check,price_id,status,create_user,create_date) values(?,?,?,?,?,?,?,1,?,now())",
        Req.Need(b, "name"), Req.F(b, "memo"), Req.F(b, "apiCode"), Req.F(b, "apiConfig"), Req.F(b, "serviceProviderId"), Req.F(b, "priceCheck"), Req.F(b, "priceId"), r.User);
});
Map("/serviceProvider/updateType", r =>
{
    var b = r.Body;
    return r.Change("update t_service_type set name=?,memo=?,api_code=?,api_config=?,service_provider_id=?,price_check=?,price_id=?,modify_user=?,modify_date=now() where id=?",
        Req.Need(b, "name"), Req.F(b, "memo"), Req.F(b, "apiCode"), Req.F(b, "apiConfig"), Req.F(b, "serviceProviderId"), Req.F(b, "priceCheck"), Req.F(b, "priceId"), r.User, Req.Need(b, "id"));
});
Map("/serviceProvider/deleteType", r => r.Items.Sum(i =>
{
    var id = Req.Need(i, "id");
    r.Exec("delete from t_cost_config where service_type_id=?", id);
    return r.Change("delete from t_service_type where id=?", id);
}));

// 服务类型的成本：type 1 时 value 是成本价表 id，type 2 时 value 是公式
(object, object, object) Cost(JsonElement b)
{
    var type = Convert.ToInt32(Req.Need(b, "type"));
    var value = Req.Need(b, "value");
    return (type, type == 1 ? value : null, type == 2 ? value : null);
}
Map("/fm/cost/addConfig", r =>
{
    var b = r.Body;
    var (type, price, formula) = Cost(b);
    return r.Insert("insert into t_cost_config(service_type_id,name,type,price_id,cost_formula) values(?,?,?,?,?)", Req.Need(b, "ServeTypeId"), Req.Need(b, "costName"), type, price, formula);
});
Map("/fm/cost/updateConfig", r =>
{
    var b = r.Body;
    var (type, price, formula) = Cost(b);
    return r.Change("update t_cost_config set service_type_id=nvl(?,service_type_id),name=?,type=?,price_id=?,cost_formula=? where id=?",
        Req.F(b, "ServeTypeId"), Req.Need(b, "costName"), type, price, formula, Req.Need(b, "CostId"));
});
Map("/fm/cost/deleteConfig", r => r.Items.Sum(i => r.Change("delete from t_cost_config where id=?", Req.Need(i, "id"))));

// 价格表：新建的是价格表（type=1）
object[] Fees(JsonElement b) => new[] { Req.Need(b, "name"), Req.F(b, "customsFee"), Req.F(b, "fuelFee"), Req.F(b, "discount"), Req.F(b, "deliveryFee"), Req.F(b, "deliveryCharges"),
    Req.F(b, "packagingFee"), Req.F(b, "inspectionFee"), Req.F(b, "otherFee"), Req.F(b, "remoteFee"), Req.F(b, "tarriFfee"), Req.F(b, "nonstandardFee"), Req.F(b, "isEnable") };
Map("/price/add", r => r.Insert("insert into t_price(name,customs_fee,fuel_fee,discount,pick_fee,ship_fee,pack_fee,check_fee,other_fee,remote_fee,tariff_fee,non_standard_fee,status,type,create_user,create_date) values(?,?,?,?,?,?,?,?,?,?,?,?,?,1,?,now())",
    Fees(r.Body).Append(r.User).ToArray()));
Map("/price/update", r => r.Change("update t_price set name=?,customs_fee=?,fuel_fee=?,discount=?,pick_fee=?,ship_fee=?,pack_fee=?,check_fee=?,other_fee=?,remote_fee=?,tariff_fee=?,non_standard_fee=?,status=?,modify_user=?,modify_date=now() where id=?",
    Fees(r.Body).Append(r.User).Append(Req.Need(r.Body, "id")).ToArray()));

// 价格表分区（memo 带的是分区行的状态）
object[] Area(JsonElement a) => new[] { Req.Need(a, "areaId"), Req.F(a, "memo"), Req.F(a, "estimatedTime"), Req.F(a, "weightLimit"), Req.F(a, "lengthLimit"),
    Req.F(a, "volumeLimit"), Req.F(a, "description"), Req.F(a, "chargedMark"), Req.F(a, "discount"), Req.F(a, "volumetricMethod"), Req.Need(a, "name"), Req.Need(a, "priceId") };
Map("/area/addBatch", r => r.Items.Sum(a => r.Exec("insert into t_area(area_id,status,estimated_time,weight_limit,length_limit,volume_limit,description,charged_mark,discount,volumetric_method,name,price_id) values(?,?,?,?,?,?,?,?,?,?,?,?)", Area(a))));
Map("/area/update", r => r.Items.Sum(a => r.Change("update t_area set area_id=?,status=?,estimated_time=?,weight_limit=?,length_limit=?,volume_limit=?,description=?,charged_mark=?,discount=?,volumetric_method=? where name=? and price_id=?", Area(a))));
Map("/area/delete", r => r.Change("delete from t_area where name=? and price_id=?", Req.Need(r.Body, "name"), Req.Need(r.Body, "priceId")));

// 轨迹状态映射
object[] TrackMap(JsonElement b) => new[] { Req.Need(b, "trackNetwork"), Req.F(b, "trackCode"), Req.F(b, "matchExpression"), Req.F(b, "variableExpression"),
    Req.F(b, "localInfo"), Req.F(b, "standardInfo"), Req.F(b, "trackingStatus"), Req.F(b, "status"), Req.F(b, "memo") };
Map("/tracking/addTrackingMap", r => r.Insert("insert into t_tracking_map(tracking_network,tracking_code,match_expression,variable_expression,local_info,standard_info,tracking_status,status,memo,create_user,create_date) values(?,?,?,?,?,?,?,?,?,?,now())",
    TrackMap(r.Body).Append(r.User).ToArray()));
Map("/tracking/updateTrackingMap", r => r.Change("update t_tracking_map set tracking_network=?,tracking_code=?,match_expression=?,variable_expression=?,local_info=?,standard_info=?,tracking_status=?,status=?,memo=?,modify_user=?,modify_date=now() where id=?",
    TrackMap(r.Body).Append(r.User).Append(Req.Need(r.Body, "id")).ToArray()));
Map("/tracking/deleteTrackingMap", r => r.Items.Sum(i => r.Change("delete from t_tracking_map where id=?", Req.Need(i, "id"))));

// 已接入的物流商接口（连接参数名）和跟踪网络
Map("/data/config/privder/api", r => r.Rows("select name,properties from t_provider_api order by id").Select(x => new
{
    Name = x[0],
    PropertyList = ((x[1] as string) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(p => new { Name = p, Value = (string)null }).ToList()
}).ToList());
Map("/data/config/tracking/network", r => r.Rows("select name,website from t_tracking_network order by name").ToDictionary(x => (string)x[0], x => x[1] as string));

app.Run("http://127.0.0.1:8011");

record Req(MySqlConnection Db, MySqlTransaction Tx, JsonElement Body, string User)
{
    // 请求体是数组时逐个处理，否则当作一个
    public IEnumerable<JsonElement> Items => Body.ValueKind == JsonValueKind.Array ? Body.EnumerateArray().ToList() : new List<JsonElement> { Body };

    // 字段值（名称不分大小写）：缺少、null 或空串为 null
    public static object F(JsonElement e, string name)
    {
        if (e.ValueKind != JsonValueKind.Object) return null;
        foreach (var p in e.EnumerateObject())
            if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                return p.Value.ValueKind switch
                {
                    JsonValueKind.String => p.Value.GetString() is { Length: > 0 } s ? s : null,
                    JsonValueKind.Number => p.Value.GetDecimal(),
                    JsonValueKind.True => 1,
                    JsonValueKind.False => 0,
                    _ => null
                };
        return null;
    }

    public static object Need(JsonElement e, string name) => F(e, name) ?? throw new Exception($"缺少 {name}");

    MySqlCommand Cmd(string sql, object[] args)
    {
        var c = new MySqlCommand(sql, Db, Tx);
        foreach (var a in args) c.Parameters.Add(new MySqlParameter { Value = a ?? DBNull.Value });
        return c;
    }

    public int Exec(string sql, params object[] args) { using var c = Cmd(sql, args); return c.ExecuteNonQuery(); }

    // 改动的行数；一行也没有时失败
    public int Change(string sql, params object[] args) => Exec(sql, args) is > 0 and var n ? n : throw new Exception("记录不存在");

    public long Insert(string sql, params object[] args) { using var c = Cmd(sql, args); c.ExecuteNonQuery(); return c.LastInsertedId; }

    public List<object[]> Rows(string sql)
    {
        using var c = Cmd(sql, Array.Empty<object>());
        using var rd = c.ExecuteReader();
        var rows = new List<object[]>();
        while (rd.Read()) { var v = new object[rd.FieldCount]; rd.GetValues(v); rows.Add(v.Select(x => x is DBNull ? null : x).ToArray()); }
        return rows;
    }
}
