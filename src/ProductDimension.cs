using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Product Dimensions
    /// </summary>
    public class ProductDimension
    {
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("length")]
        public virtual string Length { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("width")]
        public virtual string Width { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("height")]
        public virtual string Height { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("unit")]
        public virtual string Unit { get; set; }
    }
}
