using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Billing or shipping address of an order or a customer
    /// </summary>
    public class OrderAddress
    {
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("first_name")]
        public virtual string FirstName { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("last_name")]
        public virtual string LastName { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("company")]
        public virtual string Company { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("address_1")]
        public virtual string Address1 { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("address_2")]
        public virtual string Address2 { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("city")]
        public virtual string City { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("state")]
        public virtual string State { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("postcode")]
        public virtual string Postcode { get; set; }
        /// <summary>
        ///  string, ISO code
        /// </summary>
        [JsonProperty("country")]
        public virtual string Country { get; set; }
        /// <summary>
        ///  string, billing address only
        /// </summary>
        [JsonProperty("email")]
        public virtual string Email { get; set; }
        /// <summary>
        ///  string, billing address only
        /// </summary>
        [JsonProperty("phone")]
        public virtual string Phone { get; set; }
    }
}
