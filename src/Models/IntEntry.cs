/*
 * Option that pairs a nullable integer value with its display name.
 */
using System;

namespace LineSetting.Models
{
    /// <summary>
    /// 整数值的选项
    /// </summary>
    public class IntEntry : Selectable
    {
        public int? Value { get; set; }
        public string Name { get; set; }
    }
}
