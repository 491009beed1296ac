/*
 * Describes a connected service provider by its name and a list of connection parameters. Only a
 * parameter's Value raises a change notification, so edits to Value refresh bindings and changes
 * to Name are not announced. PropertyList is null until it is assigned.
 */
using System;
using System.Collections.Generic;

namespace LineSetting.Models
{
    /// <summary>
    /// 已接入的服务商：名称和连接参数
    /// </summary>
    public class ServiceProviderConnectionMessage : Selectable
    {
        public string Name { get; set; }
        public List<ConnectionProperty> PropertyList { get; set; }
    }

    /// <summary>
    /// 连接参数
    /// </summary>
    public class ConnectionProperty : Selectable
    {
        public string Name { get; set; }

        private string _value;
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                this.RaisePropertyChanged("Value");
            }
        }
    }
}
