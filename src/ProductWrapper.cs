using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Product Wrapper class contains Product model
    /// </summary>
    public class ProductWrapper
    {
        /// <summary>
        ///  product
        /// </summary>
        [JsonProperty("product")]
        public Product Product { get; set; }
    }
}
