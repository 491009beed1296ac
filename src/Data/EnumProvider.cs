/*
 * Supplies lists of value and label pairs for choice controls. Each property getter builds a fresh
 * list of IntEntry or StringEntry items, where Value is a fixed code and Name comes from
 * Language.Get with a resource key. The only shared state is Optional: when it is true, most
 * getters put an entry holding just the Lang.None label in front, so set it before reading a list.
 * Lists are rebuilt on every read, so labels follow the language in effect at that moment and
 * callers may change the result freely. QuestionType differs from the rest because it reads its
 * entries from the database on each access instead of from a fixed array.
 */
using Core.Proxy;
using System.Collections.Generic;
using System.Linq;

namespace LineSetting.Data
{
    /// <summary>
    /// Holds no data besides Optional, and every list is computed when it is read. One instance can
    /// therefore serve several bindings, but all of them share one Optional setting. A screen that
    /// needs one list with the placeholder and another without it needs two instances.
    /// </summary>
    public class EnumProvider
    {
        /// <summary>
        /// Has two entries with 1 listed before 0, so the first real choice carries Value 1. With
        /// Optional true the result has three entries: the Lang.None placeholder at index 0, then 1
        /// at index 1, then 0 at index 2.
        /// </summary>
        public List<Models.IntEntry> CooperationState
        {
            get
            {
                // The array initializer fixes the display order. ToList copies it into a List so
                // that Insert below can grow it, which a fixed-size array would not allow.
                var source = new[]
                {
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Enum.CooperationState.1")},
                    new Models.IntEntry{ Value = 0, Name = Language.Get("Lang.Enum.CooperationState.0")},
                }.ToList();
                // Optional is read at call time, not at construction. Toggling it affects only
                // later reads, and lists already handed out keep their earlier shape.
                if (this.Optional)
                {
                    // The placeholder sets only Name, so its Value is whatever default the entry
                    // type gives. Its position at index 0 and its Lang.None label are what set it
                    // apart from the real codes.
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                // A new List is returned on every read. A caller that inserts or removes items
                // does not change what the next reader gets.
                return source;
            }
        }
        /// <summary>
        /// Has the same shape as CooperationState, with 1 before 0. The labels come from the
        /// Lang.Enum.AutoPay keys, not from keys named after this property, so a search for this
        /// list's resources has to look for AutoPay.
        /// </summary>
        public List<Models.IntEntry> Chargeback
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Enum.AutoPay.1")},
                    new Models.IntEntry{ Value = 0, Name = Language.Get("Lang.Enum.AutoPay.0")},
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Shared switch read by nearly every getter. It defaults to false, so unless it is set the
        /// lists hold only the real codes. PaymentMethod, CostCategory and CostLableType never read
        /// it.
        /// </summary>
        public bool Optional { get; set; }

        /// <summary>
        /// Holds ten integer codes from 3000 to 12000 in steps of 1000, each paired with a key that
        /// ends in ÷ and the same number. The entry at zero-based index k has Value 3000 + 1000·k;
        /// for example, index 2 holds 5000. With Optional true that entry moves to index k + 1.
        /// </summary>
        public List<Models.IntEntry> VolumetricMethod
        {
            get
            {
                var source = new[]
{
                    new Models.IntEntry{ Value = 3000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷3000")},
                    new Models.IntEntry{ Value = 4000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷4000")},
                    new Models.IntEntry{ Value = 5000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷5000")},
                    new Models.IntEntry{ Value = 6000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷6000")},
                    new Models.IntEntry{ Value = 7000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷7000")},
                    new Models.IntEntry{ Value = 8000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷8000")},
                    new Models.IntEntry{ Value = 9000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷9000")},
                    new Models.IntEntry{ Value = 10000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷10000")},
                    new Models.IntEntry{ Value = 11000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷11000")},
                    new Models.IntEntry{ Value = 12000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷12000")},
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }

        /// <summary>
        /// Holds fourteen string codes. Value is the literal code, and it also forms the key suffix
        /// (Lang.Enum.ActivityType.&lt;code&gt;). Each code must stay identical, character for
        /// character, in both places, or the label lookup and any stored value stop lining up.
        /// </summary>
        public List<Models.StringEntry> ActivityType
        {
            get
            {
                // The first four codes (BACK, REORDER, DISTORY, TEMPORARY) are the same values
                // OperationType offers, in the same order. A value picked from either list
                // therefore matches the other, even though the two lists read different resource
                // keys for their labels.
                var source = new[]
{
                    new Models.StringEntry{ Value = "BACK", Name = Language.Get("Lang.Enum.ActivityType.BACK")},
                    new Models.StringEntry{ Value = "REORDER", Name = Language.Get("Lang.Enum.ActivityType.REORDER")},
                    new Models.StringEntry{ Value = "DISTORY", Name = Language.Get("Lang.Enum.ActivityType.DISTORY")},
                    new Models.StringEntry{ Value = "TEMPORARY", Name = Language.Get("Lang.Enum.ActivityType.TEMPORARY")},
                    new Models.StringEntry{ Value = "IN", Name = Language.Get("Lang.Enum.ActivityType.IN")},
                    new Models.StringEntry{ Value = "NOYTEXISTS", Name = Language.Get("Lang.Enum.ActivityType.NOYTEXISTS")},
                    new Models.StringEntry{ Value = "OWERSIZED", Name = Language.Get("Lang.Enum.ActivityType.OWERSIZED")},
                    new Models.StringEntry{ Value = "MODEISTOP", Name = Language.Get("Lang.Enum.ActivityType.MODEISTOP")},
                    new Models.StringEntry{ Value = "ABNORMAL", Name = Language.Get("Lang.Enum.ActivityType.ABNORMAL")},
                    new Models.StringEntry{ Value = "SENDOUT", Name = Language.Get("Lang.Enum.ActivityType.SENDOUT")},
                    new Models.StringEntry{ Value = "SENDIN", Name = Language.Get("Lang.Enum.ActivityType.SENDIN")},
                    new Models.StringEntry{ Value = "OUT", Name = Language.Get("Lang.Enum.ActivityType.OUT")},
                    new Models.StringEntry{ Value = "INTERCEPT", Name = Language.Get("Lang.Enum.ActivityType.INTERCEPT")},
                    new Models.StringEntry{ Value = "ARREARS", Name = Language.Get("Lang.Enum.ActivityType.ARREARS")},
                }.ToList();
                if (this.Optional)
                {
                    // Only Name is set on this StringEntry placeholder, so its Value is the type's
                    // default and not any of the fourteen codes.
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Uses the same four codes as the start of ActivityType. Its labels come from keys such as
        /// Lang.Enum.OperationType.return and .ChangeOrder, whose suffixes differ from the codes,
        /// so here a key cannot be built from its code.
        /// </summary>
        public List<Models.StringEntry> OperationType
        {
            get
            {
                var source = new[]
{
                    new Models.StringEntry{ Value = "BACK", Name = Language.Get("Lang.Enum.OperationType.return")},
                    new Models.StringEntry{ Value = "REORDER", Name = Language.Get("Lang.Enum.OperationType.ChangeOrder")},
                    new Models.StringEntry{ Value = "DISTORY", Name = Language.Get("Lang.Enum.OperationType.Destruction")},
                    new Models.StringEntry{ Value = "TEMPORARY", Name = Language.Get("Lang.Enum.OperationType.TemporaryStorage")},
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds four lower-case string codes. C# string equality is case-sensitive, so a value
        /// such as "Order" would not match the entry "order".
        /// </summary>
        public List<Models.StringEntry> ApportionType
        {
            get
            {
                var source = new[]
{
                    new Models.StringEntry{ Value = "order", Name = Language.Get("Lang.Enum.ApportionType.order")},
                    new Models.StringEntry{ Value = "pieces", Name = Language.Get("Lang.Enum.ApportionType.pieces")},
                    new Models.StringEntry{ Value = "weight", Name = Language.Get("Lang.Enum.ApportionType.weight")},
                    new Models.StringEntry{ Value = "amount", Name = Language.Get("Lang.Enum.ApportionType.amount")},
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds ten entries whose Values are fixed non-English literal strings. These literals are
        /// the codes and stay the same whatever the UI language, while Name is localised. The
        /// labels span two key families, three under Lang.Enum.Compesation and seven under
        /// Lang.Enum.Indemnity, yet they form one list in the order written here.
        /// </summary>
        public List<Models.StringEntry> CompesationType
        {
            get
            {
                var source = new[]
{
                    new Models.StringEntry{ Value = "退款-其他", Name = Language.Get("Lang.Enum.Compesation.Other")},
                    new Models.StringEntry{ Value = "退款-主营", Name = Language.Get("Lang.Enum.Compesation.Main")},
                    new Models.StringEntry{ Value = "退款-非主营", Name = Language.Get("Lang.Enum.Compesation.NonMain")},
                    new Models.StringEntry{ Value = "赔款-丢件", Name = Language.Get("Lang.Enum.Indemnity.Lost")},
                    new Models.StringEntry{ Value = "赔款-破损", Name = Language.Get("Lang.Enum.Indemnity.Damaged")},
                    new Models.StringEntry{ Value = "赔款-延误", Name = Language.Get("Lang.Enum.Indemnity.Delay")},
                    new Models.StringEntry{ Value = "赔款-退运", Name = Language.Get("Lang.Enum.Indemnity.ReturnShipping")},
                    new Models.StringEntry{ Value = "赔款-其他", Name = Language.Get("Lang.Enum.Indemnity.Other")},
                    new Models.StringEntry{ Value = "赔款-仓库操作失误", Name = Language.Get("Lang.Enum.Indemnity.WarehouseOperationError")},
                    new Models.StringEntry{ Value = "赔款-1103", Name = Language.Get("Lang.Enum.Indemnity.1103")},
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds codes 1, 2 and 3 in ascending order. No real entry has code 0, so with Optional
        /// false a Value of 0 matches nothing in this list.
        /// </summary>
        public List<Models.IntEntry> OrganizationType
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Enum.OrganizationType.1") },
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Enum.OrganizationType.2") },
                    new Models.IntEntry{ Value = 3, Name = Language.Get("Lang.Enum.OrganizationType.3") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Lists two codes, 0 then 1, with labels from the Lang.Status.Default keys. PayStatus
        /// builds an identical list from the same keys, so both properties show the same text.
        /// </summary>
        public List<Models.IntEntry> Status
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry{ Value = 0, Name = Language.Get("Lang.Status.Default.0") },
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Status.Default.1") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds the string codes Record and NoRecord. Each code matches its key suffix exactly, so
        /// the casing has to stay as written.
        /// </summary>
        public List<Models.StringEntry> BusinessRecord
        {
            get
            {
                var source = new[]
                {
                    new Models.StringEntry{ Value = "Record", Name = Language.Get("Lang.Enum.BusinessRecord.Record") },
                    new Models.StringEntry{ Value = "NoRecord", Name = Language.Get("Lang.Enum.BusinessRecord.NoRecord") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Has the same content as Status: the same two codes and the same keys. Each getter has
        /// its own array, so editing the entries here leaves Status unchanged.
        /// </summary>
        public List<Models.IntEntry> PayStatus
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry{ Value = 0, Name = Language.Get("Lang.Status.Default.0") },
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Status.Default.1") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Unlike the other lists, this one reads its entries from the database on every access.
        /// The query returns each distinct type value in t_order_check as Name, with an empty
        /// string in the value column. Nothing is kept between reads, so each read costs a query
        /// and reflects the rows present at that moment. An empty table gives an empty list, or
        /// only the placeholder when Optional is true.
        /// </summary>
        public List<Models.IntEntry> QuestionType
        {
            get
            {
                // DataRequest.QueryList decides how the Name and value columns map onto IntEntry.
                // The Names are raw column values that never pass through Language.Get, so they
                // appear untranslated. The SQL has no ORDER BY, so row order is whatever the
                // database returns. ToList gives a List, which Insert below needs.
                List<Models.IntEntry> source = DataRequest.QueryList<Models.IntEntry>(@"select distinct(o.type) Name,'' value from t_order_check o").ToList();
                if (this.Optional)
                {
                    // Only the placeholder label is translated, and it is placed ahead of the
                    // database rows.
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }

                return source;
            }
        }

        /// <summary>
        /// Holds two codes, 0 then 1, with labels from the Lang.Status.OrderCheck keys.
        /// </summary>
        public List<Models.IntEntry> OrderCheckStatus
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry{ Value = 0, Name = Language.Get("Lang.Status.OrderCheck.0") },
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Status.OrderCheck.1") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }

        /// <summary>
        /// Lists 0 then 1 under the Lang.Status.IsQuestion keys. Like the other two-state lists
        /// here, 0 comes first, so with Optional true code 0 is at index 1.
        /// </summary>
        public List<Models.IntEntry> IsQuestion
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry{ Value = 0, Name = Language.Get("Lang.Status.IsQuestion.0") },
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Status.IsQuestion.1") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds four consecutive codes, 0 to 3, in ascending order. Without the placeholder, code
        /// n is at index n; with Optional true it is at index n + 1, so code 3 lands at index 4.
        /// </summary>
        public List<Models.IntEntry> OrderReturnStatus
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry{ Value = 0, Name = Language.Get("Lang.Status.OrderReturn.0") },
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Status.OrderReturn.1") },
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Status.OrderReturn.2") },
                    new Models.IntEntry{ Value = 3, Name = Language.Get("Lang.Status.OrderReturn.3") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds codes 0 and 1, with labels from the Lang.Enum.Gender keys.
        /// </summary>
        public List<Models.IntEntry> Gender
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry { Value = 0, Name = Language.Get("Lang.Enum.Gender.0") },
                    new Models.IntEntry { Value = 1, Name = Language.Get("Lang.Enum.Gender.1") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds codes 1 to 3, and no real entry uses 0. Code n is at index n − 1, or at index n
        /// when the placeholder is present.
        /// </summary>
        public List<Models.IntEntry> InvoiceType
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry { Value = 1, Name = Language.Get("Lang.Enum.InvoiceType.1") },
                    new Models.IntEntry { Value = 2, Name = Language.Get("Lang.Enum.InvoiceType.2") },
                    new Models.IntEntry { Value = 3, Name = Language.Get("Lang.Enum.InvoiceType.3") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Offers only codes 0 and 2. Code 1 is not listed, so a record holding 1 finds no matching
        /// entry in this list.
        /// </summary>
        public List<Models.IntEntry> ClientStatus
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry { Value = 0, Name = Language.Get("Lang.Status.Client.0") },
                    new Models.IntEntry { Value = 2, Name = Language.Get("Lang.Status.Client.2") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds codes 1 to 3 with labels from the Lang.Enum.ClientSource keys, and no 0 entry.
        /// </summary>
        public List<Models.IntEntry> ClientSource
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry { Value = 1, Name = Language.Get("Lang.Enum.ClientSource.1") },
                    new Models.IntEntry { Value = 2, Name = Language.Get("Lang.Enum.ClientSource.2") },
                    new Models.IntEntry { Value = 3, Name = Language.Get("Lang.Enum.ClientSource.3") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds the upper-case string codes INDIVIDUAL and COMPANY, each also used as its key
        /// suffix.
        /// </summary>
        public List<Models.StringEntry> ClientType
        {
            get
            {
                var source = new[]
                {
                    new Models.StringEntry{ Value = "INDIVIDUAL", Name = Language.Get("Lang.Enum.ClientType.INDIVIDUAL") },
                    new Models.StringEntry{ Value = "COMPANY", Name = Language.Get("Lang.Enum.ClientType.COMPANY") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds five string codes, from CASH through MONTHLY, in the order written. HALF-MONTH
        /// contains a hyphen, which appears in both the Value and the key.
        /// </summary>
        public List<Models.StringEntry> BillingMode
        {
            get
            {
                var source = new[]
                {
                    new Models.StringEntry{ Value = "CASH", Name = Language.Get("Lang.Enum.BillingMode.CASH") },
                    new Models.StringEntry{ Value = "DAY", Name = Language.Get("Lang.Enum.BillingMode.DAY") },
                    new Models.StringEntry{ Value = "WEEKLY", Name = Language.Get("Lang.Enum.BillingMode.WEEKLY") },
                    new Models.StringEntry{ Value = "HALF-MONTH", Name = Language.Get("Lang.Enum.BillingMode.HALF-MONTH") },
                    new Models.StringEntry{ Value = "MONTHLY", Name = Language.Get("Lang.Enum.BillingMode.MONTHLY") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds codes 0 and 1, with labels from the Lang.Enum.VolumetricType keys.
        /// </summary>
        public List<Models.IntEntry> VolumetricType
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry { Value = 0, Name = Language.Get("Lang.Enum.VolumetricType.0") },
                    new Models.IntEntry { Value = 1, Name = Language.Get("Lang.Enum.VolumetricType.1") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Uses the same ten codes as VolumetricMethod, 3000 to 12000 in steps of 1000. Its labels
        /// come from the Lang.Enum.VolumetriLineSettingethod keys, so the same Value can show
        /// different text in the two lists if the resources differ. Editing one list leaves the
        /// other unchanged.
        /// </summary>
        public List<Models.IntEntry> VolumetriLineSettingethod
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry{ Value = 3000, Name = Language.Get("Lang.Enum.VolumetriLineSettingethod.÷3000")},
                    new Models.IntEntry{ Value = 4000, Name = Language.Get("Lang.Enum.VolumetriLineSettingethod.÷4000")},
                    new Models.IntEntry{ Value = 5000, Name = Language.Get("Lang.Enum.VolumetriLineSettingethod.÷5000")},
                    new Models.IntEntry{ Value = 6000, Name = Language.Get("Lang.Enum.VolumetriLineSettingethod.÷6000")},
                    new Models.IntEntry{ Value = 7000, Name = Language.Get("Lang.Enum.VolumetriLineSettingethod.÷7000")},
                    new Models.IntEntry{ Value = 8000, Name = Language.Get("Lang.Enum.VolumetriLineSettingethod.÷8000")},
                    new Models.IntEntry{ Value = 9000, Name = Language.Get("Lang.Enum.VolumetriLineSettingethod.÷9000")},
                    new Models.IntEntry{ Value = 10000, Name = Language.Get("Lang.Enum.VolumetriLineSettingethod.÷10000")},
                    new Models.IntEntry{ Value = 11000, Name = Language.Get("Lang.Enum.VolumetriLineSettingethod.÷11000")},
                    new Models.IntEntry{ Value = 12000, Name = Language.Get("Lang.Enum.VolumetriLineSettingethod.÷12000")},
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds codes 1 and 2, with labels from the Lang.Status.User keys, and no 0 entry.
        /// </summary>
        public List<Models.IntEntry> UserStatus
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Status.User.1") },
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Status.User.2") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }

        /// <summary>
        /// Displays in the order 0, 1, 3, 2 rather than numeric order, because the array order is
        /// kept as written. Code 3 shows third and code 2 last. With Optional true they move to
        /// indices 1 to 4, so code 2 lands at index 4.
        /// </summary>
        public List<Models.IntEntry> PriceType
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry{ Value = 0, Name = Language.Get("Lang.Enum.PriceType.0") },
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Enum.PriceType.1") },
                    new Models.IntEntry{ Value = 3, Name = Language.Get("Lang.Enum.PriceType.3") },
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Enum.PriceType.2") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }

        /// <summary>
        /// Values are fixed non-English literal strings and are kept as written, while Name is
        /// localised from Lang.BusinessDate, Lang.EntryAndExitDate and Lang.SignDate. A caller that
        /// matches on Value must use these exact literals whatever the UI language.
        /// </summary>
        public List<Models.StringEntry> DateType
        {
            get
            {
                var source = new[]
{
                    new Models.StringEntry{ Value = "业务日期", Name = Language.Get("Lang.BusinessDate")},
                    new Models.StringEntry{ Value = "出库日期", Name = Language.Get("Lang.EntryAndExitDate")},
                    new Models.StringEntry{ Value = "签收日期", Name = Language.Get("Lang.SignDate")},
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }

        /// <summary>
        /// Holds fifteen codes with gaps: 10–12, 20–22, 30, 41–45, 50, 60 and 70. A code outside
        /// this set, such as 40, finds no entry. A code's index cannot be worked out from its
        /// number: code 41 is at index 7, or index 8 with Optional true.
        /// </summary>
        public List<Models.IntEntry> OrderStatus
        {
            get
            {
                var source = new[]
{
                    new Models.IntEntry{ Value = 10, Name = Language.Get("Lang.Status.Order.10")},
                    new Models.IntEntry{ Value = 11, Name = Language.Get("Lang.Status.Order.11")},
                    new Models.IntEntry{ Value = 12, Name = Language.Get("Lang.Status.Order.12")},
                    new Models.IntEntry{ Value = 20, Name = Language.Get("Lang.Status.Order.20")},
                    new Models.IntEntry{ Value = 21, Name = Language.Get("Lang.Status.Order.21")},
                    new Models.IntEntry{ Value = 22, Name = Language.Get("Lang.Status.Order.22")},
                    new Models.IntEntry{ Value = 30, Name = Language.Get("Lang.Status.Order.30")},
                    new Models.IntEntry{ Value = 41, Name = Language.Get("Lang.Status.Order.41")},
                    new Models.IntEntry{ Value = 42, Name = Language.Get("Lang.Status.Order.42")},
                    new Models.IntEntry{ Value = 43, Name = Language.Get("Lang.Status.Order.43")},
                    new Models.IntEntry{ Value = 44, Name = Language.Get("Lang.Status.Order.44")},
                    new Models.IntEntry{ Value = 45, Name = Language.Get("Lang.Status.Order.45")},
                    new Models.IntEntry{ Value = 50, Name = Language.Get("Lang.Status.Order.50")},
                    new Models.IntEntry{ Value = 60, Name = Language.Get("Lang.Status.Order.60")},
                    new Models.IntEntry{ Value = 70, Name = Language.Get("Lang.Status.Order.70")},
                }.ToList();



                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }

        /// <summary>
        /// Holds codes 1 and 2, with labels from the Lang.Status.OrderCollection keys.
        /// </summary>
        public List<Models.IntEntry> OrderCollectionStatus
        {
            get
            {
                var source = new[]
{
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Status.OrderCollection.1")},
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Status.OrderCollection.2")},
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Never gets the Lang.None placeholder, because Optional is not read here. The result
        /// always has exactly two entries, 0 and 1, whatever Optional is set to.
        /// </summary>
        public List<Models.IntEntry> PaymentMethod
        {
            get
            {
                var source = new[]
{
                    new Models.IntEntry{ Value = 0, Name = Language.Get("Lang.Enum.PaymentMethod.0")},
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Enum.PaymentMethod.1")},
                }.ToList();
                return source;
            }
        }
        /// <summary>
        /// Holds six codes: 1, 2, 3, 5, 6 and 7, with 4 not listed. Labels come from the
        /// Lang.Type.InputType keys, a different family from the Lang.Enum.InputType keys used by
        /// InputDataType.
        /// </summary>
        public List<Models.IntEntry> InputType
        {
            get
            {

                var source = new[]
{
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Type.InputType.1")},
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Type.InputType.2")},
                    new Models.IntEntry{ Value = 3, Name = Language.Get("Lang.Type.InputType.3")},
                    new Models.IntEntry{ Value = 5, Name = Language.Get("Lang.Type.InputType.5")},
                    new Models.IntEntry{ Value = 6, Name = Language.Get("Lang.Type.InputType.6")},
                    new Models.IntEntry{ Value = 7, Name = Language.Get("Lang.Type.InputType.7")},

                }.ToList();

                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds twenty-nine codes from 21 to 99 in ascending order. There are no codes in the 50s
        /// or 80s, and in each tens group the codes run upward with gaps. Only codes in this table
        /// have a label.
        /// </summary>
        public List<Models.IntEntry> TrackStatus
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry{ Value = 21, Name = Language.Get("Lang.Status.Track.21") },
                    new Models.IntEntry{ Value = 22, Name = Language.Get("Lang.Status.Track.22") },
                    new Models.IntEntry{ Value = 23, Name = Language.Get("Lang.Status.Track.23") },
                    new Models.IntEntry{ Value = 29, Name = Language.Get("Lang.Status.Track.29") },
                    new Models.IntEntry{ Value = 30, Name = Language.Get("Lang.Status.Track.30") },
                    new Models.IntEntry{ Value = 31, Name = Language.Get("Lang.Status.Track.31") },
                    new Models.IntEntry{ Value = 32, Name = Language.Get("Lang.Status.Track.32") },
                    new Models.IntEntry{ Value = 39, Name = Language.Get("Lang.Status.Track.39") },
                    new Models.IntEntry{ Value = 40, Name = Language.Get("Lang.Status.Track.40") },
                    new Models.IntEntry{ Value = 41, Name = Language.Get("Lang.Status.Track.41") },
                    new Models.IntEntry{ Value = 42, Name = Language.Get("Lang.Status.Track.42") },
                    new Models.IntEntry{ Value = 43, Name = Language.Get("Lang.Status.Track.43") },
                    new Models.IntEntry{ Value = 44, Name = Language.Get("Lang.Status.Track.44") },
                    new Models.IntEntry{ Value = 49, Name = Language.Get("Lang.Status.Track.49") },
                    new Models.IntEntry{ Value = 60, Name = Language.Get("Lang.Status.Track.60") },
                    new Models.IntEntry{ Value = 61, Name = Language.Get("Lang.Status.Track.61") },
                    new Models.IntEntry{ Value = 62, Name = Language.Get("Lang.Status.Track.62") },
                    new Models.IntEntry{ Value = 63, Name = Language.Get("Lang.Status.Track.63") },
                    new Models.IntEntry{ Value = 69, Name = Language.Get("Lang.Status.Track.69") },
                    new Models.IntEntry{ Value = 71, Name = Language.Get("Lang.Status.Track.71") },
                    new Models.IntEntry{ Value = 72, Name = Language.Get("Lang.Status.Track.72") },
                    new Models.IntEntry{ Value = 73, Name = Language.Get("Lang.Status.Track.73") },
                    new Models.IntEntry{ Value = 74, Name = Language.Get("Lang.Status.Track.74") },
                    new Models.IntEntry{ Value = 79, Name = Language.Get("Lang.Status.Track.79") },
                    new Models.IntEntry{ Value = 91, Name = Language.Get("Lang.Status.Track.91") },
                    new Models.IntEntry{ Value = 92, Name = Language.Get("Lang.Status.Track.92") },
                    new Models.IntEntry{ Value = 93, Name = Language.Get("Lang.Status.Track.93") },
                    new Models.IntEntry{ Value = 98, Name = Language.Get("Lang.Status.Track.98") },
                    new Models.IntEntry{ Value = 99, Name = Language.Get("Lang.Status.Track.99") },
                }.ToList();
                // The placeholder goes in front of code 21, so with Optional true code 21 is at
                // index 1 and code 99 is at index 29.
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds four upper-case string codes. MAIN_ORDER contains an underscore, and the Value and
        /// the key suffix are spelled the same.
        /// </summary>
        public List<Models.StringEntry> LabelType
        {
            get
            {
                var source = new[]
{
                    new Models.StringEntry{ Value = "ORDER", Name = Language.Get("Lang.Enum.Label.ORDER")},
                    new Models.StringEntry{ Value = "PICKING", Name = Language.Get("Lang.Enum.Label.PICKING")},
                    new Models.StringEntry{ Value = "INVOICE", Name = Language.Get("Lang.Enum.Label.INVOICE")},
                    new Models.StringEntry{ Value = "MAIN_ORDER", Name = Language.Get("Lang.Enum.Label.MAIN_ORDER")}
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds codes 0 to 2, with labels from the general keys Lang.File, Lang.Package and
        /// Lang.Backpack rather than a Lang.Enum family. Changing those keys therefore affects any
        /// other lookup of the same keys.
        /// </summary>
        public List<Models.IntEntry> GoodsType
        {
            get
            {
                var source = new[]
{
                    new Models.IntEntry{ Value = 0, Name = Language.Get("Lang.File")},
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Package")},
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Backpack")}
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds codes 1 and 2 under Lang.Status.SiteForwarding.SendStatus. ReceiveStatus and
        /// ReceiveResult use the same two codes with their own key families, so a Value of 1 reads
        /// differently depending on the list it came from.
        /// </summary>
        public List<Models.IntEntry> SendStatus
        {
            get
            {
                var source = new[]
{
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Status.SiteForwarding.SendStatus.1")},
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Status.SiteForwarding.SendStatus.2")}
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds codes 1 and 2 with Lang.Status.SiteForwarding.ReceiveStatus labels. This is a
        /// separate array from SendStatus, so the two lists can be changed independently.
        /// </summary>
        public List<Models.IntEntry> ReceiveStatus
        {
            get
            {
                var source = new[]
{
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Status.SiteForwarding.ReceiveStatus.1")},
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Status.SiteForwarding.ReceiveStatus.2")}
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }

        /// <summary>
        /// Holds codes 1 and 2 with Lang.Status.SiteForwarding.ReceiveResult labels. The codes
        /// match SendStatus and ReceiveStatus, but the text comes from this key family only.
        /// </summary>
        public List<Models.IntEntry> ReceiveResult
        {
            get
            {
                var source = new[]
{
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Status.SiteForwarding.ReceiveResult.1")},
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Status.SiteForwarding.ReceiveResult.2")}
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }

        /// <summary>
        /// Holds six string codes in alphabetical order, from Date to Text. The keys use the
        /// Lang.Enum.InputType prefix, not a prefix named after this property.
        /// </summary>
        public List<Models.StringEntry> InputDataType
        {
            get
            {
                var source = new[]
                {
                    new Models.StringEntry{ Value = "Date", Name = Language.Get("Lang.Enum.InputType.Date") },
                    new Models.StringEntry{ Value = "Dictionary", Name = Language.Get("Lang.Enum.InputType.Dictionary") },
                    new Models.StringEntry{ Value = "Enum", Name = Language.Get("Lang.Enum.InputType.Enum") },
                    new Models.StringEntry{ Value = "In", Name = Language.Get("Lang.Enum.InputType.In") },
                    new Models.StringEntry{ Value = "Number", Name = Language.Get("Lang.Enum.InputType.Number") },
                    new Models.StringEntry{ Value = "Text", Name = Language.Get("Lang.Enum.InputType.Text") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }

        /// <summary>
        /// Holds numeric codes stored as strings, "0" to "4". Because Value is a string, a caller
        /// holding an integer must convert it before comparing. The key suffixes are words such as
        /// Cash and Transfer, not the codes.
        /// </summary>
        public List<Models.StringEntry> PaymentType
        {
            get
            {
                var source = new[]
                {
                    new Models.StringEntry{ Value = "0", Name = Language.Get("Lang.Enum.PaymentType.Cash") },
                    new Models.StringEntry{ Value = "1", Name = Language.Get("Lang.Enum.PaymentType.Transfer") },
                    new Models.StringEntry{ Value = "2", Name = Language.Get("Lang.Enum.PaymentType.Network") },
                    new Models.StringEntry{ Value = "3", Name = Language.Get("Lang.Enum.PaymentType.WriteOff") },
                    new Models.StringEntry{ Value = "4", Name = Language.Get("Lang.Enum.PaymentType.Other") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }

        /// <summary>
        /// Holds the string codes "0" and "1", with labels from the Lang.Status.PaymentStatus keys.
        /// </summary>
        public List<Models.StringEntry> PaymentStatus
        {
            get
            {
                var source = new[]
                {
                    new Models.StringEntry{ Value = "0", Name = Language.Get("Lang.Status.PaymentStatus.0") },
                    new Models.StringEntry{ Value = "1", Name = Language.Get("Lang.Status.PaymentStatus.1") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Lists its codes in the order "0", "100", "1", "2". "100" sits second even though it is
        /// the largest number, because the array order is kept. As strings, these codes sort by
        /// text, not by number.
        /// </summary>
        public List<Models.StringEntry> BillStatus
        {
            get
            {
                var source = new[]
                {
                    new Models.StringEntry{ Value = "0", Name = Language.Get("Lang.Status.BillStatus.0") },
                    new Models.StringEntry{ Value = "100", Name = Language.Get("Lang.Status.BillStatus.100") },
                    new Models.StringEntry{ Value = "1", Name = Language.Get("Lang.Status.BillStatus.1") },
                    new Models.StringEntry{ Value = "2", Name = Language.Get("Lang.Status.BillStatus.2") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }

        /// <summary>
        /// Holds two codes, "1" and "2". The label for "1" reuses Lang.Status.BillStatus.1 from
        /// BillStatus, while "2" reads Lang.Status.SBillStatus.2 from a different key family, so
        /// its text can differ from BillStatus's "2".
        /// </summary>
        public List<Models.StringEntry> TostBillStatus
        {
            get
            {
                var source = new[]
                {
                    new Models.StringEntry{ Value = "1", Name = Language.Get("Lang.Status.BillStatus.1") },
                    new Models.StringEntry{ Value = "2", Name = Language.Get("Lang.Status.SBillStatus.2") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds the codes "0" to "2", with labels from the general keys Lang.WaybillNumber,
        /// Lang.TransportNumber and Lang.ReferenceNo.
        /// </summary>
        public List<Models.StringEntry> MatchingMethod
        {
            get
            {
                var source = new[]
                {
                    new Models.StringEntry{ Value = "0", Name = Language.Get("Lang.WaybillNumber") },
                    new Models.StringEntry{ Value = "1", Name = Language.Get("Lang.TransportNumber") },
                    new Models.StringEntry{ Value = "2", Name = Language.Get("Lang.ReferenceNo") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds the codes "1" and "2", with labels from Lang.MonthlyAndWeeklyBill and
        /// Lang.ExCreditsBill.
        /// </summary>
        public List<Models.StringEntry> BillType
        {
            get
            {
                var source = new[]
                {
                    new Models.StringEntry{ Value = "1", Name = Language.Get("Lang.MonthlyAndWeeklyBill")},
                    new Models.StringEntry{ Value = "2", Name = Language.Get("Lang.ExCreditsBill")},
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Each Value is the resource key itself, so the code is the untranslated key and Name is
        /// its translation. Optional is not read, so this list never has a placeholder.
        /// </summary>
        public List<Models.StringEntry> CostCategory
        {
            get
            {
                var source = new[]
                {
                    new Models.StringEntry{ Value = "Lang.Enum.CostCategory.0", Name = Language.Get("Lang.Enum.CostCategory.0") },
                    new Models.StringEntry{ Value = "Lang.Enum.CostCategory.1", Name = Language.Get("Lang.Enum.CostCategory.1") },
                }.ToList();
                return source;
            }
        }
        /// <summary>
        /// Holds a single entry with Value "1". Optional is ignored, so the list always has exactly
        /// one item.
        /// </summary>
        public List<Models.StringEntry> CostLableType
        {
            get
            {
                var source = new[]
                {
                    new Models.StringEntry{ Value = "1", Name = Language.Get("Lang.Enum.CostLableType.1") },
                }.ToList();
                return source;
            }
        }

        /// <summary>
        /// PROVIDER is upper case and System is mixed case. Source below also uses "System" with
        /// the same casing, so a Value of "System" matches in both lists.
        /// </summary>
        public List<Models.StringEntry> TrackingSource
        {
            get
            {
                var source = new[]
                {
                    new Models.StringEntry{ Value = "PROVIDER", Name = Language.Get("Lang.Status.TrackingItem.PROVIDER") },
                    new Models.StringEntry{ Value = "System", Name = Language.Get("Lang.Status.TrackingItem.System") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds System and CLIENT, with labels from the Lang.Enum.Source keys. The casing of each
        /// code must be kept, since string comparison is case-sensitive.
        /// </summary>
        public List<Models.StringEntry> Source
        {
            get
            {
                var source = new[]
                {
                    new Models.StringEntry{ Value = "System", Name = Language.Get("Lang.Enum.Source.System") },
                    new Models.StringEntry{ Value = "CLIENT", Name = Language.Get("Lang.Enum.Source.CLIENT") },
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.StringEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds codes 1 and 2, with labels from the Lang.Enum.OrderCancelStatus keys, and no 0
        /// entry.
        /// </summary>
        public List<Models.IntEntry> OrderCancelStatus
        {
            get
            {
                var source = new[]
{
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Enum.OrderCancelStatus.1")},
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Enum.OrderCancelStatus.2")},
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds codes 0 to 2 in ascending order. Code n is at index n, or at index n + 1 with
        /// Optional true.
        /// </summary>
        public List<Models.IntEntry> PickUpStatus
        {
            get
            {
                var source = new[]
{
                    new Models.IntEntry{ Value = 0, Name = Language.Get("Lang.Status.Pickup.0")},
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Status.Pickup.1")},
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Status.Pickup.2")},
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds four consecutive codes, 1 to 4, with labels from the Lang.Enum.OrderEditField
        /// keys.
        /// </summary>
        public List<Models.IntEntry> OrderEditField
        {
            get
            {
                var source = new[]
{
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Enum.OrderEditField.1")},
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Enum.OrderEditField.2")},
                    new Models.IntEntry{ Value = 3, Name = Language.Get("Lang.Enum.OrderEditField.3")},
                    new Models.IntEntry{ Value = 4, Name = Language.Get("Lang.Enum.OrderEditField.4")},
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds nine consecutive codes, 1 to 9. With Optional true, code n sits at index n because
        /// the placeholder takes index 0; without it, code n is at index n − 1.
        /// </summary>
        public List<Models.IntEntry> OrderQueryField
        {
            get
            {
                var source = new[]
{
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Enum.OrderQueryField.1")},
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Enum.OrderQueryField.2")},
                    new Models.IntEntry{ Value = 3, Name = Language.Get("Lang.Enum.OrderQueryField.3")},
                    new Models.IntEntry{ Value = 4, Name = Language.Get("Lang.Enum.OrderQueryField.4")},
                    new Models.IntEntry{ Value = 5, Name = Language.Get("Lang.Enum.OrderQueryField.5")},
                    new Models.IntEntry{ Value = 6, Name = Language.Get("Lang.Enum.OrderQueryField.6")},
                    new Models.IntEntry{ Value = 7, Name = Language.Get("Lang.Enum.OrderQueryField.7")},
                    new Models.IntEntry{ Value = 8, Name = Language.Get("Lang.Enum.OrderQueryField.8")},
                    new Models.IntEntry{ Value = 9, Name = Language.Get("Lang.Enum.OrderQueryField.9")},
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds codes 1, 2, 3, 8 and 9, with 4 to 7 absent. This list is separate from
        /// PaymentMethod, which holds 0 and 1 and ignores Optional.
        /// </summary>
        public List<Models.IntEntry> PayMethod
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Enum.PayMethod.1")},
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Enum.PayMethod.2")},
                    new Models.IntEntry{ Value = 3, Name = Language.Get("Lang.Enum.PayMethod.3")},
                    new Models.IntEntry{ Value = 8, Name = Language.Get("Lang.Enum.PayMethod.8")},
                    new Models.IntEntry{ Value = 9, Name = Language.Get("Lang.Enum.PayMethod.9")},
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
        /// <summary>
        /// Holds codes 1 and 2, with labels from the Lang.Enum.RefundState keys. It checks Optional
        /// like most lists here.
        /// </summary>
        public List<Models.IntEntry> RefundState
        {
            get
            {
                var source = new[]
                {
                    new Models.IntEntry{ Value = 1, Name = Language.Get("Lang.Enum.RefundState.1")},
                    new Models.IntEntry{ Value = 2, Name = Language.Get("Lang.Enum.RefundState.2")},
                }.ToList();
                if (this.Optional)
                {
                    source.Insert(0, new Models.IntEntry { Name = Language.Get("Lang.None") });
                }
                return source;
            }
        }
    }
}
