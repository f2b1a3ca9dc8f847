using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Order model
    /// </summary>
    public class Order
    {
        /// <summary>
        ///  int
        /// </summary>
        [JsonProperty("id")]
        public virtual int Id { get; set; }
        /// <summary>
        ///  int
        /// </summary>
        [JsonProperty("order_number")]
        public virtual int OrderNumber { get; set; }
        /// <summary>
        ///  timestamp
        /// </summary>
        [JsonProperty("created_at")]
        public virtual string CreatedAt { get; set; }
        /// <summary>
        ///  timestamp
        /// </summary>
        [JsonProperty("updated_at")]
        public virtual string UpdatedAt { get; set; }
        /// <summary>
        ///  timestamp
        /// </summary>
        [JsonProperty("completed_at")]
        public virtual string CompletedAt { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("status")]
        public virtual string Status { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("currency")]
        public virtual string Currency { get; set; }
         /// <summary>
        ///  float
        /// </summary>
        [JsonProperty("total")]
        public virtual Decimal Total { get; set; }
        /// <summary>
        ///  float
        /// </summary>
        [JsonProperty("subtotal")]
        public virtual Decimal Subtotal { get; set; }
        /// <summary>
        ///  int
        /// </summary>
        [JsonProperty("total_line_items_quantity")]
        public virtual int TotalLineItemsQuantity { get; set; }
        /// <summary>
        ///  float
        /// </summary>
        [JsonProperty("total_tax")]
        public virtual Decimal TotalTax { get; set; }
        /// <summary>
        ///  float
        /// </summary>
        [JsonProperty("total_shipping")]
        public virtual Decimal TotalShipping { get; set; }
        /// <summary>
        ///  float
        /// </summary>
        [JsonProperty("cart_tax")]
        public virtual Decimal CartTax { get; set; }
        /// <summary>
        ///  float
        /// </summary>
        [JsonProperty("shipping_tax")]
        public virtual Decimal ShippingTax { get; set; }
        /// <summary>
        ///  float
        /// </summary>
        [JsonProperty("total_discount")]
        public virtual decimal TotalDiscount { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("shipping_methods")]
        public virtual string ShippingMethods { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("note")]
        public virtual string Note { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("customer_ip")]
        public virtual string CustomerIP { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("customer_user_agent")]
        public virtual string CustomerUserAgent { get; set; }
        /// <summary>
        ///  int
        /// </summary>
        [JsonProperty("customer_id")]
        public virtual int CustomerId { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("view_order_url")]
        public virtual string ViewOrderUrl { get; set; }
        /// <summary>
        ///  Payment object
        /// </summary>
        [JsonProperty("payment_details")]
        public virtual OrderPayment PaymentDetails { get; set; }
        /// <summary>
        ///  Address object
        /// </summary>
        [JsonProperty("billing_address")]
        public virtual OrderAddress BillingAddress { get; set; }
        /// <summary>
        ///  Address object
        /// </summary>
        [JsonProperty("shipping_address")]
        public virtual OrderAddress ShippingAddress { get; set; }
        /// <summary>
        ///  Order Line Item objects
        /// </summary>
	    [JsonProperty("line_items")]
        public virtual List<OrderLineItem> LineItems { get; set; }
        /// <summary>
        ///  array
        /// </summary>
        [JsonProperty("shipping_lines")]
        public virtual List<OrderShippingLine> ShippingLines { get; set; }
        /// <summary>
        ///  array
        /// </summary>
        [JsonProperty("tax_lines")]
        public virtual List<OrderTaxLine> TaxLines { get; set; }
        /// <summary>
        ///  array
        /// </summary>
        [JsonProperty("fee_lines")]
        public virtual List<OrderFeeLine> FeeLines { get; set; }
        /// <summary>
        ///  array
        /// </summary>
        [JsonProperty("coupon_lines")]
        public virtual List<OrderCouponLine> CouponLines { get; set; }
        /// <summary>
        ///  object
        /// </summary>
        [JsonProperty("customer")]
        public virtual Customer Customer { get; set; }
    }
}
