/*
 * Tracking-status item built in one constructor call from id, code, name, alias and a nullable
 * numeric tracking status. Every property stays settable afterwards, and the item can be ticked
 * through Selectable.
 */
using System;

namespace LineSetting.Models
{
    /// <summary>
    /// 订单跟踪状态
    /// </summary>
    public class OrderTrack : Selectable
    {
        public OrderTrack(int? id, string code, string name, string alias, int? trackingStatus)
        {
            Id = id;
            Code = code;
            Name = name;
            Alias = alias;
            TrackingStatus = trackingStatus;
        }

        public int? Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Alias { get; set; }
        public int? TrackingStatus { get; set; }
    }
}
