/*
 * Builds and reads JSON by string assembly around Newtonsoft. Serialize and Wrap put content under
 * a single named key, WriteString emits one "field":value pair, and Deserialize reads one named
 * member back. Field and wrapper names are inserted without escaping.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Realisable.Data.Transform;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObviNo.Connectors45.WooCommerce
{
    class JsonHelper
    {
        // For pulling
		public static T Deserialize<T>(string json, string name)
        {
			// The json is expected without outer braces, which are added here. For example,
			// "\"Customer\": {...}" parses, and the Customer member is then read. If name is
			// missing, jObject[name] is null and the ToObject call throws.
			var jObject = JObject.Parse($"{{{json}}}");
			T member = jObject[name].ToObject<T>();

			return member;
        }
		
		// For pulling
		public static T Deserialize<T>(string json)
		{
			// The key defaults to the type's simple name; for example, Deserialize<Customer>(json)
			// reads the "Customer" member.
			return Deserialize<T>(json, typeof(T).Name);
		}
		
		// For Pushing
        public static string Serialize(object obj, string name)
        {
            return "{ \"" + name + "\": " + JsonConvert.SerializeObject(obj) + " }";
        }		

        public static string Wrap(IList<string> keyValuePairs, string wrapper = "")        
        {
            // The pairs must already be formatted, for example by WriteString. "\"a\":1" and
            // "\"b\":\"x\"" give { "a":1, "b":"x" }, and a wrapper "c" nests that object as { "c":
            // { ... } }.
            var json = "{ " + string.Join(", ", keyValuePairs.ToArray()) + " }";

            if (wrapper == "")
                return json;
            else
                return Wrap(wrapper, json);
        }

        public static string Wrap(string wrapper, string json)
        {
            return "{ \"" + wrapper + "\": " + json + " }";
        }

        /// <summary>
        /// Values for bool fields are written unquoted, and any text that does not parse as a bool
        /// throws. Every other type is written as an escaped JSON string.
        /// </summary>
        public static string WriteString(string field, string value, Type type)
        {
            if (type == typeof(bool))
            {
                bool boolValue;
                // TryParse ignores case, so "True" and "false" pass, while "1" or "yes" reach the
                // throw below.
                if (bool.TryParse(value, out boolValue))
                {
                    return string.Format("\"{0}\":{1}", field, boolValue ? "true" : "false");
                }
                else
                {
                    throw new ArgumentOutOfRangeException(
                        string.Format("Value in field '{0}' cannot be converted to a boolean value.", field));
                }
            }

            // JsonConvert.ToString quotes and escapes the text; for example, a value containing a
            // quote is written with \".
            return string.Format("\"{0}\":{1}", field, JsonConvert.ToString(value));
        }        
    }

    class JsonValue
    {
        public JsonValue()
        {

        }

        public string Value { get; set; }
        public Type Type { get; set; }
    }
}
