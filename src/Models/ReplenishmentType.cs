/*
 * Replenishment type option that carries only its type string.
 */
using System;

namespace LineSetting.Models
{
    /// <summary>
    /// 补收类型
    /// </summary>
    public class ReplenishmentType : Selectable
    {
        public string Type { get; set; }
    }
}
