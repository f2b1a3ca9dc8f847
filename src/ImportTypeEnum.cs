namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    /// The import types PushDataInterop supports, by the names of the transform option.
    /// </summary>
    public enum ImportTypeEnum
    {
        Order,
        Product,
        Customer
    }
}
