using Newtonsoft.Json;
using System;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Order Fee Line Item
    /// </summary>
    public class OrderFeeLine
    {
        /// <summary>
        ///  int
        /// </summary>
        [JsonProperty("id")]
        public virtual int Id { get; set; }
        /// <summary>
        ///  title
        /// </summary>
        [JsonProperty("title")]
        public virtual string Title { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("tax_class")]
        public virtual string TaxClass { get; set; }
        /// <summary>
        ///  total
        /// </summary>
        [JsonProperty("total")]
        public virtual Decimal Total { get; set; }
        /// <summary>
        ///  total_tax
        /// </summary>
        [JsonProperty("total_tax")]
        public virtual Decimal TotalTax { get; set; }
    }
}
