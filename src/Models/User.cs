/*
 * User with a string Id, an account and a display name.
 */
using System;

namespace LineSetting.Models
{
    /// <summary>
    /// 用户
    /// </summary>
    public class User : Selectable
    {
        public string Id { get; set; }
        public string Account { get; set; }
        public string Name { get; set; }
    }
}
