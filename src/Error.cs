using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Error received after a response
    /// </summary>
    public class Error
    {
        /// <summary>
        ///  Error code
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }
        /// <summary>
        ///  Error message
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
