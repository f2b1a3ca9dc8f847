using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Product Attribute
    /// </summary>
    public class ProductAttribute
    {
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("name")]
        public virtual string Name { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("slug")]
        public virtual string Slug { get; set; }
        /// <summary>
        ///  int
        /// </summary>
        [JsonProperty("position")]
        public virtual int Position { get; set; }
        /// <summary>
        ///  bool
        /// </summary>
        [JsonProperty("visible")]
        public virtual bool Visible { get; set; }
        /// <summary>
        ///  bool
        /// </summary>
        [JsonProperty("variation")]
        public virtual bool Variation { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("options")]
        public virtual List<string> Options { get; set; }
    }
}
