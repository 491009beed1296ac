using System;
using System.Reflection;
using System.Windows.Markup;

namespace LineSetting.Data
{
	/// <summary>
	/// Markup extension that returns the EnumProvider property whose name matches Type. This lets
	/// XAML pick a list by naming a TypeEnum member.
	/// </summary>
	public class EnumExtension : MarkupExtension
	{
		public bool Optional { get; set; }
		public TypeEnum? Type { get; set; }

		public EnumExtension() : base()
		{
		}

		public EnumExtension(TypeEnum type) : this()
		{
			Type = type;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// With no Type set, no provider is built and null is returned.
			if (Type == null)
				return null;
			// Optional is set on the provider before the property is read, so the returned value
			// reflects it.
			var provider = new EnumProvider
			{
				Optional = Optional
			};
			// The lookup uses the member name through reflection. Each TypeEnum member must match
			// an EnumProvider property exactly, or the result is null.
			var property = provider.GetType().GetProperty(Type.ToString());
			if (property != null)
				return property.GetValue(provider);
			return null;
		}

		public enum TypeEnum
		{
			//合作状态
			CooperationState,
			//分摊类型
			ApportionType,
			//赔偿类型
			CompesationType,
			//组织机构类型
			OrganizationType,
			//操作类型
			OperationType,
			//活动类型
			ActivityType,
			//状态
			Status,
			//性别
			Gender,
			//发票类型
			InvoiceType,
			//客户状态
			ClientStatus,
			//客户来源
			ClientSource,
			//客户类型
			ClientType,
			//计费模式
			BillingMode,
			//计泡方式
			VolumetricMethod,
			//计泡类型
			VolumetricType,
			//计泡方式
			VolumetriLineSettingethod,
			//用户状态
			UserStatus,
			//价格类型
			PriceType,
			//日期类型
			DateType,
			//订单状态
			OrderStatus,
			//总订单状态
			TotalOrderStatus,
			//支付类型
			PaymentMethod,
			//录单来源
			InputType,
			//运单跟踪
			TrackStatus,
			//标签类型
			LabelType,
			//标签类型
			CostLableType,
			//货物种类
			GoodsType,
			//录入数据类型
			InputDataType,
			//支付类型
			PaymentType,
			//支付状态
			PaymentStatus,
			//账单状态
			BillStatus,
			//成本类别
			CostCategory,
			//匹配方式
			MatchingMethod,
			//账单类型
			BillType,
			//运单跟踪数据来源
			TrackingSource,
			//订单签收状态
			OrderCollectionStatus,
			//接单结果
			ReceiveResult,
			//接单状态
			ReceiveStatus,
			//派件状态
			SendStatus,
			//订单字段修改类型
			OrderEditField,
			//自定义订单字段类型
			OrderQueryField,
			//营业记录类型
			BusinessRecord,
			//订单录单来源
			Source,
			//订单取消状态
			OrderCancelStatus,
			//提货项状态
			PickUpStatus,
			//支付方式
			PayMethod,
			//退款状态
			RefundState,
			//退件状态
			OrderReturnStatus,
			//问件类型
			QuestionType,
			//验货状态
			OrderCheckStatus,
			//是否问件
			IsQuestion,
			//业务单据
			Chargeback,
			//发票异常处理结果
			TostBillStatus
		}
	}
}
