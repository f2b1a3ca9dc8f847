using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Product List contains a list of Product objects
    /// </summary>
    public class ProductList
    {
        /// <summary>
        ///  products
        /// </summary>
        [JsonProperty("products")]
        public virtual List<Product> Products { get; set; }
    }
}
