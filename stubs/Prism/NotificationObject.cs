// 替身：Prism 4 的 NotificationObject / PropertySupport（包源中没有 Prism 4），只含本项目调用的成员。
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Microsoft.Practices.Prism.ViewModel
{
    /// <summary>
    /// 属性变更通知基类
    /// </summary>
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public static class PropertySupport
    {
        /// <summary>
        /// 从 () => this.Prop 取出属性名
        /// </summary>
        public static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
                throw new ArgumentNullException(nameof(propertyExpression));
            // Static properties pass here, whereas Prism 4's PropertySupport rejects them with
            // ArgumentException.
            if (propertyExpression.Body is MemberExpression member && member.Member is System.Reflection.PropertyInfo)
                return member.Member.Name;
            throw new ArgumentException("表达式不是属性访问", nameof(propertyExpression));
        }
    }
}
