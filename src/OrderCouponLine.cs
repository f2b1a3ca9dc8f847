using System;
using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Order Coupon Line
    /// </summary>
    public class OrderCouponLine
    {
        /// <summary>
        ///  int
        /// </summary>
        [JsonProperty("id")]
        public virtual int Id { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("code")]
        public virtual string Code { get; set; }
        /// <summary>
        ///  amount
        /// </summary>
        [JsonProperty("amount")]
        public virtual Decimal Amount { get; set; }
    }
}
