namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  Product Variation placeholder
    /// </summary>
    public class ProductVariation
    {
    }
}
