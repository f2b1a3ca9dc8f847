using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Errors received after a response
    /// </summary>
    public class Errors
    {
        /// <summary>
        ///  Error messages array
        /// </summary>
        [JsonProperty("errors")]
        public List<Error> ErrorArray { get; set; }
    }
}
