/*
 * String constants for the WooCommerce connector: display names, icon and meta-document file names
 * for the pull and push sides, an order-status option key with its label, entity names, address
 * and payment prefixes, and one exception message text.
 */
using System;

namespace ObviNo.Connectors45.WooCommerce
{
    internal class Constants
    {
        /// <summary>
        /// Pull and push hold identical name and icon values but are separate constants, so
        /// changing one side leaves the other unchanged.
        /// </summary>
        public const String PULL_CONNECTOR_NAME = "WooCommerce";
        public const string PULL_CONNECTOR_ICON = "WooCommerce.bmp";
        public const String PULL_META_DOCUMENT = "PullMetaConnectorSource.xml";

        public const String PUSH_CONNECTOR_NAME = "WooCommerce";
        public const string PUSH_CONNECTOR_ICON = "WooCommerce.bmp";
        public const String PUSH_META_DOCUMENT = "PushMetaDocument.xml";

        public const String OPTION_ORDER_STATUS = "OptionOrderStatus";
        public const String OPTION_ORDER_STATUS_DESC = "Order Status";

        /// <summary>
        /// Each entity name is spelled exactly like a model class, such as Order or OrderLineItem.
        /// </summary>
        public const String ORDER = "Order";
        public const String ORDER_LINE_ITEM = "OrderLineItem";
        public const String ORDER_SHIPPING_LINE = "OrderShippingLine";
        public const String ORDER_TAX_LINE = "OrderTaxLine";
        public const String ORDER_FEE_LINE = "OrderFeeLine";
        public const String ORDER_COUPON_LINE = "OrderCouponLine";

        public const String CUSTOMER = "Customer";
        /// <summary>
        /// Kept as the text "0", although Order.CustomerId is an int.
        /// </summary>
        public const String CUSTOMER_NULL_ID_VALUE = "0";

        public const String PRODUCT = "Product";
        public const String PRODUCT_ATTRIBUTES = "ProductAttributes";
        public const String PRODUCT_DIMENSIONS = "ProductDimensions";
        public const String PRODUCT_DOWNLOADS = "ProductDownloads";
        public const String PRODUCT_IMAGES = "ProductImages";
        public const String PRODUCT_VARIATIONS = "ProductVariations";

        public const String PAYMENT_PREFIX = "Payment";
        public const String BILLING_ADDRESS_PREFIX = "BillingAddress";
        public const String SHIPPING_ADDRESS_PREFIX = "ShippingAddress";
        /// <summary>
        /// Holds a full message text, so a comparison against it matches only this exact wording.
        /// </summary>
        public const String SSL_TLS_EXCEPTION = "The following errors were returned: The underlying connection was closed: Could not establish trust relationship for the SSL/TLS secure channel.";
    }
}
