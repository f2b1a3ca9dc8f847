using System;
using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  OrderPayment details of an order
    /// </summary>
    public class OrderPayment
    {
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("method_id")]
        public virtual string MethodId { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("method_title")]
        public virtual string MethodTitle { get; set; }
        /// <summary>
        ///  boolean
        /// </summary>
        [JsonProperty("paid")]
        public virtual Boolean Paid { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("transaction_id")]
        public virtual string TransactionId { get; set; }
    }
}
