namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  holds a single order object. Used for POST request
    /// </summary>
    public class OrderData
    {
        /// <summary>
        ///  Gets or sets the order.
        /// </summary>
        /// <value>The order.</value>
        public Order Order { get; set; }
    }
}
