using System;
using RestSharp;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Exception when Newtonsoft.Json serializer cannot deserialze IRestResponse Content
    /// </summary>
    public class NewtonSoftJsonDeserializerException : Exception
    {
        /// <summary>
        /// Gets or sets the rest response.
        /// </summary>
        /// <value>The rest response.</value>
        public IRestResponse RestResponse { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NewtonSoftJsonDeserializerException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public NewtonSoftJsonDeserializerException(String message) : base(message) { }
    }
}
