using System;
using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Order Shipping Line Item
    /// </summary>
    public class OrderShippingLine
    {
        /// <summary>
        ///  int
        /// </summary>
        [JsonProperty("id")]
        public virtual int Id { get; set; }
        /// <summary>
        ///  exmaple: flat-rate
        /// </summary>
        [JsonProperty("method_id")]
        public virtual string MethodId { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("method_title")]
        public virtual string MethodTitle { get; set; }
        /// <summary>
        ///  total
        /// </summary>
        [JsonProperty("total")]
        public virtual Decimal Total { get; set; }
    }
}
