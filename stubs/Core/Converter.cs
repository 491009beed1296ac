// 替身：客户端框架 Core.Proxy 的类型转换。
using System;
using System.Globalization;

namespace Core.Proxy
{
    public static class Converter
    {
        /// <summary>
        /// 转换：null、DBNull、空串和转换不了的值都给 default(T)
        /// </summary>
        public static T Convert<T>(object value)
        {
            if (value == null || value is DBNull || (value is string s && s.Length == 0))
                return default(T);
            if (value is T t)
                return t;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (type == typeof(string))
                    return (T)(object)System.Convert.ToString(value, CultureInfo.InvariantCulture);
                return (T)System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return default(T);
            }
        }
    }
}
