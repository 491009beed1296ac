/*
 * Destination record with name, code, alias, and postcode and phone expressions, tickable in lists
 * through Selectable.
 */
using System;

namespace LineSetting.Models
{
    /// <summary>
    /// 目的地
    /// </summary>
    public class Destination : Selectable
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public string PostcodeExpression { get; set; }
        public string PhoneExpression { get; set; }
        public string Code { get; set; }
        public string Alias { get; set; }
    }
}
