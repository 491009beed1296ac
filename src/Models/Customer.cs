/*
 * Customer record with a nullable Id, name, contact details, manager name and creation date,
 * tickable through Selectable.
 */
using System;

namespace LineSetting.Models
{
    /// <summary>
    /// 客户
    /// </summary>
    public class Customer : Selectable
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string MobilePhone { get; set; }
        public string ManagerName { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
