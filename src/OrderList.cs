using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Order List contains a list of Order objects
    /// </summary>
    public class OrderList
    {
        /// <summary>
        ///  orders
        /// </summary>
        [JsonProperty("orders")]
        public virtual List<Order> Orders { get; set; }
    }
}
