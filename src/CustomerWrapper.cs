using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Customer Wrapper class contains Customer model
    /// </summary>
    public class CustomerWrapper
    {
        /// <summary>
        ///  customer
        /// </summary>
        [JsonProperty("customer")]
        public virtual Customer Customer { get; set; }
    }
}
