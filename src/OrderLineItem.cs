using System;
using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Order Item
    /// </summary>
    public class OrderLineItem
    {
        /// <summary>
        ///  int
        /// </summary>
        [JsonProperty("id")]
        public virtual int Id { get; set; }
        /// <summary>
        ///  subtotal
        /// </summary>
        [JsonProperty("subtotal")]
        public virtual Decimal Subtotal { get; set; }
        /// <summary>
        ///  subtotal_tax
        /// </summary>
        [JsonProperty("subtotal_tax")]
        public virtual Decimal SubtotalTax { get; set; }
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
        /// <summary>
        ///  price
        /// </summary>
        [JsonProperty("price")]
        public virtual Decimal Price { get; set; }
        /// <summary>
        ///  quantity
        /// </summary>
        [JsonProperty("quantity")]
        public virtual int Quantity { get; set; }
        /// <summary>
        ///  tax_class
        /// </summary>
        [JsonProperty("tax_class")]
        public virtual string TaxClass { get; set; }
        /// <summary>
        ///  name
        /// </summary>
        [JsonProperty("name")]
        public virtual string Name { get; set; }
        /// <summary>
        ///  product_id
        /// </summary>
        [JsonProperty("product_id")]
        public virtual int? ProductId { get; set; }
        /// <summary>
        ///  sku
        /// </summary>
        [JsonProperty("sku")]
        public virtual string Sku { get; set; }
    }
}
