/*
 * Keeps a process-wide cache of reference data as static DataTables filled by SQL queries, plus
 * two lists of connected providers and tracking networks fetched by HTTP posts. Load queues most
 * of the loaders on the thread pool and returns at once, so the static properties fill in later
 * and in no fixed order. Each loader follows the same shape: start a stopwatch, raise Start,
 * query, store the result in its property, raise Success or Failed, and always raise Finish with
 * the elapsed time. Progress reaches callers only through LogHandler via Info, which is called
 * from worker threads. A failed loader returns null and, for the query-based ones, leaves the
 * property's earlier value in place.
 */
using Core;
using Core.Proxy;
using LineSetting.Models;
using LineSetting.Utils;
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace LineSetting.Data
{
    /// <summary>
    /// 数据缓存
    /// </summary>
    public class DataCache
    {

        /// <summary>
        /// 日志处理
        /// </summary>
        public static Action<LoadingEvent> LogHandler { get; set; }

        /// <summary>
        /// 快件模板
        /// </summary>
        public static DataTable ExpressModel { get; private set; }

        /// <summary>
        /// 角色
        /// </summary>
        public static DataTable Role { get; private set; }

        /// <summary>
        /// 组织
        /// </summary>
        public static DataTable Organization { get; private set; }

        /// <summary>
        /// 供应商
        /// </summary>
        public static DataTable ServiceProvider { get; private set; }
        /// <summary>
        /// 服务类型
        /// </summary>
        public static DataTable ServiceType { get; private set; }
        /// <summary>
        /// 补收类型
        /// </summary>
        public static DataTable ReplenishmentType { get; private set; }
        /// <summary>
        /// 分拣模式
        /// </summary>
        public static DataTable SortingRule { get; private set; }


        /// <summary>
        /// 价格
        /// </summary>
        public static DataTable Price { get; private set; }

        /// <summary>
        /// 供应商价格
        /// </summary>
        public static DataTable SupplierCost { get; private set; }

        /// <summary>
        /// 跟踪网络
        /// </summary>
        public static DataTable TrackingNetwork { get; private set; }

        /// <summary>
        /// 币种
        /// </summary>
        public static DataTable Currency { get; private set; }

        /// <summary>
        /// 计划任务
        /// </summary>
        public static DataTable Schedule { get; private set; }

        /// <summary>
        /// 配置
        /// </summary>
        public List<StringEntry> TrackingConfig { get; private set; }
        /// <summary>
        /// 已接入物流商
        /// </summary>
        public static List<ServiceProviderConnectionMessage> ConnectedServiceProvider { get; private set; }

        /// <summary>
        /// 已接入物流商
        /// </summary>
        public static DataTable ConnectedTrackNetwrok { get; private set; }

        /// <summary>
        /// 用户
        /// </summary>
        public static DataTable User { get; private set; }

        /// <summary>
        /// 客户
        /// </summary>
        public static DataTable Client { get; private set; }
        /// <summary>
        /// 目的地
        /// </summary>
        public static DataTable Destination { get; private set; }

        /// <summary>
        /// Filled only by LoadExpressModelGroup with the distinct non-null group names from the
        /// express model table, in a single column aliased name.
        /// </summary>
        public static DataTable ExpressModelGroup { get; private set; }

        /// <summary>
        /// Filled only by LoadOrderTrack. Load does not queue that loader, so this stays null until
        /// LoadOrderTrack is called directly.
        /// </summary>
        public static DataTable OrderTrack { get; private set; }
        /// <summary>
        /// The constructor does nothing. Every cached table and list except TrackingConfig is
        /// static, so readers use the class itself and never need an instance.
        /// </summary>
        public DataCache()
        {
        }


        #region 加载数据
        /// <summary>
        /// 加载
        /// </summary>
        public static void Load()
        {
            // These limits apply to the whole process's thread pool, not just to these loaders, so
            // any other pool work in the application is held to the same bounds. The boolean
            // results of both calls are ignored.
            ThreadPool.SetMinThreads(1, 1); // 设置线程池的最小线程数量
            // With a cap of three, at most three of the fifteen queued loaders run at the same
            // time and the rest wait in the pool queue. The pool rejects a maximum below the
            // processor count, and the call then returns false and leaves the old limit in place,
            // so the real cap depends on the machine.
            ThreadPool.SetMaxThreads(3, 3); // 设置线程池的最大线程数量
            // 将工作项（方法）加入线程池
            ThreadPool.QueueUserWorkItem(_ => LoadExpressModel()); // 将加载快件模板的工作项加入线程池
            // Each work item runs on a pool thread, and the items finish in no guaranteed order.
            // Load returns before any of them completes, so a reader that runs right after Load
            // can still find these properties null.
            ThreadPool.QueueUserWorkItem(_ => LoadRole()); // 将加载角色的工作项加入线程池
            ThreadPool.QueueUserWorkItem(_ => LoadOrganization()); // 将加载组织的工作项加入线程池
            // LoadServiceProvider and LoadConnectedServiceProvider both use the
            // Lang.ServiceProvider text as their event name, so LogHandler sees two Start/Finish
            // pairs under the same name and cannot tell them apart by name.
            ThreadPool.QueueUserWorkItem(_ => LoadServiceProvider()); // 将加载服务提供商的工作项加入线程池
            ThreadPool.QueueUserWorkItem(_ => LoadExpressModelGroup()); // 将加载快件模板分组的工作项加入线程池
            ThreadPool.QueueUserWorkItem(_ => LoadReplenishmentType()); // 将加载补收类型的工作项加入线程池
            ThreadPool.QueueUserWorkItem(_ => LoadServiceType()); // 将加载服务类型的工作项加入线程池
            ThreadPool.QueueUserWorkItem(_ => LoadSortingRule()); // 将加载排序规则的工作项加入线程池
            // Only the type 1 price list is queued here. LoadSupplierCost (type 2),
            // LoadDestination and LoadOrderTrack are not queued, so SupplierCost, Destination and
            // OrderTrack stay null until their loaders are called directly.
            ThreadPool.QueueUserWorkItem(_ => LoadPrice()); // 将加载价格的工作项加入线程池
            ThreadPool.QueueUserWorkItem(_ => LoadCurrency()); // 将加载货币的工作项加入线程池
            ThreadPool.QueueUserWorkItem(_ => LoadSchedule()); // 将加载计划的工作项加入线程池
            ThreadPool.QueueUserWorkItem(_ => LoadUser()); // 将加载用户的工作项加入线程池
            ThreadPool.QueueUserWorkItem(_ => LoadClient()); // 将加载客户的工作项加入线程池
            ThreadPool.QueueUserWorkItem(_ => LoadConnectedServiceProvider()); // 将加载已接入的物流商的工作项加入线程池
            // This is the only loader marked Synchronized, so a direct call made while this work
            // item is running waits for it. The other loaders have no such lock.
            ThreadPool.QueueUserWorkItem(_ => LoadConnectedTrackNetwrok()); // 将加载已接入的物流商的跟踪网络
            // This prints as soon as the last item is queued, not when loading ends. The Finish
            // events sent through LogHandler are the only sign that a given table is ready.
            Console.WriteLine("主线程结束！");
        }

        /// <summary>
        /// Sends a progress event to LogHandler. It does nothing when no handler is set or the
        /// event is null. Loaders call it from pool threads, so a handler that touches UI objects
        /// has to marshal back to the UI thread itself.
        /// </summary>
        private static void Info(LoadingEvent e)
        {
            // A loader can still run with no handler attached, for example when LogHandler is set
            // after Load. In that case its events are dropped and are not replayed.
            if (LogHandler != null && e != null)
            {
                LogHandler(e);
            }
        }
        #endregion


        #region 加载<快件模板
        /// <summary>
        /// 加载快件模板
        /// </summary>
        /// <returns></returns>
        public static System.Data.DataTable LoadExpressModel()
        {
            // The stopwatch starts before the localized name lookup and the Start event, so the
            // Finish time covers the whole attempt, failures included.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            // The localized display text serves as the event's identity. LogHandler matches Start,
            // Success, Failed and Finish events for one table by this string.
            string loadItemName = Language.Get("Lang.ExpressModel");

            // This query has no status filter, so it returns all express models. NLSSORT with
            // SCHINESE_PINYIN_M is an Oracle function that orders the names by Chinese pinyin
            // rather than by binary code, which is why the grid order looks alphabetical to
            // Chinese readers.
            string sql = @"
                    select t.id,
                            t.code,
                            t.name,
                            t.service_type_id,
                            t.tracking_network,
                            t.sorting_id,
                            t.price_list_id,
                            t.multiple_pieces,
                            t.volumetric_method,
                            t.volumetric_ratio,
                            t.support_site,
                            t.published,
                            t.position,
                            t.status,
                            t.memo,
                            t.create_user,
                            t.create_date,
                            t.modify_user,
                            t.modify_date
                        from t_express_model t order by nlssort(t.name,'NLS_SORT=SCHINESE_PINYIN_M')";
            // Every loader sends events in this order: Start, then Success or Failed, then Finish.
            // Start is raised outside the try block, so an exception thrown by the handler here
            // leaves the loader with no Failed or Finish event. An exception the handler throws on
            // Success is caught and reported as Failed.
            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // The property is assigned only if Query returns. If the query throws, the
                // previous table, possibly from an earlier load, stays cached, and only the
                // returned value becomes null.
                ExpressModel = DataRequest.Query(sql, LineSetting.Utils.DataColumnUtils.IsSelectedDefaultFalse);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                // Returns the table that was just stored, so the caller and the cache refer to the
                // same DataTable. The Finish event in finally still runs after this return.
                return ExpressModel;
            }
            catch (Exception ex)
            {
                // The exception is not rethrown. Only its message reaches the handler, and the
                // caller sees a null result.
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                // Finish is raised on every path through the try block, after Success or Failed.
                // ElapsedMilliseconds is the wall time from the stopwatch start to this point.
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载角色
        /// <summary>
        /// 加载角色
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadRole(object state = null)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            string loadItemName = Language.Get("Lang.Role");

            // Returns only roles with status 1, ordered by pinyin. The permission column comes
            // back exactly as stored.
            string sql = @"
            select t.id,
                    t.name,
                    t.description,
                    t.permission,
                    t.create_user,
                    t.create_date,
                    t.modify_user,
                    t.modify_date,
                    t.status
                from t_role t where status = 1 order by nlssort(t.name,'NLS_SORT=SCHINESE_PINYIN_M')";
            // Same Start, Success or Failed, Finish sequence as LoadExpressModel. The state
            // argument is never read, so callers can pass anything or nothing.
            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // If the query fails, the previous Role table stays in the property.
                Role = DataRequest.Query(sql, LineSetting.Utils.DataColumnUtils.IsSelectedDefaultFalse);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                return Role;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载组织
        /// <summary>
        /// 加载组织
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadOrganization(object state = null)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            string loadItemName = Language.Get("Lang.Organization");

            // Returns only organizations with status 1, ordered by name in pinyin order.
            string sql = @"
                select t.id,
                        t.name,
                        t.alias,
                        t.type,
                        t.address,
                        t.contact,
                        t.phone,
                        t.create_user,
                        t.create_date,
                        t.modify_user,
                        t.modify_date,
                        t.status,
                        t.memo
                    from t_organization t
                    where t.status = 1 order by nlssort(t.name,'NLS_SORT=SCHINESE_PINYIN_M')";
            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // If the query fails, the earlier Organization table is kept and null is returned.
                Organization = DataRequest.Query(sql, LineSetting.Utils.DataColumnUtils.IsSelectedDefaultFalse);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                return Organization;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载服务提供商
        /// <summary>
        /// 加载服务提供商
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadServiceProvider(object state = null)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            string loadItemName = Language.Get("Lang.ServiceProvider");

            // This query has no status filter, unlike roles and organizations, so every provider
            // row is cached, inactive ones included. Callers that need only active providers must
            // filter on the status column themselves.
            string sql = @"
                    select t.id,
                            t.name,
                            t.address,
                            t.contact,
                            t.phone,
                            t.account,
                            t.status,
                            t.memo
                    from t_service_provider t order by nlssort(name,'NLS_SORT=SCHINESE_PINYIN_M')";
            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // If the query fails, the previous ServiceProvider table is kept.
                ServiceProvider = DataRequest.Query(sql, LineSetting.Utils.DataColumnUtils.IsSelectedDefaultFalse);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                return ServiceProvider;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载补收类型
        /// <summary>
        /// 加载补收类型
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadReplenishmentType()
        {
            // Unlike most loaders here, this one takes no state parameter. Load reaches it through
            // a lambda, so the signature does not matter there.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            string loadItemName = Language.Get("Lang.ReplenishmentType");

            // Builds the list from the distinct type values in t_charge, not from a dedicated type
            // table. The result has a single column aliased TYPE. For example, charges typed A, B,
            // A give two rows, A and B, in pinyin order.
            string sql = @"select distinct(type) TYPE FROM t_charge order by nlssort(type,'NLS_SORT=SCHINESE_PINYIN_M')";
            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // If the query fails, the previous ReplenishmentType table stays cached.
                ReplenishmentType = DataRequest.Query(sql, LineSetting.Utils.DataColumnUtils.IsSelectedDefaultFalse);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                return ReplenishmentType;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载服务类型
        /// <summary>
        /// 加载服务类型
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadServiceType(object state = null)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            string loadItemName = Language.Get("Lang.ServiceType");

            // Returns only service types with status 1. Each row keeps service_provider_id, so a
            // caller can filter this table by a row from ServiceProvider.
            string sql = @"
                select t.id,
                        t.name,
                        t.create_user,
                        t.create_date,
                        t.modify_user,
                        t.modify_date,
                        t.status,
                        t.memo,
                        t.api_code,
                        t.service_provider_id
                    from t_service_type t
                    where status = 1 order by nlssort(t.name,'NLS_SORT=SCHINESE_PINYIN_M')";
            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // If the query fails, the earlier ServiceType table is kept.
                ServiceType = DataRequest.Query(sql, LineSetting.Utils.DataColumnUtils.IsSelectedDefaultFalse);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                return ServiceType;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载排序规则
        /// <summary>
        /// 加载排序规则
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadSortingRule(object state = null)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            string loadItemName = Language.Get("Lang.SortingRule");

            // Returns only sorting rules with status 1. The rule column is loaded as stored and is
            // not parsed here.
            string sql = @"
                select t.id,
                        t.name,
                        t.description,
                        t.rule,
                        t.status,
                        t.create_user,
                        t.create_date,
                        t.modify_user,
                        t.modify_date
                    from t_sorting_rule t
                    where t.status = 1 order by nlssort(t.name,'NLS_SORT=SCHINESE_PINYIN_M')";
            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // If the query fails, the previous SortingRule table is kept.
                SortingRule = DataRequest.Query(sql, LineSetting.Utils.DataColumnUtils.IsSelectedDefaultFalse);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                return SortingRule;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载价格表
        /// <summary>
        /// 加载价格
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadPrice(object state = null)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            string loadItemName = Language.Get("Lang.PriceList");

            // Reads t_price rows with type 1 and status 1. LoadSupplierCost runs the same query
            // with type 2, so both tables share one schema and differ only in that filter.
            string sql = @"
            select t.id,
                    t.name,
                    t.customs_fee,
                    t.fuel_fee,
                    t.discount,
                    t.create_user,
                    t.create_date,
                    t.modify_user,
                    t.modify_date,
                    t.status,
                    t.memo
                from t_price t
                where t.status = 1 and t.type=1 order by nlssort(t.name,'NLS_SORT=SCHINESE_PINYIN_M')";
            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // If the query fails, the previous Price table is kept.
                Price = DataRequest.Query(sql, LineSetting.Utils.DataColumnUtils.IsSelectedDefaultFalse);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                return Price;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载采购价表
        /// <summary>
        /// 加载采购价表
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadSupplierCost(object state = null)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            // This uses the same Lang.PriceList event name as LoadPrice, so LogHandler cannot tell
            // the two loads apart by name.
            string loadItemName = Language.Get("Lang.PriceList");

            // Same columns as LoadPrice but filtered on type 2. The result is stored in
            // SupplierCost, not Price.
            string sql = @"
            select t.id,
                    t.name,
                    t.customs_fee,
                    t.fuel_fee,
                    t.discount,
                    t.create_user,
                    t.create_date,
                    t.modify_user,
                    t.modify_date,
                    t.status,
                    t.memo
                from t_price t
                where t.status = 1 and t.type=2 order by nlssort(t.name,'NLS_SORT=SCHINESE_PINYIN_M')";
            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // Only a direct call reaches this line, because Load never queues this loader.
                SupplierCost = DataRequest.Query(sql, LineSetting.Utils.DataColumnUtils.IsSelectedDefaultFalse);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                return SupplierCost;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载币种
        /// <summary>
        /// 加载币种数据
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadCurrency(object state = null)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            string loadItemName = Language.Get("Lang.Currency");

            // Currencies are ordered by plain name comparison, not by pinyin as most other tables
            // are. The query has no status filter, and each row keeps its exchange_rate.
            string sql = "select t.name, t.exchange_rate from t_currency t order by t.name";
            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // If the query fails, the previous Currency table is kept.
                Currency = DataRequest.Query(sql, LineSetting.Utils.DataColumnUtils.IsSelectedDefaultFalse);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                return Currency;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载计划任务
        /// <summary>
        /// 加载计划任务
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadSchedule(object state = null)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            string loadItemName = Language.Get("Lang.Schedule");

            // Reads key/value pairs from t_config whose key starts with the literal text JOB.
            // followed by anything. Other configuration keys in the same table are left out, and
            // the rows have no defined order.
            string sql = "select t.key,t.value from t_config t where t.key like 'JOB.%'";
            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // If the query fails, the previous Schedule table is kept.
                Schedule = DataRequest.Query(sql, LineSetting.Utils.DataColumnUtils.IsSelectedDefaultFalse);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                return Schedule;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载用户
        /// <summary>
        /// 加载用户
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadUser(object state = null)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            string loadItemName = Language.Get("Lang.User");

            // Loads every user with no status filter, returning only the id, account, name and
            // creation date columns.
            string sql = @"select
                            u.id,
                            u.account,
                            u.name,
                            u.create_date
                            from t_user u
                            order by nlssort(u.name,'NLS_SORT=SCHINESE_PINYIN_M')";
            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // If the query fails, the previous User table is kept.
                User = DataRequest.Query(sql, LineSetting.Utils.DataColumnUtils.IsSelectedDefaultFalse);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                return User;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载客户
        /// <summary>
        /// 加载客户
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadClient(object state = null)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            string loadItemName = Language.Get("Lang.Client");

            // Clients are filtered on status 2, not on the status 1 the other tables use, and rows
            // with a null name are skipped. That keeps the pinyin name sort from placing nameless
            // rows in the list.
            string sql = @"
                    select u.id,
                           u.name,
                           u.create_date,
                           u.manager_name,
                           u.email,
                           u.mobile_phone,
                           u.source,
                           u.type,
                           u.settlement_mode,
                           u.settler_name,
                           u.qq,
                           u.wechat,
                           u.msn,
                           u.skype,
                           u.telephone,
                           u.fax,
                           u.feature,
                           u.credit_status,
                           u.credit_limit,
                           u.paydays,
                           u.create_user,
                           u.modify_user,
                           u.modify_date,
                           u.status,
                           u.memo,
                           u.print_pick,
                           u.auth_id
                      from t_client u
                     where u.status = 2  and u.name is not null
                     order by nlssort(u.name,'NLS_SORT=SCHINESE_PINYIN_M')";
            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // If the query fails, the previous Client table is kept.
                Client = DataRequest.Query(sql, LineSetting.Utils.DataColumnUtils.IsSelectedDefaultFalse);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                return Client;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载已接入的物流商
        /// <summary>
        /// 加载已接入的物流商
        /// </summary>
        /// <returns></returns>
        public static List<ServiceProviderConnectionMessage> LoadConnectedServiceProvider()
        {
            // This loader posts to the server instead of querying the database directly, so it
            // fails through HTTP errors or the response status rather than through SQL errors.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            string loadItemName = Language.Get("Lang.ServiceProvider");

            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {

                // Posts an empty body to the provider API path. The two trailing arguments are
                // passed to DataRequest.Post as they stand.
                var result = DataRequest.Post<List<ServiceProviderConnectionMessage>>("/data/config/privder/api", "", 300000, true);
                // Only the exact, case-sensitive string success counts as success. If result
                // itself is null, the Status read throws and the catch reports Failed with that
                // exception's message.
                if (result.Status == "success")
                {
                    // The list from the response replaces the cached one as it is. A success
                    // response therefore replaces the old list even when its Data is null.
                    ConnectedServiceProvider = result.Data;
                    Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                    return ConnectedServiceProvider;
                }

                // A response that is not success raises Failed with no message, and the previous
                // ConnectedServiceProvider list stays cached.
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed));

                return null;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载已接入的物流商的跟踪网络
        /// <summary>
        /// 加载已接入的物流商的跟踪网络
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static DataTable LoadConnectedTrackNetwrok()
        {
            // The Synchronized attribute on a static method locks on the DataCache type. Two calls
            // to this loader therefore run one at a time, but the lock does not block the other
            // loaders.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            string loadItemName = Language.Get("Lang.TrackingNetwork");
            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // The property is replaced before the request is made. While the request runs, and
                // after any failure, readers see this new table with its columns but few or no
                // rows, not the previously loaded one.
                ConnectedTrackNetwrok = new DataTable();
                ConnectedTrackNetwrok.Columns.Add("Name", typeof(string));
                ConnectedTrackNetwrok.Columns.Add("Website", typeof(string));
                // Each row starts with IsSelected false, so a bound list shows nothing checked
                // until the user makes a choice.
                ConnectedTrackNetwrok.Columns.Add("IsSelected", typeof(bool));
                // The response data is a dictionary that maps each network name (key) to its
                // website (value), which the loop below turns into rows.
                var result = DataRequest.Post<Dictionary<object, object>>("/data/config/tracking/network", "", 300000, true);
                if (result.Status == "success")
                {

                    // The array has one slot per returned network.
                    var trackingConfig = new StringEntry[result.Data.Count];
                    // The table always starts with a None placeholder row, so the server's entries
                    // begin at row index 1. For example, two returned networks produce three rows:
                    // None, then the two networks in the dictionary's enumeration order.
                    DataRow newRow0 = ConnectedTrackNetwrok.NewRow();
                    newRow0["IsSelected"] = false;
                    newRow0["Name"] = Language.Get("Lang.None");
                    newRow0["Website"] = Language.Get("Lang.None");
                    ConnectedTrackNetwrok.Rows.Add(newRow0);
                    // Each key and value goes through ToString before conversion. A null value
                    // throws here, and the catch then reports Failed while the property keeps the
                    // rows added up to that point.
                    foreach (var item in result.Data)
                    {
                        DataRow newRow = ConnectedTrackNetwrok.NewRow();
                        newRow["IsSelected"] = false;
                        newRow["Name"] = Converter.Convert<string>(item.Key.ToString());
                        newRow["Website"] = Converter.Convert<string>(item.Value.ToString());
                        ConnectedTrackNetwrok.Rows.Add(newRow);
                    }
                    Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                    // The value returned is the cached table passed through Converter.Convert,
                    // whereas the other loaders return their stored table directly.
                    return Converter.Convert<DataTable>(ConnectedTrackNetwrok);
                }
                // A response that is not success leaves the property holding the empty-column
                // table created above, not the table from an earlier load.
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed));
                return null;
            }
            catch (Exception ex)
            {
                // Because the property was already replaced, a failure here still leaves the
                // freshly created table cached, possibly with the None row and some network rows.
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载快件模板分组
        /// <summary>
        /// 快件模板分组
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadExpressModelGroup()
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            // Uses Lang.Grouping as the event name, so progress events for this load show under
            // that label.
            string loadItemName = Language.Get("Lang.Grouping");
            // Selects the distinct non-null express_model_group values from the same table
            // LoadExpressModel reads. For example, models grouped X, X, Y and one ungrouped give
            // two rows, X and Y.
            string sql = @" select distinct (t.express_model_group) name
                                         from t_express_model t
                                        where t.express_model_group is not null order by nlssort(t.express_model_group,'NLS_SORT=SCHINESE_PINYIN_M')";

            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // This is the only Query call that passes true as its second argument instead of
                // DataColumnUtils.IsSelectedDefaultFalse.
                ExpressModelGroup = DataRequest.Query(sql, true);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                return ExpressModelGroup;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载目的地
        /// <summary>
        /// 加载目的地
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadDestination()
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            // The event name comes from Lang.Des.
            string loadItemName = Language.Get("Lang.Des");
            // Returns only destinations with status 1. The postcode_expression and
            // phone_expression columns are loaded as stored and are not checked or compiled here.
            string sql = @"select t.id,t.name,t.postcode_expression,t.phone_expression,t.code,t.alias from t_des t where t.status = 1 order by nlssort(t.name,'NLS_SORT=SCHINESE_PINYIN_M')";

            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // Only a direct call fills Destination, because Load never queues this loader. If
                // the query fails, the previous table is kept.
                Destination = DataRequest.Query(sql, LineSetting.Utils.DataColumnUtils.IsSelectedDefaultFalse);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                return Destination;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion

        #region 加载订单跟踪
        /// <summary>
        /// 加载订单跟踪
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadOrderTrack()
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            string loadItemName = Language.Get("Lang.OrderTrack");
            // The where 1 = 1 clause filters nothing, so every tracking config row is returned,
            // whatever its tracking_status.
            string sql = @"select t.id, t.code, t.name, t.alias, t.tracking_status
                                  from t_tracking_config t
                                 where 1 = 1
                                 order by nlssort(t.name,'NLS_SORT=SCHINESE_PINYIN_M')";
            Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Start));
            try
            {
                // Only a direct call fills OrderTrack. If the query fails, the previous table is
                // kept and null is returned.
                OrderTrack = DataRequest.Query(sql, LineSetting.Utils.DataColumnUtils.IsSelectedDefaultFalse);
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Success));
                return OrderTrack;
            }
            catch (Exception ex)
            {
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Failed, ex.Message));
                return null;
            }
            finally
            {
                stopwatch.Stop();
                Info(new LoadingEvent(loadItemName, LoadingEvent.LoadingEventType.Finish, stopwatch.ElapsedMilliseconds));
            }
        }
        #endregion
    }
}
