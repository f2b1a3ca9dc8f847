using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Product Download
    /// </summary>
    public class ProductDownload
    {
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("id")]
        public virtual string Id { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("name")]
        public virtual string Name { get; set; }
        /// <summary>
        ///  URL
        /// </summary>
        [JsonProperty("file")]
        public virtual string File { get; set; }
    }
}
