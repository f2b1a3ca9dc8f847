using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Customer List contains a list of Customer objects
    /// </summary>
    public class CustomerList
    {
        /// <summary>
        ///  customers
        /// </summary>
        [JsonProperty("customers")]
        public virtual List<Customer> Customers { get; set; }
    }
}
