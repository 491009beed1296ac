/*
 * A plain data record for one cargo item of an order: public nullable fields for identity, name
 * and codes, declared value, weight, quantity, status and audit stamps, with no behavior or
 * validation.
 */
using System;

namespace LineSetting.Models
{
    public class Cargo
    {
        public int? id;
        public int? orderId;
        public string name;
        public string alias;
        public string hsCode;
        public string sku;
        public decimal? declareValue;
        public decimal? weight;
        public int? quantity;
        public string url;
        public string createUser;
        public DateTime? createDate;
        public string modifyUser;
        public DateTime? modifyDate;
        public int? status;
        public string memo;
        public string unit;
        public string attribute;
    }
}
