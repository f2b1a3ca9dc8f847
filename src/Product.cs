using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Product Object
    /// </summary>
    public class Product
    {
        /// <summary>
        ///  string or number if in draft mode
        /// </summary>
        [JsonProperty("title")]
        public virtual object Title { get; set; }
        /// <summary>
        ///  int
        /// </summary>
        [JsonProperty("id")]
        public virtual int Id { get; set; }
        /// <summary>
        ///  string or int if in draft mode
        /// </summary>
        [JsonProperty("name")]
        public virtual object Name { get; set; }
        /// <summary>
        ///  string or timestamp if in draft mode
        /// </summary>
        [JsonProperty("created_at")]
        public virtual object CreatedAt { get; set; }
        /// <summary>
        ///  timestamp or bool if in draft mode
        /// </summary>
        [JsonProperty("updated_at")]
        public virtual object UpdatedAt { get; set; }
        /// <summary>
        ///  string or object if in draft mode
        /// </summary>
        [JsonProperty("type")]
        public virtual object Type { get; set; }
        /// <summary>
        ///  string or bool if in draft mode
        /// </summary>
        [JsonProperty("status")]
        public virtual object Status { get; set; }
        /// <summary>
        ///  bool or string if in draft mode
        /// </summary>
        [JsonProperty("downloadable")]
        public virtual object Downloadable { get; set; }
        /// <summary>
        ///  bool or int if in draft mode
        /// </summary>
        [JsonProperty("virtual")]
        public virtual object Virtual { get; set; }
        /// <summary>
        ///  URL string or null if in draft mode
        /// </summary>
        [JsonProperty("permalink")]
        public virtual object Permalink { get; set; }
        /// <summary>
        ///  string or object if in draft mode
        /// </summary>
        [JsonProperty("sku")]
        public virtual object Sku { get; set; }
        /// <summary>
        ///  float or string if in draft mode
        /// </summary>
        [JsonProperty("price")]
        public virtual object Price { get; set; }
        /// <summary>
        ///  float or bool if in draft mode
        /// </summary>
        [JsonProperty("regular_price")]
        public virtual object RegularPrice { get; set; }
        /// <summary>
        ///  float or bool or string if in draft mode
        /// </summary>
        [JsonProperty("sale_price")]
        public virtual object SalePrice { get; set; }
        /// <summary>
        ///  timestamp or string if in draft mode
        /// </summary>
        [JsonProperty("sale_price_dates_from")]
        public virtual object SalePriceDatesFrom { get; set; }
        /// <summary>
        ///  timestamp or bool if in draft mode
        /// </summary>
        [JsonProperty("sale_price_dates_to")]
        public virtual object SalePriceDatesTo { get; set; }
        /// <summary>
        ///  price formatted in HTML or number if in draft mode
        /// </summary>
        [JsonProperty("price_html")]
        public virtual object PriceHtml { get; set; }
        /// <summary>
        ///  bool or float or int if in draft mode
        /// </summary>
        [JsonProperty("taxable")]
        public virtual object Taxable { get; set; }
        /// <summary>
        ///  string or bool if in draft mode
        /// </summary>
        [JsonProperty("tax_status")]
        public virtual object TaxStatus { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("tax_class")]
        public virtual object TaxClass { get; set; }
         /// <summary>
         ///  string or object if in draft mode
         /// </summary>
        [JsonProperty("managing_stock")]
        public virtual object ManagingStock { get; set; }
        /// <summary>
        ///  int or string if in draft mode
        /// </summary>
        [JsonProperty("stock_quantity")]
        public virtual object StockQuantity { get; set; }
        /// <summary>
        ///  bool or string if in draft mode
        /// </summary>
        [JsonProperty("in_stock")]
        public virtual object InStock { get; set; }
        /// <summary>
        ///  bool or int if in draft mode
        /// </summary>
        [JsonProperty("backorders_allowed")]
        public virtual object BackordersAllowed { get; set; }
        /// <summary>
        ///  bool or null if in draft mode
        /// </summary>
        [JsonProperty("backordered")]
        public virtual object Backordered { get; set; }
        /// <summary>
        ///  yes | no
        /// </summary>
        [JsonProperty("backorders")]
        public virtual object Backorders { get; set; }
        /// <summary>
        ///  bool or object if in draft mode
        /// </summary>
        [JsonProperty("sold_individually")]
        public virtual object SoldIndividually { get; set; }
        /// <summary>
        ///  bool or array
        /// </summary>
        [JsonProperty("purchaseable")]
        public virtual object Purchaseable { get; set; }
        /// <summary>
        ///  bool or string if in draft mode
        /// </summary>
        [JsonProperty("featured")]
        public virtual object Featured { get; set; }
        /// <summary>
        ///  bool or string if in draft mode
        /// </summary>
        [JsonProperty("visible")]
        public virtual object Visible { get; set; }
        /// <summary>
        ///  bool or string if in draft mode
        /// </summary>
        [JsonProperty("catalog_visibility")]
        public virtual object CatalogVisibility { get; set; }
        /// <summary>
        ///  bool or object if in draft mode
        /// </summary>
        [JsonProperty("on_sale")]
        public virtual object OnSale { get; set; }
        /// <summary>
        ///  string or false if in draft mode
        /// </summary>
        [JsonProperty("weight")]
        public virtual object Weight { get; set; }
        /// <summary>
        ///  bool or string if in draft mode
        /// </summary>
        [JsonProperty("shipping_required")]
        public virtual object ShippingRequired { get; set; }
        /// <summary>
        ///  bool or string if in draft mode
        /// </summary>
        [JsonProperty("shipping_taxable")]
        public virtual object ShippingTaxable { get; set; }
        /// <summary>
        ///  string or empty string if in draft mode
        /// </summary>
        [JsonProperty("shipping_class")]
        public virtual object ShippingClass { get; set; }
        /// <summary>
        ///  string or int if in draft mode
        /// </summary>
        [JsonProperty("shipping_class_id")]
        public virtual object ShippingClassId { get; set; }
        /// <summary>
        ///  string or bool if in draft mode
        /// </summary>
        [JsonProperty("description")]
        public virtual object Description { get; set; }
        /// <summary>
        ///  bool or object if in draft mode
        /// </summary>
        [JsonProperty("enable_html_description")]
        public virtual object EnableHtmlDescription { get; set; }
        /// <summary>
        ///  string or bool if in draft mode
        /// </summary>
        [JsonProperty("short_description")]
        public virtual object ShortDescription { get; set; }
        /// <summary>
        ///  bool or object if in draft mode
        /// </summary>
        [JsonProperty("enable_html_short_description")]
        public virtual object EnableHtmlShortDescription { get; set; }
        /// <summary>
        ///  bool or string if in draft mode
        /// </summary>
        [JsonProperty("reviews_allowed")]
        public virtual object ReviewsAllowed { get; set; }
         /// <summary>
         ///  string or faslse if in draft mode
         /// </summary>
        [JsonProperty("average_rating")]
        public virtual object AverageRating { get; set; }
        /// <summary>
        ///  int or object if in draft mode
        /// </summary>
        [JsonProperty("rating_count")]
        public virtual object RatingCount { get; set; }
           /// <summary>
           ///  array or string if in draft mode
           /// </summary>
        [JsonProperty("related_ids")]
        public virtual List<object> RelatedIds { get; set; }
        /// <summary>
        ///  array or string if in draft mode
        /// </summary>
        [JsonProperty("upsell_ids")]
        public virtual List<object> UpsellIds { get; set; }
        /// <summary>
        ///  array or string if in draft mode
        /// </summary>
        [JsonProperty("cross_sell_ids")]
        public virtual List<object> CrossSellIds { get; set; }
         /// <summary>
         ///  int or string if in draft mode
         /// </summary>
        [JsonProperty("parent_id")]
        public virtual object ParentId { get; set; }
         /// <summary>
        ///  array or string if in draft mode
        /// </summary>
        [JsonProperty("categories")]
        public virtual List<object> Categories { get; set; }
        /// <summary>
        ///  array or string if in draft mode
        /// </summary>
        [JsonProperty("tags")]
        public virtual List<object> Tags { get; set; }
        /// <summary>
        ///  URL string or null if in draft mode
        /// </summary>
        [JsonProperty("featured_src")]
        public virtual object FeaturedSrc { get; set; }
         /// <summary>
        ///  int or object if in draft mode
        /// </summary>
        [JsonProperty("download_limit")]
        public virtual object DownloadLimit { get; set; }
        /// <summary>
        ///  bool or string if in draft mode
        /// </summary>
        [JsonProperty("download_expiry")]
        public virtual object DownloadExpiry { get; set; }
        /// <summary>
        ///  bool or string if in draft mode
        /// </summary>
        [JsonProperty("download_type")]
        public virtual object DownloadType { get; set; }
        /// <summary>
        ///  string or null if in draft mode
        /// </summary>
        [JsonProperty("purchase_note")]
        public virtual object PurchaseNote { get; set; }
        /// <summary>
        ///  int or null if in draft mode
        /// </summary>
        [JsonProperty("total_sales")]
        public virtual object TotalSales { get; set; }
        /// <summary>
        ///  URL string or emptty string
        /// </summary>
        [JsonProperty("product_url")]
        public virtual object ProductUrl { get; set; }
        /// <summary>
        ///  string or empty null
        /// </summary>
        [JsonProperty("button_text")]
        public virtual object ButtonText { get; set; }
        /// <summary>
        ///  int
        /// </summary>
        [JsonProperty("menu_order")]
        public virtual object MenuOrder { get; set; }
        /// <summary>
        ///  float or required object if in draft mode
        /// </summary>
        [JsonProperty("dimensions")]
        public virtual ProductDimension Dimensions { get; set; }
        /// <summary>
        ///  required object if in draft mode
        /// </summary>
        [JsonProperty("images")]
        public virtual List<ProductImage> Images { get; set; }
         /// <summary>
        ///  required object if in draft mode
        /// </summary>
        [JsonProperty("attributes")]
        public virtual List<ProductAttribute> Attributes { get; set; }
        /// <summary>
        ///  required object if in draft mode
        /// </summary>
        [JsonProperty("default_attributes")]
        public virtual List<ProductDefaultAttribute> DefaultAttributes { get; set; }
        /// <summary>
        ///  Check premissions if object
        /// </summary>
        [JsonProperty("downloads")]
        public virtual List<ProductDownload> Downloads { get; set; }
        /// <summary>
        ///  array
        /// </summary>
        [JsonProperty("variations")]
        public virtual List<ProductVariation> Variations { get; set; }
        /// <summary>
        ///  array
        /// </summary>
        [JsonProperty("parent")]
        public virtual List<object> Parent { get; set; } 
    }
}
