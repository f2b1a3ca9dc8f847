using RestSharp;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Response from client request
    /// </summary>
    public class ClientResponse<T>
    {
        /// <summary>
        ///  Response body. eg. return JSON 
        /// </summary>
        /// <value>The content.</value>
        public string Content { get; set; }

        /// <summary>
        ///  Gets or sets the data property.
        /// </summary>
        public T Data { get; set; }
        /// <summary>
        ///  response from restsharp client
        /// </summary>
        public IRestResponse RestResponse { get; set; }
        /// <summary>
        ///  contain all errors, if any
        /// </summary>
        public Errors ResponseErrors { get; set; }
    }
}
