/*
 * Express template with nullable Id and Status plus code and name, tickable through Selectable.
 */
using System;

namespace LineSetting.Models
{
    /// <summary>
    /// 快件模板
    /// </summary>
    public class ExpressModel : Selectable
    {
        public int? Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int? Status { get; set; }
    }
}
