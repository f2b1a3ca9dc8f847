/*
 * Static helpers that turn objects and transactions into strings, JSON or field dictionaries.
 * GetProperties lists a type's public property names. BuildDictionary<T> uses that list so that
 * only transaction fields named like T's properties are copied out. GetValue reads one property by
 * name and renders it as text. BuildJson serialises with default Newtonsoft settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Realisable.Data.Model;
using Newtonsoft.Json;
using System.Collections;

namespace ObviNo.Connectors45.WooCommerce
{
    public static class Helper
    {
        public static List<string> GetProperties<T>()
        {
            // Sorting by name gives callers a stable, alphabetical order instead of relying on the
            // order reflection returns.
            return typeof(T).GetProperties().OrderBy(p => p.Name).Select(p => p.Name).ToList();
        }

        public static string GetValue(object obj, string attribute)
        {
            // An unknown property name or a null value yields an empty string, never null.
            var value = string.Empty;

            var property = obj.GetType().GetProperty(attribute);

            if (property != null)
            {
                var vo = property.GetValue(obj, null);

                if (vo != null)
                {
                    // Only exact type matches count here, so a List<int> falls through to ToString
                    // and renders as the list's type name rather than its items.
                    if (property.PropertyType == typeof(List<string>))
                    {
                        List<string> ilist = (List<string>)vo;
                        if (ilist != null)
                        {
                            // For example, a list holding "a" and "b" becomes "[a, b]".
                            value = "[" + string.Join(", ", ilist) + "]";
                        }
                    }
                    else if (property.PropertyType == typeof(string))
                    {
                        value = (string)vo;
                    }
                    else if (property.PropertyType == typeof(List<Object>))
                    {
                        List<Object> ilist = (List<Object>)vo;
                        if (ilist != null)
                        {
                             // Items are joined by their own ToString, so nested objects show
                             // whatever their ToString returns.
                             value = "[" + string.Join(", ", ilist) + "]";

                        }
                    }
                    else
                    {
                        value = vo.ToString();
                    }
                }
            }

            return value;
        }

        public static string BuildJson(Object obj)
        {
            var settings = new JsonSerializerSettings();

            
            var json =  JsonConvert.SerializeObject(obj, settings);

            return json;
        }

        /// <summary>
        /// Property names of T act as the field list; fields of the transaction that are not T
        /// properties are ignored.
        /// </summary>
        public static Dictionary<string, object> BuildDictionary<T>(Realisable.Data.Transform.Transaction transaction)
        {
            return BuildDictionary(transaction, GetProperties<T>());
        }

        public static Dictionary<string, object> BuildDictionary(Realisable.Data.Transform.Transaction transaction, IList<string> fields)
        {
            var result = new Dictionary<string, object>();

            foreach(var field in fields)
            {
                // A field that is absent or unset is left out entirely rather than added with a
                // null value. A name repeated in fields would make Add throw.
                if(transaction.HasField(field))
                {
                    if(transaction.IsFieldSet(field))
                    {
                        result.Add(field, transaction.GetValue(field));
                    }   
                }
            }
            return result;
        }

    }
}
