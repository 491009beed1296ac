/*
 * Builds lookup lists of reference data such as express models, organizations, service providers,
 * prices, users, destinations and tracking codes, mostly as typed model lists and in a few cases
 * as DataTables. Most properties follow one path: when Cache is true they take a table from a
 * DataCache member, fall back to the matching DataCache.Load call when that is null or Cache is
 * false, then map each row through Converter.Convert into a model. When Optional is true, those
 * properties put a placeholder entry named by Language.Get("Lang.None") at index 0. A few
 * properties query the database directly through DataRequest, and Action and BankAccount are built
 * from fixed keys. Set Cache and Optional before reading a property, since every getter reads both
 * flags at the time of the call and stores nothing itself.
 */
using Core.Proxy;
using LineSetting.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LineSetting.Data
{
    /// <summary>
    /// Holds only the two flags; each property getter does all of its own loading and mapping on
    /// every read, so two reads of one property give two separate results for the list-building
    /// properties.
    /// </summary>
    public class DynamicDataProvider
    {
        /// <summary>
        /// Leaves Cache and Optional at false, so getters load fresh data and add no placeholder
        /// entry.
        /// </summary>
        public DynamicDataProvider()
        {
        }

        /// <summary>
        /// Sets only Optional; Cache stays false, so an instance made this way always calls the
        /// DataCache.Load methods rather than reading DataCache's stored tables.
        /// </summary>
        public DynamicDataProvider(bool option) => Optional = option;

        /// <summary>
        /// 是否缓存
        /// </summary>
        public bool Cache { get; set; }

        /// <summary>
        /// 增加可选项
        /// </summary>
        public bool Optional { get; set; }

        /// <summary>
        /// Queries the distinct non-null mark values of t_merged_cost directly, ignoring both Cache
        /// and Optional; each value becomes an entry with only Name set.
        /// </summary>
        public List<ExpressModel> CostLableType
        {
            get
            {
                var table = new DataTable();
                // The empty table created on the previous line is discarded here; only the query
                // result is used.
                table = DataRequest.Query(string.Format("SELECT distinct m.mark FROM t_merged_cost m where m.mark is not null"));
                // Unlike most properties here, a null query result is passed on as a null list
                // rather than an empty one, so callers must check for null.
                if (table == null)
                {
                    return null;
                }
                var list = new ExpressModel[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    list[i] = new ExpressModel
                    {
                        Name = Converter.Convert<string>(table.Rows[i]["MARK"])
                    };
                }
                return list.ToList();
            }
        }

        /// <summary>
        /// Reads the single t_config value stored under key 'cost.type' and turns each
        /// comma-separated part into an entry; Cache and Optional are not used. For example, a
        /// value of "A,B" gives two entries named "A" and "B", and "A,,B" gives three, the middle
        /// one empty.
        /// </summary>
        public List<ExpressModel> CostModel
        {
            get
            {
                DataTable table = null;
                // Split keeps empty parts and does not trim spaces, so " B" stays with its leading
                // space.
                string[] costTypes = DataRequest.QueryOne<string>(string.Format("select t.value from t_config t where t.key='cost.type'")).Split(new char[] { ',' });
                // The parts go through a one-column DataTable before becoming models, so this
                // getter ends in the same row-to-model loop as the others.
                table = new DataTable();
                table.Columns.Add("Name", typeof(string));
                foreach (var item in costTypes)
                {
                    DataRow newrow = table.NewRow();
                    newrow["Name"] = Converter.Convert<string>(item);
                    table.Rows.Add(newrow);
                }
                var list = new ExpressModel[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    list[i] = new ExpressModel
                    {
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"])
                    };
                }
                return list.ToList();
            }
        }
        /// <summary>
        /// Maps express model rows into models carrying Id, Code, Name and Status.
        /// </summary>
        public List<ExpressModel> ExpressModel
        {
            get
            {
                DataTable table = null;
                // With Cache on, the stored table is tried first; if it is still null, the code
                // below loads it instead. With Cache off, the load always runs.
                if (Cache)
                    table = DataCache.ExpressModel;

                if (table == null)
                    table = DataCache.LoadExpressModel();

                // The array is sized to the row count so that index i holds the model for row i;
                // it becomes a List only so the placeholder can be inserted.
                var list = new ExpressModel[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    list[i] = new ExpressModel
                    {
                        Id = Converter.Convert<int?>(table.Rows[i]["ID"]),
                        Code = Converter.Convert<string>(table.Rows[i]["CODE"]),
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                        Status = Converter.Convert<int?>(table.Rows[i]["STATUS"]),
                    };
                }
                var result = list.ToList();
                // The placeholder has only Name set, so Id, Code and Status stay null, which is
                // how a caller can tell it apart from a real row.
                if (Optional)
                {
                    result.Insert(0, new ExpressModel { Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the role table itself rather than mapped models, so callers bind or read its
        /// columns directly.
        /// </summary>
        public DataTable Role
        {
            get
            {
                DataTable table = null;
                if (Cache)
                    table = DataCache.Role;

                if (table == null)
                    table = DataCache.LoadRole();

                // With Optional off, the table is returned as obtained, so any change a caller
                // makes to it is made to that same table object.
                if (Optional)
                {
                    // The placeholder goes into a copy so the table obtained from DataCache is not
                    // altered; if that table is shared, inserting into it directly would leave an
                    // extra row in it for later readers.
                    table = table.Copy();
                    var newrow = table.NewRow();
                    newrow["NAME"] = Language.Get("Lang.None");
                    // InsertAt 0 puts the placeholder row first; its columns other than NAME keep
                    // the defaults NewRow gives them, which is DBNull for columns without a
                    // DefaultValue.
                    table.Rows.InsertAt(newrow, 0);
                }

                return table;
            }
        }
        /// <summary>
        /// Maps organization rows, including audit columns, into Organization models; Type and
        /// Status are read as non-nullable short values and the dates as non-nullable DateTime.
        /// </summary>
        public List<Organization> Organization
        {
            get
            {
                DataTable table = null;
                if (Cache)
                    table = DataCache.Organization;

                if (table == null)
                    table = DataCache.LoadOrganization();

                var list = new Organization[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    list[i] = new Organization
                    {
                        Id = Converter.Convert<int?>(table.Rows[i]["ID"]),
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                        Alias = Converter.Convert<string>(table.Rows[i]["ALIAS"]),
                        Type = Converter.Convert<short>(table.Rows[i]["TYPE"]),
                        Address = Converter.Convert<string>(table.Rows[i]["ADDRESS"]),
                        Contact = Converter.Convert<string>(table.Rows[i]["CONTACT"]),
                        Phone = Converter.Convert<string>(table.Rows[i]["PHONE"]),
                        CreateUser = Converter.Convert<string>(table.Rows[i]["CREATE_USER"]),
                        CreateDate = Converter.Convert<DateTime>(table.Rows[i]["CREATE_DATE"]),
                        ModifyUser = Converter.Convert<string>(table.Rows[i]["MODIFY_USER"]),
                        ModifyDate = Converter.Convert<DateTime>(table.Rows[i]["MODIFY_DATE"]),
                        Status = Converter.Convert<short>(table.Rows[i]["STATUS"]),
                        Memo = Converter.Convert<string>(table.Rows[i]["MEMO"])
                    };
                }
                var result = list.ToList();
                // The placeholder Organization sets only Name, so its Type keeps the short default
                // of 0.
                if (Optional)
                {
                    result.Insert(0, new Organization { Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }
        /// <summary>
        /// Filters organizations down to those whose Type is 3.
        /// </summary>
        public List<Organization> Site
        {
            get
            {
                // A new provider with default flags is used, so this always calls
                // DataCache.LoadOrganization whatever this instance's Cache is, and the inner list
                // has no placeholder; the placeholder is added once below, after filtering, so the
                // filter cannot drop it.
                var result = new DynamicDataProvider().Organization.Where(item => item.Type == 3).ToList();
                if (Optional)
                {
                    result.Insert(0, new Organization { Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }
        /// <summary>
        /// Maps service provider rows into models; Status is read here as a nullable short, unlike
        /// the non-nullable short used for organizations.
        /// </summary>
        public List<ServiceProvider> ServiceProvider
        {
            get
            {
                DataTable table = null;
                if (Cache)
                    table = DataCache.ServiceProvider;

                if (table == null)
                    table = DataCache.LoadServiceProvider();

                var list = new ServiceProvider[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    list[i] = new ServiceProvider
                    {
                        Id = Converter.Convert<int?>(table.Rows[i]["ID"]),
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                        Address = Converter.Convert<string>(table.Rows[i]["ADDRESS"]),
                        Contact = Converter.Convert<string>(table.Rows[i]["CONTACT"]),
                        Phone = Converter.Convert<string>(table.Rows[i]["PHONE"]),
                        Account = Converter.Convert<string>(table.Rows[i]["ACCOUNT"]),
                        Status = Converter.Convert<short?>(table.Rows[i]["STATUS"]),
                        Memo = Converter.Convert<string>(table.Rows[i]["MEMO"])
                    };
                }
                var result = list.ToList();
                if (Optional)
                {
                    result.Insert(0, new ServiceProvider { Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }

        /// <summary>
        /// Reads only the TYPE column; the models carry no Name, so the placeholder below sets Type
        /// to the localized "none" text instead.
        /// </summary>
        public List<ReplenishmentType> ReplenishmentType
        {
            get
            {
                DataTable table = null;
                if (Cache)
                    table = DataCache.ReplenishmentType;

                if (table == null)
                    table = DataCache.LoadReplenishmentType();

                var list = new ReplenishmentType[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    list[i] = new ReplenishmentType
                    {
                        Type = Converter.Convert<string>(table.Rows[i]["TYPE"])
                    };
                }
                var result = list.ToList();
                if (Optional)
                {
                    result.Insert(0, new ReplenishmentType { Type = Language.Get("Lang.None") });
                }
                return result;
            }
        }

        /// <summary>
        /// Maps service type rows, including API_CODE; MODIFY_DATE is read as a string here while
        /// CREATE_DATE is read as a DateTime.
        /// </summary>
        public List<ServiceType> ServiceType
        {
            get
            {
                DataTable table = null;
                if (Cache)
                    table = DataCache.ServiceType;

                if (table == null)
                    table = DataCache.LoadServiceType();

                var list = new ServiceType[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    list[i] = new ServiceType
                    {
                        Id = Converter.Convert<int?>(table.Rows[i]["ID"]),
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                        CreateUser = Converter.Convert<string>(table.Rows[i]["CREATE_USER"]),
                        CreateDate = Converter.Convert<DateTime>(table.Rows[i]["CREATE_DATE"]),
                        ModifyUser = Converter.Convert<string>(table.Rows[i]["MODIFY_USER"]),
                        ModifyDate = Converter.Convert<string>(table.Rows[i]["MODIFY_DATE"]),
                        Status = Converter.Convert<short>(table.Rows[i]["STATUS"]),
                        Memo = Converter.Convert<string>(table.Rows[i]["MEMO"]),
                        ApiCode = Converter.Convert<string>(table.Rows[i]["API_CODE"])
                    };
                }
                var result = list.ToList();
                if (Optional)
                {
                    result.Insert(0, new ServiceType { Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }

        /// <summary>
        /// Maps sorting rule rows, including the RULE and DESCRIPTION text; no Status column is
        /// read for these models.
        /// </summary>
        public List<SortingRule> SortingRule
        {
            get
            {
                DataTable table = null;
                if (Cache)
                    table = DataCache.SortingRule;

                if (table == null)
                    table = DataCache.LoadSortingRule();

                var list = new SortingRule[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    list[i] = new SortingRule
                    {
                        Id = Converter.Convert<int?>(table.Rows[i]["ID"]),
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                        Description = Converter.Convert<string>(table.Rows[i]["DESCRIPTION"]),
                        Rule = Converter.Convert<string>(table.Rows[i]["RULE"]),
                        CreateUser = Converter.Convert<string>(table.Rows[i]["CREATE_USER"]),
                        CreateDate = Converter.Convert<DateTime>(table.Rows[i]["CREATE_DATE"]),
                        ModifyUser = Converter.Convert<string>(table.Rows[i]["MODIFY_USER"]),
                        ModifyDate = Converter.Convert<DateTime>(table.Rows[i]["MODIFY_DATE"])
                    };
                }
                var result = list.ToList();
                if (Optional)
                {
                    result.Insert(0, new SortingRule { Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }

        /// <summary>
        /// Maps price rows, including the customs fee, fuel fee and discount as nullable decimals.
        /// </summary>
        public List<Price> Price
        {
            get
            {
                DataTable table = null;
                if (Cache)
                    table = DataCache.Price;

                if (table == null)
                    table = DataCache.LoadPrice();

                var list = new Price[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    list[i] = new Price
                    {
                        Id = Converter.Convert<int?>(table.Rows[i]["ID"]),
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                        CustomsFee = Converter.Convert<decimal?>(table.Rows[i]["CUSTOMS_FEE"]),
                        FuelFee = Converter.Convert<decimal?>(table.Rows[i]["FUEL_FEE"]),
                        Discount = Converter.Convert<decimal?>(table.Rows[i]["DISCOUNT"]),
                        CreateUser = Converter.Convert<string>(table.Rows[i]["CREATE_USER"]),
                        CreateDate = Converter.Convert<DateTime>(table.Rows[i]["CREATE_DATE"]),
                        ModifyUser = Converter.Convert<string>(table.Rows[i]["MODIFY_USER"]),
                        ModifyDate = Converter.Convert<DateTime>(table.Rows[i]["MODIFY_DATE"]),
                        Status = Converter.Convert<short>(table.Rows[i]["STATUS"]),
                        Memo = Converter.Convert<string>(table.Rows[i]["MEMO"])
                    };
                }
                var result = list.ToList();
                if (Optional)
                {
                    result.Insert(0, new Price { Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }
        /// <summary>
        /// Uses the same Price model and the same column mapping as Price but reads from the
        /// supplier cost table, so both lists have the same shape for callers.
        /// </summary>
        public List<Price> SupplierCost
        {
            get
            {
                DataTable table = null;
                if (Cache)
                    table = DataCache.SupplierCost;

                if (table == null)
                    table = DataCache.LoadSupplierCost();

                var list = new Price[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    list[i] = new Price
                    {
                        Id = Converter.Convert<int?>(table.Rows[i]["ID"]),
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                        CustomsFee = Converter.Convert<decimal?>(table.Rows[i]["CUSTOMS_FEE"]),
                        FuelFee = Converter.Convert<decimal?>(table.Rows[i]["FUEL_FEE"]),
                        Discount = Converter.Convert<decimal?>(table.Rows[i]["DISCOUNT"]),
                        CreateUser = Converter.Convert<string>(table.Rows[i]["CREATE_USER"]),
                        CreateDate = Converter.Convert<DateTime>(table.Rows[i]["CREATE_DATE"]),
                        ModifyUser = Converter.Convert<string>(table.Rows[i]["MODIFY_USER"]),
                        ModifyDate = Converter.Convert<DateTime>(table.Rows[i]["MODIFY_DATE"]),
                        Status = Converter.Convert<short>(table.Rows[i]["STATUS"]),
                        Memo = Converter.Convert<string>(table.Rows[i]["MEMO"])
                    };
                }
                var result = list.ToList();
                if (Optional)
                {
                    result.Insert(0, new Price { Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }

        /// <summary>
        /// Keeps only the currency name and its nullable exchange rate.
        /// </summary>
        public List<Currency> Currency
        {
            get
            {
                DataTable table = null;
                if (Cache)
                    table = DataCache.Currency;

                if (table == null)
                    table = DataCache.LoadCurrency();

                var list = new Currency[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    list[i] = new Currency
                    {
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                        ExchangeRate = Converter.Convert<decimal?>(table.Rows[i]["EXCHANGE_RATE"])
                    };
                }
                var result = list.ToList();
                if (Optional)
                {
                    result.Insert(0, new Currency { Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }

        /// <summary>
        /// Turns config rows into key, value and localized name entries, keeping only keys that
        /// have a translation.
        /// </summary>
        public List<KeyValueEntry> Schedule
        {
            get
            {
                DataTable table = null;
                if (Cache)
                    table = DataCache.Schedule;

                if (table == null)
                    table = DataCache.LoadSchedule();

                // A growing List is used instead of a presized array because rows can be skipped,
                // so the result may be shorter than the table.
                var result = new List<KeyValueEntry>();
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    var key = Converter.Convert<string>(table.Rows[i]["KEY"]);
                    var value = Converter.Convert<string>(table.Rows[i]["VALUE"]);
                    // The lookup key is built from the row's KEY; for example a KEY of "X" is
                    // looked up as "Lang.Enum.Config.X".
                    var name = Language.Get($"Lang.Enum.Config.{key}");
                    // A row whose lookup comes back null or empty is left out entirely, so adding
                    // a config key without its language entry hides that row.
                    if (!string.IsNullOrEmpty(name))
                    {
                        result.Add(new KeyValueEntry
                        {
                            Key = key,
                            Value = value,
                            Name = name
                        });
                    }
                }
                // The placeholder is inserted after filtering, so it is always first and has no
                // Key or Value.
                if (Optional)
                {
                    result.Insert(0, new KeyValueEntry { Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }

        /// <summary>
        /// Maps user rows into models with Id, Account and Name; Id is read as a string here, not
        /// an int.
        /// </summary>
        public List<User> User
        {
            get
            {
                DataTable table = null;
                if (Cache)
                    table = DataCache.User;

                if (table == null)
                    table = DataCache.LoadUser();

                var list = new User[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    list[i] = new User
                    {
                        Id = Converter.Convert<string>(table.Rows[i]["ID"]),
                        Account = Converter.Convert<string>(table.Rows[i]["ACCOUNT"]),
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"])
                    };
                }
                var result = list.ToList();
                if (Optional)
                {
                    // Id is set to null explicitly on the placeholder, so it is told apart from
                    // real users by its Id.
                    result.Insert(0, new User { Id = null, Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }
        /// <summary>
        /// Maps client rows into Customer models, keeping contact details, manager name and
        /// creation date.
        /// </summary>
        public List<Customer> Client
        {
            get
            {
                DataTable table = null;
                if (Cache)
                    table = DataCache.Client;

                if (table == null)
                    table = DataCache.LoadClient();

                var list = new Customer[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    list[i] = new Customer
                    {
                        Id = Converter.Convert<int?>(table.Rows[i]["ID"]),
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                        Email = Converter.Convert<string>(table.Rows[i]["EMAIL"]),
                        MobilePhone = Converter.Convert<string>(table.Rows[i]["MOBILE_PHONE"]),
                        ManagerName = Converter.Convert<string>(table.Rows[i]["MANAGER_NAME"]),
                        CreateDate = Converter.Convert<DateTime>(table.Rows[i]["CREATE_DATE"])
                    };
                }
                var result = list.ToList();
                if (Optional)
                {
                    result.Insert(0, new Customer { Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }

        /// <summary>
        /// The cache holds a ready list of connection messages rather than a DataTable, so no row
        /// mapping is done here.
        /// </summary>
        public List<ServiceProviderConnectionMessage> ConnectedServiceProvider
        {
            get
            {
                List<ServiceProviderConnectionMessage> result = null;
                if (Cache)
                    result = DataCache.ConnectedServiceProvider;

                if (result == null)
                    result = DataCache.LoadConnectedServiceProvider();

                // Unlike most properties, a null list from the load is returned as null, and no
                // placeholder is added to it.
                if (Optional && result != null)
                {
                    // ToList makes a new list so the placeholder is not inserted into the list
                    // held by DataCache; with Optional off, the list from DataCache is returned as
                    // it is.
                    result = result.ToList();
                    result.Insert(0, new ServiceProviderConnectionMessage { Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the cached or freshly loaded table as it is; Optional is not applied, so no
        /// placeholder row is ever added.
        /// </summary>
        public DataTable ConnectedTrackNetwrok
        {
            get
            {
                DataTable table = null;
                if (Cache)
                    table = DataCache.ConnectedTrackNetwrok;

                if (table == null)
                    table = DataCache.LoadConnectedTrackNetwrok();

                return table;
            }
        }

        /// <summary>
        /// Reads only group names, one entry per row.
        /// </summary>
        public List<StringEntry> ExpressModelGroup
        {
            get
            {
                DataTable table = null;
                if (Cache)
                    table = DataCache.ExpressModelGroup;

                if (table == null)
                    table = DataCache.LoadExpressModelGroup();

                var list = new StringEntry[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    list[i] = new StringEntry
                    {
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                    };
                }
                var result = list.ToList();
                if (Optional)
                {
                    result.Insert(0, new StringEntry { Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }

        /// <summary>
        /// Maps destination rows, keeping the postcode and phone expression strings along with code
        /// and alias.
        /// </summary>
        public List<Destination> Destination
        {
            get
            {
                DataTable table = null;
                if (Cache)
                    table = DataCache.Destination;

                if (table == null)
                    table = DataCache.LoadDestination();

                var list = new Destination[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    list[i] = new Destination
                    {
                        Id = Converter.Convert<int?>(table.Rows[i]["ID"]),
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                        PostcodeExpression = Converter.Convert<string>(table.Rows[i]["POSTCODE_EXPRESSION"]),
                        PhoneExpression = Converter.Convert<string>(table.Rows[i]["PHONE_EXPRESSION"]),
                        Code = Converter.Convert<string>(table.Rows[i]["CODE"]),
                        Alias = Converter.Convert<string>(table.Rows[i]["ALIAS"])
                    };
                }
                var result = list.ToList();
                if (Optional)
                {
                    result.Insert(0, new Destination { Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }

        /// <summary>
        /// Queries tracking config codes and names directly, ignoring Cache, and always puts a
        /// placeholder with an empty Value first, even when Optional is false.
        /// </summary>
        public List<StringEntry> TrackingConfig
        {
            get
            {
                var table = DataRequest.Query(@"select t.code,t.name from T_TRACKING_CONFIG t");
                // The array has one extra slot for the placeholder, so each row shifts up by one:
                // with 2 rows the array has length 3, row 0 goes to index 1 and row 1 to index 2.
                var list = new StringEntry[table.Rows.Count + 1];
                list[0] = new StringEntry { Value = "", Name = Language.Get("Lang.None") };
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    string value = Converter.Convert<string>(table.Rows[i]["CODE"]);
                    string name = Converter.Convert<string>(table.Rows[i]["NAME"]);
                    list[i + 1] = new StringEntry
                    {
                        Value = value,
                        Name = name
                    };
                }

                return list.ToList();
            }
        }
        /// <summary>
        /// Returns a fixed set of six action codes, each paired with a localized label; the list is
        /// not read from the database, and neither Cache nor Optional is used.
        /// </summary>
        public List<StringEntry> Action
        {
            get
            {
                var list = new List<StringEntry>
                {
                    new StringEntry("INBOUND", Language.Get("Lang.CheckIn")),
                    new StringEntry("OUTBOUND", Language.Get("Lang.CheckOut")),
                    new StringEntry("SEND", Language.Get("Lang.SiteSending")),
                    new StringEntry("RECEIVE", Language.Get("Lang.SiteReceiving")),
                    new StringEntry("INTERCEPT", Language.Get("Lang.OrderIntercept")),
                    new StringEntry("UNPAID", Language.Get("Lang.Arrears"))
                };
                return list;
            }
        }
        /// <summary>
        /// Follows the same pattern as Role, but for the order track table kept in
        /// DataCache.OrderTrack.
        /// </summary>
        public DataTable OrderTracks
        {
            get
            {
                DataTable table = null;
                if (Cache)
                {
                    table = DataCache.OrderTrack;
                }
                if (table == null)
                {
                    table = DataCache.LoadOrderTrack();
                }
                if (Optional)
                {
                    // Copying before the insert keeps the placeholder row out of the table
                    // obtained from DataCache; with Optional off, that table itself is returned.
                    table = table.Copy();
                    var newrow = table.NewRow();
                    newrow["NAME"] = Language.Get("Lang.None");
                    table.Rows.InsertAt(newrow, 0);
                }
                return table;
            }
        }

        /// <summary>
        /// Queries the tracking config table directly, newest first by create_date, and maps each
        /// row into an OrderTrack through its constructor; Cache and Optional are not used.
        /// </summary>
        public List<OrderTrack> OrderTracksList
        {
            get
            {
                // The where 1 = 1 clause filters nothing, and the interpolated string has no
                // placeholders, so the query text is fixed.
                var sql = $@"  select t.id, t.code, t.name, t.alias, t.tracking_status
                                  from t_tracking_config t
                                 where 1 = 1
                                 order by t.create_date desc";
                var table = DataRequest.Query(sql);
                var list = new OrderTrack[table.Rows.Count];
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    // The constructor arguments follow the selected column order: id, code, name,
                    // alias and tracking status.
                    list[i] = new OrderTrack(
                            Converter.Convert<int?>(table.Rows[i]["ID"])
                            , Converter.Convert<string>(table.Rows[i]["CODE"])
                            , Converter.Convert<string>(table.Rows[i]["NAME"])
                            , Converter.Convert<string>(table.Rows[i]["ALIAS"])
                            , Converter.Convert<int?>(table.Rows[i]["TRACKING_STATUS"])
                        );
                }
                return list.ToList();
            }
        }

        public List<StringEntry> BankAccount
        {
            get
            {
                // Builds thirteen entries whose Value and Name both come from numbered language
                // keys, so adding an account means adding both keys and a line here.
                var result = new StringEntry[]
                {
                    new StringEntry{Value = Language.Get("Lang.BankAccount.1"),Name= Language.Get("Lang.BankAccountName.1")},
                    new StringEntry{Value= Language.Get("Lang.BankAccount.2"),Name= Language.Get("Lang.BankAccountName.2")},
                    new StringEntry{Value= Language.Get("Lang.BankAccount.3"),Name= Language.Get("Lang.BankAccountName.3")},
                    new StringEntry{Value= Language.Get("Lang.BankAccount.4"),Name= Language.Get("Lang.BankAccountName.4")},
                    new StringEntry{Value= Language.Get("Lang.BankAccount.5"),Name= Language.Get("Lang.BankAccountName.5")},
                    new StringEntry{Value= Language.Get("Lang.BankAccount.6"),Name= Language.Get("Lang.BankAccountName.6")},
                    new StringEntry{Value= Language.Get("Lang.BankAccount.7"),Name= Language.Get("Lang.BankAccountName.7")},
                    new StringEntry{Value= Language.Get("Lang.BankAccount.8"),Name= Language.Get("Lang.BankAccountName.8")},
                    new StringEntry{Value= Language.Get("Lang.BankAccount.9"),Name= Language.Get("Lang.BankAccountName.9")},
                    new StringEntry{Value= Language.Get("Lang.BankAccount.10"),Name= Language.Get("Lang.BankAccountName.10")},
                    new StringEntry{Value= Language.Get("Lang.BankAccount.11"),Name= Language.Get("Lang.BankAccountName.11")},
                    new StringEntry{Value= Language.Get("Lang.BankAccount.12"),Name= Language.Get("Lang.BankAccountName.12")},
                    new StringEntry{Value= Language.Get("Lang.BankAccount.13"),Name= Language.Get("Lang.BankAccountName.13")}
                }.ToList();
                // The placeholder sets only Name, so its Value stays unset, unlike the
                // TrackingConfig placeholder, which uses an empty string.
                if (Optional)
                {
                    result.Insert(0, new StringEntry { Name = Language.Get("Lang.None") });
                }
                return result;
            }
        }
    }
}
