using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Customer model
    /// </summary>
    public class Customer
    {
        /// <summary>
        ///  int
        /// </summary>
        [JsonProperty("id")]
        public virtual int Id { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("email")]
        public virtual string Email { get; set; }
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
        [JsonProperty("username")]
        public virtual string Username { get; set; }
        /// <summary>
        ///  string, write-only
        /// </summary>
        [JsonProperty("password")]
        public virtual string Password { get; set; }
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
    }
}
