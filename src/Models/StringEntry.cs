/*
 * Option that pairs a string value with a display name. The empty constructor allows object
 * initializers, and the other constructor sets both fields.
 */
using System;

namespace LineSetting.Models
{
    /// <summary>
    /// 字符串值的选项
    /// </summary>
    public class StringEntry : Selectable
    {
        public StringEntry()
        {
        }

        public StringEntry(string value, string name)
        {
            Value = value;
            Name = name;
        }

        public string Value { get; set; }
        public string Name { get; set; }
    }
}
