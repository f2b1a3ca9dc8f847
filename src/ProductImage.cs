using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Product Image
    /// </summary>
    public class ProductImage
    {
        /// <summary>
        ///  int
        /// </summary>
        [JsonProperty("id")]
        public virtual int Id { get; set; }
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
        ///  URL
        /// </summary>
        [JsonProperty("src")]
        public virtual string Src { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("title")]
        public virtual string Title { get; set; }
        /// <summary>
        ///  string
        /// </summary>
        [JsonProperty("alt")]
        public virtual string Alt { get; set; }
        /// <summary>
        ///  int
        /// </summary>
        [JsonProperty("position")]
        public virtual int Position { get; set; }
    }
}
