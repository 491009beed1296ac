// 替身：客户端框架 Core.Proxy 的数据请求。SQL 直接在替身数据库（MariaDB，Oracle 模式）上执行，
// 列名像 Oracle 那样转为大写；Post 把 JSON 发到 server.url 指向的替身服务端。
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text;
using MySqlConnector;
using Newtonsoft.Json;

namespace Core.Proxy
{
    public static class DataRequest
    {
        private static readonly HttpClient Http = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        #region 查询
        public static DataTable Query(string sql) => Run(sql, null, null);

        /// <summary>
        /// keepSchema：没有数据时也给出带列的空表（本替身总是如此）
        /// </summary>
        public static DataTable Query(string sql, bool keepSchema) => Run(sql, null, null);

        public static DataTable Query(string sql, DataColumn column, bool keepSchema = true) => Run(sql, null, new[] { column });

        public static DataTable Query(string sql, DataColumn[] columns, bool keepSchema) => Run(sql, null, columns);

        public static DataTable Query(string sql, object[] args, DataColumn column, bool keepSchema) => Run(sql, args, new[] { column });

        /// <summary>
        /// 查询第一行；没有数据时为 null，emptyWhenNone 为 true 时给出各列为 null 的字典
        /// </summary>
        public static Dictionary<string, object> QueryDictionary(string sql, object[] args = null, bool emptyWhenNone = false)
        {
            var table = Run(sql, args, null);
            if (table.Rows.Count == 0)
            {
                return emptyWhenNone ? table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => (object)null) : null;
            }
            var row = table.Rows[0];
            return table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => row[c] is DBNull ? null : row[c]);
        }

        /// <summary>
        /// 第一行第一列
        /// </summary>
        public static T QueryOne<T>(string sql, object[] args = null)
        {
            var table = Run(sql, args, null);
            return table.Rows.Count == 0 ? default(T) : Converter.Convert<T>(table.Rows[0][0]);
        }

        /// <summary>
        /// 每行按列名（不分大小写）填到 T 的属性
        /// </summary>
        public static List<T> QueryList<T>(string sql, object[] args = null) where T : new()
        {
            var table = Run(sql, args, null);
            var convert = typeof(Converter).GetMethod(nameof(Converter.Convert));
            // 属性与列的对应只算一次
            var fields = typeof(T).GetProperties()
                .Where(p => p.CanWrite && table.Columns.Contains(p.Name))
                .Select(p => (Property: p, Column: table.Columns[p.Name], Convert: convert.MakeGenericMethod(p.PropertyType)))
                .ToList();
            var list = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                var item = new T();
                foreach (var f in fields)
                {
                    f.Property.SetValue(item, f.Convert.Invoke(null, new[] { row[f.Column] }));
                }
                list.Add(item);
            }
            return list;
        }

        private static DataTable Run(string sql, object[] args, DataColumn[] columns)
        {
            using (var connection = new MySqlConnection(Language.Get("db.connection")))
            using (var command = new MySqlCommand(sql, connection))
            {
                foreach (var arg in args ?? new object[0])
                {
                    command.Parameters.Add(new MySqlParameter { Value = arg ?? DBNull.Value });
                }
                connection.Open();
                var table = new DataTable();
                using (var reader = command.ExecuteReader())
                {
                    table.Load(reader);
                }
                table.PrimaryKey = null;
                foreach (DataColumn c in table.Columns)
                {
                    c.ColumnName = c.ColumnName.ToUpperInvariant();
                    c.ReadOnly = false;
                    c.AllowDBNull = true;
                    c.Unique = false;
                    c.AutoIncrement = false;
                    c.MaxLength = -1;
                }
                // 给出的列排在查询的列之前（导出 CSV 时 IsSelected 不应是最后一列）
                var ordinal = 0;
                foreach (var column in columns ?? new DataColumn[0])
                {
                    if (column != null)
                    {
                        table.Columns.Add(column);
                        column.SetOrdinal(ordinal++);
                    }
                }
                return table;
            }
        }
        #endregion

        #region 提交
        /// <summary>
        /// 把 JSON 发到服务端的 REST 路径，返回服务端的 {Status, Message, Data}；连接不上时 Status 为 "error"
        /// </summary>
        public static Result<T> Post<T>(string path, string json, int timeout, bool wait)
        {
            try
            {
                using (var cts = new System.Threading.CancellationTokenSource(timeout))
                using (var request = new HttpRequestMessage(HttpMethod.Post, Language.Get("server.url") + path))
                {
                    // 服务端以此记录操作人
                    request.Headers.Add("Account", Environmental.Account ?? string.Empty);
                    request.Content = new StringContent(json ?? string.Empty, Encoding.UTF8, "application/json");
                    // 同步发送：DataCache.Load 把线程池限制为 3 个线程，不能在线程池上等待异步回调
                    var response = Http.Send(request, cts.Token);
                    var body = new System.IO.StreamReader(response.Content.ReadAsStream(cts.Token)).ReadToEnd();
                    var result = JsonConvert.DeserializeObject<Result<T>>(body);
                    if (result == null)
                    {
                        return new Result<T> { Status = "error", Message = ((int)response.StatusCode) + " " + response.ReasonPhrase };
                    }
                    return result;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is JsonException)
            {
                return new Result<T> { Status = "error", Message = e.Message };
            }
        }
        #endregion
    }
}
