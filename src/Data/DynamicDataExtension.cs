using Core;
using LineSetting;
using LineSetting.Data;
using LineSetting.Models;
using System;
using System.Data;
using System.Windows.Markup;

namespace LineSetting.Data
{
    /// <summary>
    /// 数据源扩展
    /// </summary>
    public class DynamicDataExtension : MarkupExtension
    {
        /// <summary>
        /// 缓存
        /// </summary>
        public bool Cache { get; set; }

        /// <summary>
        /// 可选
        /// </summary>
        public bool Optional { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public TypeEnum? Type { get; set; }

        /// <summary>
        /// Each member name is looked up by reflection as a property name on DynamicDataProvider.
        /// Renaming either side alone makes the binding get null, so spellings such as
        /// ConnectedTrackNetwrok and CostLableType must stay as they are.
        /// </summary>
        public enum TypeEnum
        {
            /// <summary>
            /// 成本维度
            /// </summary>
            CostModel,

            /// <summary>
            /// 快件模板
            /// </summary>
            ExpressModel,

            /// <summary>
            /// 角色
            /// </summary>
            Role,

            /// <summary>
            /// 组织
            /// </summary>
            Organization,

            /// <summary>
            /// 站点
            /// </summary>
            Site,


            /// <summary>
            /// 服务提供商
            /// </summary>
            ServiceProvider,

            /// <summary>
            /// 服务类型
            /// </summary>
            ServiceType,

            /// <summary>
            /// 补收类型
            /// </summary>
            ReplenishmentType,

            /// <summary>
            /// 分拣模式
            /// </summary>
            SortingRule,

            /// <summary>
            /// 价格表
            /// </summary>
            Price,

            /// <summary>
            /// 跟踪网络
            /// </summary>
            TrackingNetwork,

            /// <summary>
            /// 币种
            /// </summary>
            Currency,

            /// <summary>
            /// 计划任务
            /// </summary>
            Schedule,
          
            /// <summary>
            /// 已接入承运商
            /// </summary>
            ConnectedServiceProvider,

            /// <summary>
            /// 已接入承运商的跟踪网络
            /// </summary>
            ConnectedTrackNetwrok,

            /// <summary>
            /// 用户
            /// </summary>
            User,

            /// <summary>
            /// 客户
            /// </summary>
            Client,

            /// <summary>
            /// 操作列表
            /// </summary>
            Action,

            /// <summary>
            /// 目的地
            /// </summary>
            Destination,

            /// <summary>
            /// 订单跟踪
            /// </summary>
            OrderTracks,

            /// <summary>
            /// 订单跟踪
            /// </summary>
            OrderTracksList,

            /// <summary>
            /// 银行账号
            /// </summary>
            BankAccount,
            /// <summary>
            /// 费用标签类型
            /// </summary>
            CostLableType,
            ExpressModelGroup
        }

        /// <summary>
        /// 构造
        /// </summary>
        public DynamicDataExtension()
        {
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="type"></param>
        public DynamicDataExtension(TypeEnum type)
        {
            // Lets XAML pass the type as a positional argument instead of setting the Type
            // property.
            Type = type;
        }

        /// <summary>
        /// 提供值
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            try
            {
                if (Type != null)
                {
                    // A new provider is made on every use, so the Cache and Optional settings
                    // apply to this markup instance only.
                    DynamicDataProvider provider = new DynamicDataProvider();
                    provider.Cache = Cache;
                    provider.Optional = Optional;
                    // A member with no same-named public property leaves property null, and the
                    // target gets null.
                    var property = provider.GetType().GetProperty(Type.ToString());
                    if (property != null)
                    {
                        return property.GetValue(provider);
                    }
                    return null;
                }
                return null;
            }
            catch (Exception)
            {
                // Any exception raised while reading the property is swallowed here, and the
                // binding gets null. This covers a failed query or a missing column, which
                // reflection wraps in TargetInvocationException.
                return null;
            }

        }

    }
}
