/*
 * Configuration option holding a key, a value and a display name, all as strings.
 */
using System;

namespace LineSetting.Models
{
    /// <summary>
    /// 配置项：键、值和显示名
    /// </summary>
    public class KeyValueEntry : Selectable
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string Name { get; set; }
    }
}
