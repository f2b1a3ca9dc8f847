using System;
using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Order Tax Line
    /// </summary>
    public class OrderTaxLine
    {
        /// <summary>
        ///  int
        /// </summary>
        [JsonProperty("id")]
        public virtual int Id { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("rate_id")]
        public virtual string RateId { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("code")]
        public virtual string Code { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("title")]
        public virtual string Title { get; set; }
        /// <summary>
        ///  total
        /// </summary>
        [JsonProperty("total")]
        public virtual Decimal Total { get; set; }
        /// <summary>
        ///  bool
        /// </summary>
        [JsonProperty("compound")]
        public virtual Boolean Compound { get; set; }
    }
}
