using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Product Default Attribute
    /// </summary>
    public class ProductDefaultAttribute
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
        ///  string
        /// </summary>
        [JsonProperty("option")]
        public virtual string Option { get; set; }
    }
}
