/*
 * Each property builds a fresh column when it is read. IsSelected is a bool column that defaults
 * to false, and MapResult is a string column.
 */
using System.Data;

namespace LineSetting.Utils
{
    /// <summary>
    /// 查询结果附加的列：每次取都是新列（一列只能属于一张表）
    /// </summary>
    public static class DataColumnUtils
    {
        /// <summary>
        /// 勾选列，默认不勾选
        /// </summary>
        public static DataColumn IsSelectedDefaultFalse
        {
            get
            {
                // The false default means a row added without this field reads as unticked rather
                // than DBNull.
                return new DataColumn("IsSelected", typeof(bool)) { DefaultValue = false };
            }
        }

        /// <summary>
        /// 映射测试结果列
        /// </summary>
        public static DataColumn MapResult
        {
            get
            {
                return new DataColumn("MapResult", typeof(string));
            }
        }
    }
}
