/*
 * Turns stored codes into display text. Status and Enum build a resource key from a prefix, the
 * type and the value, so Status("Order", 2) looks up Lang.Status.Order.2. DataSource finds a bank
 * account's Name by its Value.
 */
using LineSetting.Data;
using System;
using System.Windows;

namespace LineSetting.Utils
{
    public class ResourceUtils
    {
        public static string Status(string type, Object value)
        {
            if (value != null && value != DBNull.Value)
            {
                return Application.Current.FindResource("Lang.Status." + type + "." + value) as string;
            }
            else
            {
                // Null and DBNull both come back as null. A missing resource key makes
                // FindResource throw instead.
                return value as string;
            }
        }

        public static string Enum(string type, Object value)
        {
            if (value != null && value != DBNull.Value)
            {
                return Application.Current.FindResource("Lang.Enum." + type + "." + value) as string;
            }
            else
            {
                return value as string;
            }
        }

        public static string DataSource(DynamicDataProvider provider, Object value)
        {
            string re = string.Empty;
            if (value != null && value != DBNull.Value && provider.BankAccount != null)
            {
                // Scans every account without stopping, so the last match wins. If nothing
                // matches, the result is an empty string.
                foreach (var bankAccount in provider.BankAccount)
                {
                    if (bankAccount.Value == value as string)
                    {
                        re= bankAccount.Name;
                    }
                }
            }
            return re; 
        } 
    }
}
