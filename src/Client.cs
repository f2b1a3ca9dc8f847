using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using ObviNo.Connectors45.WooCommerce;
using Newtonsoft.Json;
using RestSharp;
using Realisable.Data.Transform;
using Realisable.Utils.DTO;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Net;
using Realisable.Utils;

namespace ObviNo.Connectors45.WooCommerce
{
    public class Client
    {
        #region Private Fields

        private const string CONTENT_TYPE_HEADER = "Content-Type";
        private const string CONTENT_TYPE = "application/json";

        private string _url;
        private string _key;
        private string _secret;
        
        private RestClient _client;
        public bool _isConnected = false;

        #endregion

        #region Constructor

        public Client(string url,string key,string secret)
        {
            Init(url, key, secret);
        }

        public Client(SystemConnectorDTO system)
        {
            // The connection string is stored encrypted and is decrypted here. UserId and Password
            // serve as the API key and secret.
            Init(Encryption.DecryptString(system.ConnectionString, string.Empty), system.UserId, system.Password);
        }

        private void Init(string url, string key, string secret)
        {
            TraceWriter.Write(string.Format("Init({0}, {1})", url, key));

            // TLS 1.2 is forced process-wide before any request, since the store is reached only
            // over https. This setting affects every other connection in the same process.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            //Validate variables

            if (String.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException("Connection String cannot be blank.");
            }

            // Only https URLs are accepted, because the credentials travel in the query string.
            if (!url.StartsWith("https://"))
            {
                throw new ArgumentException("Connection string must begin with https://");
            }

            // The URL must end with the v3 API root, with or without a trailing slash. Resource
            // paths start with "/", so the base URL and path join into one request URL.
            if (!url.EndsWith(@"/wc-api/v3/") && !url.EndsWith(@"/wc-api/v3"))
            {
                throw new ArgumentException("Connection string does not end with WooCommerce API suffix.");
            }

            if (String.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("Username cannot be blank.");
            }

            if (String.IsNullOrEmpty(secret))
            {
                throw new ArgumentNullException("Password cannot be blank.");
            }

            _url = url;
            _key = key;
            _secret = secret;

            
            _client = new RestClient(_url);

            // The connected flag only means the settings passed validation. No request has been
            // sent to the server at this point.
            _isConnected = true;

        }
        #endregion

        #region Public Methods - Customers API

        /// <summary>
        /// Returns a data set of Customers from WooCommerce.
        /// </summary>
        /// <returns>List of <see cref="Customer"/> instances.</returns>
        public List<Customer> GetCustomers()
        {
            TraceWriter.Write("GetCustomers()");

            List<Customer> customers = new List<Customer>();

            // Each entry in the list is one page. Pages whose customer list is null are skipped.
            List<CustomerList> customerLists = GetDatas<CustomerList>("/customers/");
            if (customerLists != null)
            {
                foreach (CustomerList customerList in customerLists)
                {
                    if (customerList.Customers != null)
                    {
                        foreach (Customer customer in customerList.Customers)
                        {
                            customers.Add(customer);
                        }
                    }
                }
            }

            return customers;
        }

        /// <summary>
        /// Returns an individual <see cref="Customer"/> object from WooCommerce.
        /// </summary>
        /// <param name="customerId">Value of Id attribute for the Customer to be retrieved.</param>
        /// <returns>Instance of <see cref="Customer"/>.</returns>
        public Customer GetCustomerById(int customerId)
        {
            TraceWriter.Write(string.Format("GetCustomerById({0})", customerId));

            // Any failure, including an HTTP error raised by HandleResponse, is reported as null.
            // Callers therefore cannot tell "not found" apart from "request failed".
            try
            {
                ClientResponse<CustomerWrapper> response = GetData<CustomerWrapper>("/customers/" + customerId);
                if (response != null)
                {
                    if (response.Content != null)
                    {
                        if (!string.IsNullOrEmpty(response.Content))
                        {
                            CustomerWrapper wrapper = DeserializeJsonResponse<CustomerWrapper>(response.Content);
                            if (wrapper != null)
                            {
                                if (wrapper.Customer != null)
                                {
                                    return wrapper.Customer;
                                }
                            }
                        }
                    }
                }
                return null;
            }
            catch (Exception)
            {
                // Error getting the data.
                return null;
            }
        }

        public Customer CreateCustomer(string json)
        {
            TraceWriter.Write("CreateCustomer()");

            ClientResponse<CustomerWrapper> response = PostData<CustomerWrapper>("/customers/", json);

            if (response != null)
            {
                if (response.Content != null)
                {
                    if (!string.IsNullOrEmpty(response.Content))
                    {
                        CustomerWrapper wrapper = DeserializeJsonResponse<CustomerWrapper>(response.Content);
                        if (wrapper != null)
                        {
                            if (wrapper.Customer != null)
                            {
                                return wrapper.Customer;
                            }
                        }
                    }
                }
            }

            return null;
        }

        public Customer UpdateCustomer(Customer customer)
        {
            string json = JsonHelper.Serialize(customer, "customer");
            // The id comes from the customer object, and the body is wrapped under a "customer"
            // key.
            return UpdateCustomer(customer.Id, json);
        }

        public Customer UpdateCustomer(int id, string json)
        {
            string endpoint = string.Format("/customers/{0}", id);

            ClientResponse<CustomerWrapper> response = PutData<CustomerWrapper>(endpoint, json);

            if (response != null)
            {
                if (response.Content != null)
                {
                    if (!string.IsNullOrEmpty(response.Content))
                    {
                        CustomerWrapper wrapper = DeserializeJsonResponse<CustomerWrapper>(response.Content);
                        if (wrapper != null)
                        {
                            if (wrapper.Customer != null)
                            {
                                return wrapper.Customer;
                            }
                        }
                    }
                }

            }

            return null;
        }

        #endregion

        #region Public Methods - Products API

        /// <summary>
        /// Retrieves a list of products from WooCommerce.
        /// </summary>
        public List<Product> GetProducts()
        {
            TraceWriter.Write("GetProducts()");

            List<Product> products = new List<Product>();

            List<ProductList> productLists = GetDatas<ProductList>("/products/");
            if (productLists != null)
            {
                foreach (ProductList productList in productLists)
                {
                    if (productList.Products != null)
                    {
                        foreach (Product product in productList.Products)
                        {
                            products.Add(product);
                        }
                    }
                }
            }

            return products;
        }

        /// <summary>
        /// Retrieves a product by SKU from WooCommerce.
        /// </summary>
        /// <param name="sku">SKU of the product to be retrieved.</param>
        /// <returns>Instance of <see cref="Product"/>.</returns>
        public Product GetProductBySku(string sku)
        {
            string endpoint = BuildProductSkuEndpoint(sku);

            ClientResponse<ProductList> response = GetData<ProductList>(endpoint);

            if (response != null)
            {
                if ((response.Data != null) && (response.Data.Products != null))
                {
                    // Exactly one match returns that product. More than one throws, so an
                    // ambiguous SKU is never updated silently. Zero matches returns null.
                    if (response.Data.Products.Count == 1)
                    {
                        return response.Data.Products.First<Product>();
                    }
                    else if (response.Data.Products.Count > 1)
                    {
                        throw new Exception(string.Format("Multiple products found with sku = '{0}'.", sku));
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Creates a new Product in WooCommerce.
        /// </summary>
        /// <param name="json">JSON string containing the values to be inserted.</param>
        /// <returns>Instance of the new <see cref="Product"/> object.</returns>
        public Product CreateProduct(string json)
        {
            TraceWriter.Write(string.Format("CreateProduct({0})", json));

            ClientResponse<ProductWrapper> response = PostData<ProductWrapper>("/products/", json);

            if (response != null )
            {
                if (response.Data != null && response.Data.Product != null)
                {
                    return response.Data.Product;
                }
            }

            return null;
        }

        /// <summary>
        /// Updates a <see cref="Product"/> in WooCommerce.
        /// </summary>
        /// <param name="product">An instance of <see cref="Product"/> to be updated.</param>
        /// <returns>An updated instance of <see cref="Product"/>.</returns>
        public Product UpdateProduct(Product product)
        {
            string json = JsonHelper.Serialize(product, "product");
            return UpdateProduct(product.Id, json);
        }

        /// <summary>
        /// Updates a Product in WooCommerce.
        /// </summary>
        /// <param name="id">Value of the Id attribute for the Product to be updated.</param>
        /// <param name="json">JSON string containing the values to be updated.</param>
        /// <returns>Updated instance of <see cref="Product"/> object.</returns>
        public Product UpdateProduct(int id, string json)
        {
            string endpoint = string.Format("/products/{0}", id);

            ClientResponse<ProductWrapper> response = PutData<ProductWrapper>(endpoint, json);

            if (response != null )
            {
                if ( response.Data != null && response.Data.Product != null)
                {
                    return response.Data.Product;
                }
            }

            return null;
        }

        #endregion

        #region Public Methods - Orders API

        /// <summary>
        /// Retrieves a list of Orders in a specified status from WooCommerce.
        /// </summary>
        /// <param name="orderStatus">WooCommerce's Order Status.  Call <see cref="GetValidOrderStatuses"/> to get list of possible statuses. (ex.: "on-hold")</param>
        /// <returns>Instance of <see cref="OrderList"/>.</returns>
        public OrderList GetOrdersByStatus(string orderStatus)
        {
            string functionCall = string.Format("GetOrdersByStatus({0})", orderStatus);

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("status", orderStatus);

            RestRequest request = new RestRequest(GetOAuthEndpoint("/orders/", "GET", parameters));

            // The status filter is passed as a query parameter ahead of the credentials. The
            // default page arguments apply, so only one page is read.
            var response = Get<OrderList>(request);

            ClientResponse<OrderList> crOrderList = HandleResponse(response);

            // This deserializes from Content rather than using Data, so a response with an empty
            // body passes null to the deserializer.
            return DeserializeJsonResponse<OrderList>(crOrderList.Content, functionCall);
        }


        /// <summary>
        /// Retrieves an Order by Id from WooCommerce.
        /// </summary>
        /// <param name="orderId">Value of the Id attribute for the Order to be retrieved.</param>
        /// <returns>Instance of <see cref="Order"/>.</returns>
        public Order GetOrderById(int orderId)
        {
            string functionCall = string.Format("GetOrderById({0})", orderId);

            string endpoint = BuildOrderEndpoint(orderId);

            ClientResponse<OrderData> response = GetData<OrderData>(endpoint);

            if (response != null )
            {
                OrderData orderData = DeserializeJsonResponse<OrderData>(response.Content, functionCall);
                if (orderData != null && orderData.Order != null)
                {
                    return orderData.Order;
                }
            }

            return null;
        }

        /// <summary>
        /// Updates an Order's status in WooCommerce.
        /// </summary>
        /// <param name="orderId">Value of the Id attribute for the Order to be updated.</param>
        /// <param name="status">Value of the new status the Order.  Call <see cref="GetValidOrderStatuses"/> to get list of possible statuses. (ex.: "on-hold")></param>
        /// <returns>Instance of updated <see cref="Order"/>.</returns>
        public Order UpdateOrderStatus(int orderId, string status)
        {
            string functionCall = string.Format("UpdateOrderStatus({0}, {1})", orderId, status);

            string endpoint = BuildOrderEndpoint(orderId);
            string json = BuildOrderStatusJson(status);

            // The answer wraps the order under an "order" key.
            ClientResponse<OrderData> cOrder = PutData<OrderData>(endpoint, json);

            return DeserializeJsonResponse<OrderData>(cOrder.Content, functionCall)?.Order;
        }

        /// <summary>
        /// Retrieve a list of valid order statuses supported by WooCommerce API.
        /// </summary>
        /// <returns>List of string values indicating valid status options.</returns>
        public List<string> GetValidOrderStatuses()
        {
            string functionCall = "GetValidOrderStatuses()";

            TraceWriter.Write(functionCall);

            // This list is fixed in code, not fetched from the server. Order status input is
            // checked against it before any request is sent.
            return new List<string>{
                "pending",
                "processing",
                "on-hold",
                "completed",
                "cancelled",      
                "refunded",
                "failed"
            };
        }

        #endregion

        #region Public Static Functions

        /// <summary>
        /// Returns the API url for an Order.
        /// </summary>
        /// <returns>String value containing API url.</returns>
        private static string BuildOrderEndpoint(int orderId)
        {
            return string.Format("/orders/{0}", orderId);
        }

        private static string BuildProductSkuEndpoint(string sku)
        {
            // The SKU is escaped for the filter query. GetOAuthEndpoint sees the "?" and
            // joins its own arguments with "&".
            return string.Format("/products?filter[sku]={0}", Uri.EscapeDataString(sku));
        }

        /// <summary>
        /// Returns a Json string for an Order status update.
        /// </summary>
        /// <returns>String value contain Json text for updating Order status.</returns>
        private static string BuildOrderStatusJson(string status)
        {
            // The status is inserted verbatim between quotes, so it must contain no quote or
            // backslash characters. For example, "on-hold" yields { "order" : { "status" :
            // "on-hold" } }.
            return @"{ ""order"" : { ""status"" : """ + status + @""" } }";
        }

        /// <summary>
        /// Builds a JSON string from the values supplied in a Transaction for a product insert.
        /// </summary>
        /// <param name="transaction">Realisable Transaction object containing the values to be inserted.</param>
        /// <returns>String containing JSON generated from Transaction.</returns>
        public static string BuildProductJsonFromTransaction(Transaction transaction)
        {
            // Fields are walked in Product property order, so the JSON keys appear in that order.
            // A field is emitted only when the transaction both has it and has it set.
            List<string> productFields = Helper.GetProperties<Product>();

            Hashtable jsonFields = GetJsonPropertyFieldTypes(typeof(Product));

            List<string> kvp = new List<string>();
            StringBuilder jsonBuilder = new StringBuilder();

            foreach (string field in productFields)
            {
                if (transaction.HasField(field) && transaction.IsFieldSet(field))
                {
                    if (jsonFields.ContainsKey(field))
                    {
                        string value = transaction.GetValue<string>(field);

                        // Type accepts "simple" and "external" in any case, but the original
                        // casing is still written to the JSON.
                        if(field == "Type")
                        {
                            List<string> validTypes = new List<string>{ "simple", "external"};
                            if(!validTypes.Contains(value.ToLower()))
                            {
                                throw new ArgumentException("Type: Only \"simple\" products are currently supported.  You attempted to use the value '" + value.ToLower() + "'.");
                            }
                        }

                        // Status accepts publish, pending and draft case-insensitively, and the
                        // value is then written unchanged.
                        if(field == "Status")
                        {
                            List<string> validStatuses = new List<string>{ "publish", "pending", "draft"};
                            if(!validStatuses.Contains(value.ToLower()))
                            {
                                throw new ArgumentException("Status: Invalid value.  Only \"publish\", \"pending\", and \"draft\" are acceptable.");
                            }
                        }

                        if (field == "SalePriceDatesFrom")
                        {
                            if (IsSalesPriceDateValid(value) == false)
                            {
                                throw new ArgumentException("SalePriceDatesFrom: Invalid format.  Must be in YYYY-MM-DD format.");
                            }
                        }

                        if (field == "SalePriceDatesTo")
                        {
                            if (IsSalesPriceDateValid(value) == false)
                            {
                                throw new ArgumentException("SalePriceDatesTo: Invalid format.  Must be in YYYY-MM-DD format.");
                            }
                        }

                        JsonValue jsonProperty = (JsonValue)jsonFields[field];

                        // Backorders is the one field whose JSON type depends on its value.
                        // "notify" is written as a string, while "true" and "false" are written as
                        // bare booleans. The check is case-sensitive.
                        if (field == "Backorders")
                        {
                            //Backorders: Valid values are "notify", "true", and "false".  If value is not "notify", then the "backordered" attribute is indepedent from this value.
                            if(value == "notify")
                            {
                                kvp.Add(string.Format(@"""{0}"":""{1}""", jsonProperty.Value, value));
                            }
                            else if(value == "true" || value == "false")
                            {
                                kvp.Add(string.Format(@"""{0}"":{1}", jsonProperty.Value, value));
                            }
                            else
                            {
                                throw new ArgumentException("Backorders: Invalid value.  Only \"notify\", \"true\", and \"false\" are acceptable.");
                            }
                        }
                        else if (field == "Images")
                        {
                            kvp.Add(@"""images"": [ { ""src"": " + JsonConvert.ToString(value) + @", ""position"": 0 } ]");
                        }
                        else
                        {
                            // Boolean properties are written unquoted, so the transaction value
                            // must already be the literal true or false, or the body will not
                            // parse. Every other type is written as an escaped JSON string.
                            if(jsonProperty.Type == typeof(bool))
                            {
                                kvp.Add(string.Format(@"""{0}"":{1}", jsonProperty.Value, value));
                            }
                            else
                            {
                                kvp.Add(string.Format(@"""{0}"":{1}", jsonProperty.Value, JsonConvert.ToString(value)));
                            }
                        }
                    }
                }
            }

            // The product body is wrapped in a "product" object, as the v3 API expects. When no
            // fields qualify, the result is an empty product object.
            jsonBuilder.Append(@"{ ""product"": { ");
            jsonBuilder.Append(string.Join(", ", kvp.ToArray()));
            jsonBuilder.Append(@"} }");

            return jsonBuilder.ToString();
        }

        /// <summary>
        /// Builds a JSON string from the values supplied in a Transaction for a customer insert.
        /// </summary>
        /// <param name="transaction">Realisable Transaction object containing the values to be inserted.</param>
        /// <param name="iterator">Realisable TransactionIterator object (used to retrieve calvulated values).</param>
        /// <returns>String containing JSON generated from Transaction.</returns>
        public static string BuildCustomerInsertJsonFromTransaction(Transaction transaction, TransactionIterator iterator)
        {
            TraceWriter.Write("BuildCustomerInsertJsonFromTransaction()");

            Dictionary<string, string> customerFields = new Dictionary<string, string>();

            customerFields.Add("Email", "email");
            customerFields.Add("FirstName", "first_name");
            customerFields.Add("LastName", "last_name");
            customerFields.Add("Username", "username");
            customerFields.Add("Password", "password");
            
            return BuildCustomerJsonFromTransaction(transaction, iterator, customerFields);
        }

        /// <summary>
        /// Builds a JSON string from the BillingAddress field in a Transaction.
        /// </summary>
        /// <param name="transaction">Realisable Transaction object containing the values to be inserted.</param>
        /// <returns>String containing JSON generated from Transaction.</returns>
        public static string BuildCustomerBillingAddressJsonFromTransaction(Transaction transaction)
        {
            TraceWriter.Write("BuildCustomerBillingAddressJsonFromTransaction()");

            Dictionary<string, string> billingFields = new Dictionary<string, string>();

            billingFields.Add("FirstName", "first_name");
            billingFields.Add("LastName", "last_name");
            billingFields.Add("Company", "company");
            billingFields.Add("Address1", "address_1");
            billingFields.Add("Address2", "address_2");
            billingFields.Add("City", "city");
            billingFields.Add("State", "state");
            billingFields.Add("Postcode", "postcode");
            billingFields.Add("Country", "country");
            billingFields.Add("Email", "email");
            billingFields.Add("Phone", "phone");

            return BuildJsonFromTransaction<OrderAddress>(transaction, billingFields);
        }

        /// <summary>
        /// Builds a JSON string from the ShippingAddress field in a Transaction.
        /// </summary>
        /// <param name="transaction">Realisable Transaction object containing the values to be inserted.</param>
        /// <returns>String containing JSON generated from Transaction.</returns>
        public static string BuildCustomerShippingAddressJsonFromTransaction(Transaction transaction)
        {
            TraceWriter.Write("BuildCustomerShippingAddressJsonFromTransaction()");

            Dictionary<string, string> shippingFields = new Dictionary<string, string>();

            shippingFields.Add("FirstName", "first_name");
            shippingFields.Add("LastName", "last_name");
            shippingFields.Add("Company", "company");
            shippingFields.Add("Address1", "address_1");
            shippingFields.Add("Address2", "address_2");
            shippingFields.Add("City", "city");
            shippingFields.Add("State", "state");
            shippingFields.Add("Postcode", "postcode");
            shippingFields.Add("Country", "country");

            return BuildJsonFromTransaction<OrderAddress>(transaction, shippingFields);
        }


        /// <summary>
        /// Builds a JSON string from the values supplied in a Transaction for a customer insert.
        /// </summary>
        /// <param name="transaction">Realisable Transaction object containing the values to be inserted.</param>
        /// <param name="iterator">Realisable TransactionIterator object (used to retrieve calvulated values).</param>
        /// <param name="fields">Dictionary containing Realisable transaction fields (keys) and corresponding properties within the API (values).</param>
        /// <returns>String containing JSON generated from Transaction.</returns>
        private static string BuildCustomerJsonFromTransaction(Transaction transaction, TransactionIterator iterator, Dictionary<string,string> fields)
        {
            TraceWriter.Write("BuildCustomerJsonFromTransaction()");

            // Customer-level keys come first and the address objects are appended after them, so
            // the wrapped JSON follows that order.
            List<string> kvp = GetKeyValuePairs<Customer>(transaction, fields);

            string billing = string.Empty;
            string shipping = string.Empty;

            // Only the first child record of each address collection is used. The break after one
            // read makes any extra address rows ignored.
            if (iterator.HasChild("CustomerBillingAddress"))
            {
                if(iterator.MoveChild("CustomerBillingAddress"))
                {
                    while(iterator.Read())
                    {
                        billing = BuildCustomerBillingAddressJsonFromTransaction(iterator.Item());
                        break;
                    }
                    // MoveParent must follow MoveChild so the iterator is back on the customer
                    // before the shipping child is looked up. Without it, the second HasChild
                    // would run against the billing level.
                    iterator.MoveParent();
                }
            }

            if (iterator.HasChild("CustomerShippingAddress"))
            {
                if(iterator.MoveChild("CustomerShippingAddress"))
                {
                    while(iterator.Read())
                    {
                        shipping = BuildCustomerShippingAddressJsonFromTransaction(iterator.Item());
                        break;
                    }
                    iterator.MoveParent();
                }
            }


            // An address is added only when its builder produced text. An address child with no
            // set fields still yields "{  }" and is therefore included as an empty object.
            if (billing != string.Empty) { kvp.Add(@"""billing_address"": " + billing); }
            if (shipping != string.Empty) { kvp.Add(@"""shipping_address"": " + shipping); }
            
            return JsonHelper.Wrap(kvp, "customer");
        }

        #endregion

        #region Public Helper Functions

        /// <summary>
        /// Turns Realisable entity into JSON-formatted string used for API calls.  
        /// Iterates through the supplied List of fields, determines if it exists in the transaction, pulls the value and puts it into the appropriate field in the JSON string.
        /// </summary>
        /// <typeparam name="T">Entity for set of properties used to build the JSON string.</typeparam>
        /// <param name="transaction">Realisable Transaction object containing the values to be inserted.</param>
        /// <param name="fields">List of fields to be retrieved.</param>
        /// <returns>String containing JSON generated from Transaction.</returns>
        public static string BuildJsonFromTransaction<T>(Transaction transaction, IList<string> fields)
        {
            List<string> kvp = GetKeyValuePairs<T>(transaction, fields);

            return @"{ " + string.Join(", ", kvp.ToArray()) + @" }";
        }

        /// <summary>
        /// Turns Realisable entity into JSON-formatted string used for API calls.  
        /// Iterates through the supplied Dictionary, determines if it exists in the transaction, pulls the value and puts it into the appropriate property in the JSON string.
        /// </summary>
        /// <typeparam name="T">Entity for set of properties used to build the JSON string.</typeparam>
        /// <param name="transaction">Realisable Transaction object containing the values to be inserted.</param>
        /// <param name="fields">Dictionary containing Realisable transaction fields (keys) and corresponding properties within the API (values).</param>
        /// <returns>String containing JSON generated from Transaction.</returns>
        public static string BuildJsonFromTransaction<T>(Transaction transaction, Dictionary<string, string> fields)
        {
            List<string> kvp = GetKeyValuePairs<T>(transaction, fields);

            return @"{ " + string.Join(", ", kvp.ToArray()) + @" }";
        }

        /// <summary>
        /// Builds a list of key value pairs used for JSON string.  
        /// Iterates through the supplied List of fields, determines if it exists in the transaction, pulls the value and puts it into the appropriate property in the JSON string.
        /// </summary>
        /// <typeparam name="T">Entity for set of properties in a list.</typeparam>
        /// <param name="transaction">Realisable Transaction object containing the values to be inserted.</param>
        /// <param name="fields">List containing Realisable transaction fields (names within the transaction).</param>
        /// <returns>List containing strings.</returns>
        public static List<string> GetKeyValuePairs<T>(Transaction transaction, IList<string> fields)
        {
            List<string> kvp = new List<string>();

            Hashtable jsonFields = GetJsonPropertyFieldTypes(typeof(T));

            if (fields != null)
            {
                foreach (string field in fields)
                {
                    if (transaction.HasField(field) && transaction.IsFieldSet(field) && jsonFields.ContainsKey(field))
                    {
                        string value = transaction.GetValue<string>(field);

                        // Null and empty values are skipped entirely, so a blank transaction field
                        // never clears a value on the server.
                        if(!string.IsNullOrEmpty(value))
                        {
                            JsonValue jsonProperty = (JsonValue)jsonFields[field];
                            // The JSON key written here is the JsonProperty name of the field.
                            kvp.Add(JsonHelper.WriteString(jsonProperty.Value, value, jsonProperty.Type));
                        }
                    }
                }
            }

            return kvp;
        }

        /// <summary>
        /// Builds a list of key value pairs used for JSON string.  
        /// Iterates through the supplied Dictionary, determines if it exists in the transaction, pulls the value and puts it into the appropriate property in the JSON string.
        /// </summary>
        /// <typeparam name="T">Entity for set of properties in a list.</typeparam>
        /// <param name="transaction">Realisable Transaction object containing the values to be inserted.</param>
        /// <param name="fields">Dictionary containing Realisable transaction fields (keys) and corresponding properties within the API (values).</param>
        /// <returns>List containing strings.</returns>
        public static List<string> GetKeyValuePairs<T>(Transaction transaction, Dictionary<string, string> fields)
        {
            List<string> kvp = new List<string>();

            Hashtable jsonFields = GetJsonPropertyFieldTypes(typeof(T));

            if (fields != null)
            {
                foreach (KeyValuePair<string, string> field in fields)
                {
                    // A field must exist on the transaction, be set, and also be a
                    // JsonProperty-attributed property of T. Dictionary keys that are not
                    // properties of T are ignored.
                    if (transaction.HasField(field.Key) && transaction.IsFieldSet(field.Key) && jsonFields.ContainsKey(field.Key))
                    {
                        string value = transaction.GetValue<string>(field.Key);
                        if (!string.IsNullOrEmpty(value))
                        {
                            JsonValue jsonProperty = (JsonValue)jsonFields[field.Key];

                            // The dictionary value supplies the API key. For example, "Address1"
                            // is written as "address_1", while the value's CLR type comes from the
                            // T property.
                            kvp.Add(JsonHelper.WriteString(field.Value, value, jsonProperty.Type));
                        }
                    }
                }
            }

            return kvp;
        }

        #endregion

        #region Public Methods - XML Preview

        /// <summary>
        /// Retrieves a list of customers from WooCommerce and turns them into an XML document. 
        /// </summary>
        /// <returns>XML formatted string used for Receiver Preview.</returns>
        public string XmlDocumentCustomers()
        {
            TraceWriter.Write("XmlDocumentCustomers()");

            List<Customer> customers = GetCustomers();

            // Utf8StringWriter is used so the XML declaration reports UTF-8 rather than the UTF-16
            // that a plain StringWriter would give.
            using (StringWriter sw = new Utf8StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(sw))
                {
                    writer.WriteStartDocument();

                    writer.WriteStartElement("Records");
                    writer.WriteAttributeString("name", Constants.CUSTOMER);

                    // With no results, the document still contains an empty root Records element
                    // carrying the entity name.
                    if (customers.Count > 0)
                    {
                        List<string> customerFields = Helper.GetProperties<Customer>();
                        List<string> orderAddressFields = Helper.GetProperties<OrderAddress>();

                        foreach (Customer customer in customers)
                        {
                            TraceWriter.Write(string.Format("Iterating through customer - {0}", customer.Id));

                            writer.WriteStartElement("Record");

                            foreach (string field in customerFields)
                            {
                                // Addresses are written as nested Records rather than as flat
                                // fields on the customer record.
                                if (field != "BillingAddress" && field != "ShippingAddress")
                                {
                                    writer.WriteStartElement("Field");
                                    writer.WriteAttributeString("name", field);
                                    writer.WriteAttributeString("value", Helper.GetValue(customer, field));
                                    writer.WriteEndElement();
                                }
                            }

                            //Add Billing and Shipping Addresses
                            if (customer.BillingAddress != null)
                            {
                                writer.WriteStartElement("Records");
                                writer.WriteAttributeString("name", "BillingAddress");

                                WriteXmlEntity(writer, customer.BillingAddress, orderAddressFields);

                                writer.WriteEndElement();
                            }

                            if (customer.ShippingAddress != null)
                            {
                                writer.WriteStartElement("Records");
                                writer.WriteAttributeString("name", "ShippingAddress");

                                WriteXmlEntity(writer, customer.ShippingAddress, orderAddressFields);

                                writer.WriteEndElement();
                            }
                            

                            writer.WriteEndElement();

                        }
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }

                return sw.ToString();
            }
        }

        /// <summary>
        /// Retrieves a list of products from WooCommerce and turns them into an XML document. 
        /// </summary>
        /// <returns>XML formatted string used for Receiver Preview.</returns>
        public string XmlDocumentProducts()
        {
            TraceWriter.Write("XmlDocumentProducts()");

            List<Product> products = GetProducts();

            using (StringWriter sw = new Utf8StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(sw))
                {
                    writer.WriteStartDocument();

                    writer.WriteStartElement("Records");
                    writer.WriteAttributeString("name", Constants.PRODUCT);

                    if (products.Count > 0)
                    {
                        List<string> productFields = Helper.GetProperties<Product>();
                        List<string> productAttributeFields = Helper.GetProperties<ProductAttribute>();
                        List<string> productDimensionFields = Helper.GetProperties<ProductDimension>();
                        List<string> productDownloadFields = Helper.GetProperties<ProductDownload>();
                        List<string> productImageFields = Helper.GetProperties<ProductImage>();
                        List<string> productVariationFields = Helper.GetProperties<ProductVariation>();

                        // These names are excluded from the flat product fields. Variations is not
                        // in the list, so it is written both as a field value and as a child
                        // Records element.
                        string[] productChildArrays = { "Attributes", "Dimensions", "Images", "Downloads" };

                        foreach (Product product in products)
                        {
                            TraceWriter.Write(string.Format("Iterating through product - {0}", product.Id));

                            writer.WriteStartElement("Record");

                            foreach (string field in productFields)
                            {
                                if (!productChildArrays.Contains(field))
                                {
                                    writer.WriteStartElement("Field");
                                    writer.WriteAttributeString("name", field);
                                    writer.WriteAttributeString("value", Helper.GetValue(product, field));
                                    writer.WriteEndElement();
                                }
                            }

                            
                            if(product.Attributes != null)
                            {
                                writer.WriteStartElement("Records");
                                writer.WriteAttributeString("name", Constants.PRODUCT_ATTRIBUTES);

                                foreach(ProductAttribute attribute in product.Attributes)
                                {
                                    WriteXmlEntity(writer, attribute, productAttributeFields);
                                }

                                writer.WriteEndElement();
                            }

                            if (product.Dimensions != null)
                            {
                                writer.WriteStartElement("Records");
                                writer.WriteAttributeString("name", Constants.PRODUCT_DIMENSIONS);

                                ProductDimension productDimension = product.Dimensions;
                                WriteXmlEntity(writer, productDimension, productDimensionFields);

                                writer.WriteEndElement();
                            }

                            if (product.Downloads != null)
                            {
                                writer.WriteStartElement("Records");
                                writer.WriteAttributeString("name", Constants.PRODUCT_DOWNLOADS);

                                foreach (ProductDownload productDownload in product.Downloads)
                                {
                                    WriteXmlEntity(writer, productDownload, productDownloadFields);
                                }

                                writer.WriteEndElement();
                            }

                            if (product.Images != null)
                            {
                                writer.WriteStartElement("Records");
                                writer.WriteAttributeString("name", Constants.PRODUCT_IMAGES);

                                foreach (ProductImage productImage in product.Images)
                                {
                                    WriteXmlEntity(writer, productImage, productImageFields);
                                }

                                writer.WriteEndElement();
                            }

                            if (product.Variations != null)
                            {
                                writer.WriteStartElement("Records");
                                writer.WriteAttributeString("name", Constants.PRODUCT_VARIATIONS);

                                foreach (ProductVariation productVariation in product.Variations)
                                {
                                    WriteXmlEntity(writer, productVariation, productVariationFields);
                                }

                                writer.WriteEndElement();
                            }

                            writer.WriteEndElement();
                        }
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }

                return sw.ToString();
            }
        }

        /// <summary>
        /// Retrieves an individual order from WooCommerce and turns it into an XML document. 
        /// </summary>
        /// <param name="orderId">Id value of the WooCommerce order to be retrieved.</param>
        /// <returns>XML formatted string used for Receiver Preview.</returns>
        public string XmlDocumentOrder(int orderId)
        {
            TraceWriter.Write(string.Format("XmlDocumentOrder({0})", orderId));

            Order order = GetOrderById(orderId);

            // A single order is wrapped in a list so it shares the multi-order XML layout. If the
            // lookup returns null, that null element is still passed on.
            OrderList orderList = new OrderList();
            orderList.Orders = new List<Order>();
            orderList.Orders.Add(order);

            return XmlDocumentOrders(orderList);
        }

        /// <summary>
        /// Retrieves orders with the specified status from WooCommerce and turns them into an XML document. 
        /// </summary>
        /// <param name="orderStatus">Order Status in string format.</param>
        /// <returns>XML formatted string used for Receiver Preview.</returns>
        public string XmlDocumentOrders(string orderStatus)
        {
            TraceWriter.Write(string.Format("XmlDocumentOrders({0})", orderStatus));

            // Status validation is case-insensitive because the value is lowercased first. The
            // lowercased form is what gets sent to the server.
            if (String.IsNullOrEmpty(orderStatus))
            {
                throw new Exception("Please enter a value in the 'Order Status' field.");
            }
            else
            {
                orderStatus = orderStatus.ToLower();

                if (!GetValidOrderStatuses().Contains(orderStatus))
                {
                    throw new Exception("Please enter a valid order status.  Accepted values: " + string.Join(", ", GetValidOrderStatuses().ToArray()));
                }
            }

            OrderList orderList = GetOrdersByStatus(orderStatus);

            return XmlDocumentOrders(orderList);
        }

        /// <summary>
        /// Turns supplied List<Order> into an XML document. 
        /// </summary>
        /// <param name="orderList"><see cref="OrderList"/> (collection of <see cref="Order"/>) to be turned into XML.</param>
        /// <returns>XML formatted string used for Receiver Preview.</returns>
        public string XmlDocumentOrders(OrderList orderList)
        {
            if (orderList == null)
            {
                throw new ArgumentNullException("OrderList is null");
            }

            if (orderList.Orders == null)
            {
                throw new Exception("No orders found in OrderList object.");
            }

            // customerId is declared outside the order loop, so it keeps the last value read from
            // a CustomerId field across orders.
            string customerId = string.Empty;

            using (StringWriter sw = new Utf8StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(sw))
                {
                    writer.WriteStartDocument();

                    writer.WriteStartElement("Records");
                    writer.WriteAttributeString("name", Constants.ORDER);

                    if (orderList != null && orderList.Orders != null)
                    {
                        List<string> orderFields = Helper.GetProperties<Order>();
                        List<string> orderAddressFields = Helper.GetProperties<OrderAddress>();
                        List<string> orderLineItemFields = Helper.GetProperties<OrderLineItem>();
                        List<string> orderPaymentFields = Helper.GetProperties<OrderPayment>();
                        List<string> orderShippingLineFields = Helper.GetProperties<OrderShippingLine>();
                        List<string> orderTaxLineFields = Helper.GetProperties<OrderTaxLine>();
                        List<string> orderFeeLineFields = Helper.GetProperties<OrderFeeLine>();
                        List<string> orderCouponLineFields = Helper.GetProperties<OrderCouponLine>();
                        List<string> customerFields = Helper.GetProperties<Customer>();

                        //Do not add these fields to the Order fields list as these are children
                        string[] orderChildArrays = { "PaymentDetails", "BillingAddress", "ShippingAddress", "LineItems", "ShippingLines", "TaxLines", "FeeLines", "CouponLines" };

                        foreach (Order order in orderList.Orders)
                        {
                            TraceWriter.Write(string.Format("Iterating through order - {0}", order.Id));

                            //Write the Order header
                            writer.WriteStartElement("Record");
                            foreach (string field in orderFields)
                            {
                                if (!orderChildArrays.Contains(field))
                                {
                                    writer.WriteStartElement("Field");
                                    writer.WriteAttributeString("name", field);
                                    writer.WriteAttributeString("value", Helper.GetValue(order, field));
                                    writer.WriteEndElement();

                                    //Store the CustomerId in a field in-memory so that we can retrieve the Customer object
                                    if (field == "CustomerId")
                                    {
                                        customerId = Helper.GetValue(order, field);
                                    }
                                }
                            }

                            //Get the customer object for the Order
                            if (customerId != string.Empty && customerId != Constants.CUSTOMER_NULL_ID_VALUE)
                            {
                                // Customer fields are written into the order record under their
                                // plain names, with no prefix, and left empty when the customer
                                // cannot be read.
                                Customer customer = GetCustomerById(int.Parse(customerId)) ?? new Customer();

                                foreach (string field in customerFields)
                                {
                                    writer.WriteStartElement("Field");
                                    writer.WriteAttributeString("name", field);
                                    writer.WriteAttributeString("value", Helper.GetValue(customer, field));
                                    writer.WriteEndElement();
                                }
                            }

                            //Write Payment record
                            foreach (string field in orderPaymentFields)
                            {
                                writer.WriteStartElement("Field");
                                writer.WriteAttributeString("name", Constants.PAYMENT_PREFIX + field);
                                writer.WriteAttributeString("value", Helper.GetValue(order.PaymentDetails, field));
                                writer.WriteEndElement();
                            }

                            //Write Billing Address
                            foreach (string field in orderAddressFields)
                            {
                                writer.WriteStartElement("Field");
                                writer.WriteAttributeString("name", Constants.BILLING_ADDRESS_PREFIX + field);
                                writer.WriteAttributeString("value", Helper.GetValue(order.BillingAddress, field));
                                writer.WriteEndElement();
                            }

                            //Write Shipping Address
                            foreach (string field in orderAddressFields)
                            {
                                writer.WriteStartElement("Field");
                                writer.WriteAttributeString("name", Constants.SHIPPING_ADDRESS_PREFIX + field);
                                writer.WriteAttributeString("value", Helper.GetValue(order.ShippingAddress, field));
                                writer.WriteEndElement();
                            }

                            //Write OrderLineItem Childen Record(s), if there are any
                            if (order.LineItems != null)
                            {
                                writer.WriteStartElement("Records");
                                writer.WriteAttributeString("name", Constants.ORDER_LINE_ITEM);

                                foreach (OrderLineItem lineitem in order.LineItems)
                                {
                                    WriteXmlEntity(writer, lineitem, orderLineItemFields);
                                }

                                writer.WriteEndElement();
                            }

                            //Write OrderShippingLine Childen Record(s), if there are any
                            if (order.ShippingLines != null)
                            {
                                writer.WriteStartElement("Records");
                                writer.WriteAttributeString("name", Constants.ORDER_SHIPPING_LINE);

                                foreach (OrderShippingLine shippingline in order.ShippingLines)
                                {
                                    WriteXmlEntity(writer, shippingline, orderShippingLineFields);
                                }

                                writer.WriteEndElement();
                            }

                            //Write OrderTaxLine Childen Record(s), if there are any
                            if (order.TaxLines != null)
                            {
                                writer.WriteStartElement("Records");
                                writer.WriteAttributeString("name", Constants.ORDER_TAX_LINE);

                                foreach (OrderTaxLine taxline in order.TaxLines)
                                {
                                    WriteXmlEntity(writer, taxline, orderTaxLineFields);
                                }

                                writer.WriteEndElement();
                            }

                            //Write OrderFeeLine Childen Record(s), if there are any
                            if (order.FeeLines != null)
                            {
                                writer.WriteStartElement("Records");
                                writer.WriteAttributeString("name", Constants.ORDER_FEE_LINE);

                                foreach (OrderFeeLine feeline in order.FeeLines)
                                {
                                    WriteXmlEntity(writer, feeline, orderFeeLineFields);
                                }

                                writer.WriteEndElement();
                            }

                            //Write OrderCouponLine Childen Record(s), if there are any
                            if (order.CouponLines != null)
                            {
                                writer.WriteStartElement("Records");
                                writer.WriteAttributeString("name", Constants.ORDER_COUPON_LINE);

                                foreach (OrderCouponLine couponline in order.CouponLines)
                                {
                                    WriteXmlEntity(writer, couponline, orderCouponLineFields);
                                }

                                writer.WriteEndElement();
                            }


                            //End the Order Record
                            writer.WriteEndElement();
                        }
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
                return sw.ToString();
            }
        }

        #endregion


        #region Private/Helper Functions

        /// <summary>
        /// Maps each property name to its JSON name and CLR type. Properties with no JsonProperty
        /// attribute, or with more than one, are left out, so the builders silently skip those
        /// transaction fields.
        /// </summary>
        public static Hashtable GetJsonPropertyFieldTypes(Type type)
        {
            Hashtable jsonFields = new Hashtable();

            PropertyInfo[] properties = type.GetProperties();
            foreach (PropertyInfo property in properties)
            {
                var attributes = property.GetCustomAttributes(typeof(JsonPropertyAttribute), false).Cast<JsonPropertyAttribute>();

                if (attributes.Count() == 1)
                {
                    JsonValue jsonValue = new JsonValue
                    {
                        Value = attributes.Single().PropertyName,
                        Type = property.PropertyType
                    };

                    // Keys are C# property names such as "SalePrice", not JSON names. The
                    // transaction field names must match the property names exactly.
                    jsonFields.Add(property.Name, jsonValue);
                }
            }

            return jsonFields;
        }

        /// <summary>
        /// The pattern is not anchored, so any string that contains a YYYY-MM-DD run passes. For
        /// example, "x2024-01-01y" is accepted, while "2024-1-1" is rejected.
        /// </summary>
        public static bool IsSalesPriceDateValid(string salePriceDate)
        {
            Regex regex = new Regex(@"\d{4}-\d{2}-\d{2}");

            return regex.Match(salePriceDate).Success;
        }

        /// <summary>
        /// Writes a set number of fields to an XmlWriter.
        /// </summary>
        /// <param name="writer">XmlWriter containing a set of XML data.</param>
        /// <param name="entity">Entity whose field values are written.</param>
        /// <param name="fields">Variable used to store the set of fields to retrieve.</param>
        private void WriteXmlEntity(XmlWriter writer, object entity, IList<string> fields)
        {
            writer.WriteStartElement("Record");

            foreach (string field in fields)
            {
                writer.WriteStartElement("Field");
                writer.WriteAttributeString("name", field);
                writer.WriteAttributeString("value", Helper.GetValue(entity, field));
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Performs a GET request from a supplied API url that returns a response of that type.
        /// </summary>
        /// <typeparam name="T">Data type of the supplied response.</typeparam>
        /// <param name="endpoint">API url to call.</param>
        /// <returns>An instance of <see cref="ClientResponse{T}"/>.</returns>
        private ClientResponse<T> GetData<T>(string endpoint, int perPage = 10, int page = 1, int offset = 0) where T : new()
        {
            TraceWriter.Write(string.Format("GetData({0})", endpoint));

            endpoint = GetOAuthEndpoint(endpoint, "GET", null,perPage, page, offset);

            RestRequest request = new RestRequest(endpoint, Method.GET);
            var response = Get<T>(request);

            ClientResponse<T> clientResponse = HandleResponse(response);

            return clientResponse;
        }

        /// <summary>
        /// Fetches every page of a list endpoint. Each page is deserialized into one T, so the
        /// result holds one wrapper per page and callers must flatten the inner lists themselves.
        /// </summary>
        private List<T> GetDatas<T>(string endpoint, int perPage = 10, int page = 1, int offset = 0) where T : new()
        {
            TraceWriter.Write(string.Format("GetDatas({0})", endpoint));

            List<T> results = new List<T>();

            bool readComplete = false; 

            do
            {
                // Reading stops here unless the X-WC-TotalPages header names a further page.
                readComplete = true;

                // Retrieve the data for the current page and offset.
                ClientResponse<T> clientResponse = GetData<T>(endpoint, perPage, page, offset);

                if (clientResponse != null)
                {
                    // See if we have additional pages to return.
                    if (clientResponse.RestResponse != null)
                    {
                        if (clientResponse.RestResponse.Headers != null)
                        {
                            IList<Parameter> headers = clientResponse.RestResponse.Headers;

                            foreach (Parameter header in headers)
                            {
                                // The total page count comes from the X-WC-TotalPages response
                                // header. With 3 pages the loop requests page 1, then 2, then 3,
                                // and stops once the header value equals the current page.
                                if (header.Name == "X-WC-TotalPages")
                                {
                                    int pageCount;

                                    if (int.TryParse(header.Value.ToString(), out pageCount))
                                    {
                                        // A page count of 0 means the result set is empty, so
                                        // reading stops after the first request.
                                        if ((pageCount == page) || (pageCount == 0))
                                        {
                                            // Either we've reached the page count.
                                            readComplete = true;
                                        }
                                        else
                                        {
                                            // Or we need to iterate to the next page.
                                            page = page + 1;
                                            readComplete = false;
                                        }
                                    }
                                    else
                                    {
                                        // Integer could not be parsed from header.
                                        throw new Exception("Cannot parse returned page count to int.");
                                    }

                                    // Only the first X-WC-TotalPages header is used. Any later
                                    // duplicates are ignored.
                                    break; // Once we have found the page count, break out.
                                }
                            }

                            // The page body is added even on the final page. The completion flag
                            // is set before this point, but the loop only checks it after the body
                            // has been stored, so the last page is never dropped.
                            if (clientResponse.Content != null)
                            {
                                // This deserializes straight from Content rather than using
                                // RestSharp's Data, so the JsonProperty names on T drive the
                                // mapping.
                                results.Add(JsonConvert.DeserializeObject<T>(clientResponse.Content));                           
                            }
                        }
                    }
                }

            } while (readComplete != true);

            return results;
        }
        /// <summary>
        /// Performs a POST request from a supplied API url that returns a response of that type.
        /// </summary>
        /// <typeparam name="T">Data type of the supplied response.</typeparam>
        /// <param name="endpoint">API url to call.</param>
        /// <param name="json">JSON string containing values to be inserted.</param>
        /// <returns>An instance of <see cref="ClientResponse{T}"/>.</returns>
        private ClientResponse<T> PostData<T>(string endpoint, string json) where T : new()
        {
            TraceWriter.Write(string.Format("PostData({0})", endpoint));

            endpoint = GetOAuthEndpoint(endpoint);

            // With no method given to the constructor, the request starts as GET. Post then
            // switches it to POST before execution.
            RestRequest request = new RestRequest(endpoint);
            request.AddHeader(CONTENT_TYPE_HEADER, CONTENT_TYPE);
            // The body parameter is named with the content type. For a RequestBody parameter,
            // RestSharp uses that name as the body's content type.
            request.AddParameter(CONTENT_TYPE, json, ParameterType.RequestBody);

            

            var response = Post<T>(request);

            ClientResponse<T> clientResponse = HandleResponse(response);

            return clientResponse;
        }

        /// <summary>
        /// Performs a PUT request from a supplied API url that returns a response of that type.
        /// </summary>
        /// <typeparam name="T">Data type of the supplied response.</typeparam>
        /// <param name="endpoint">API url to call.</param>
        /// <param name="json">JSON string containing values to be updated.</param>
        /// <returns>An instance of <see cref="ClientResponse{T}"/>.</returns>
        private ClientResponse<T> PutData<T>(string endpoint, string json) where T : new()
        {
            // "PUT" is passed so that no paging arguments are added to the update URL.
            RestRequest request = new RestRequest(GetOAuthEndpoint(endpoint,"PUT"));
            request.AddHeader(CONTENT_TYPE_HEADER, CONTENT_TYPE);
            request.AddParameter(CONTENT_TYPE, json, ParameterType.RequestBody);

            var response = Put<T>(request);

            ClientResponse<T> clientResponse = HandleResponse(response);

            return clientResponse;
        }

        /// <summary>
        /// Performs a DELETE request from a supplied API url that returns a response of that type.
        /// </summary>
        /// <typeparam name="T">Data type of the supplied response.</typeparam>
        /// <param name="endpoint">API url to call.</param>
        /// <returns>An instance of <see cref="ClientResponse{T}"/>.</returns>
        private ClientResponse<T> DeleteData<T>(string endpoint) where T : new()
        {

            // This endpoint is used as given, without credentials. Callers must pass a URL that
            // already carries them.
            RestRequest request = new RestRequest(endpoint);

            var response = Delete<T>(request);

            ClientResponse<T> clientResponse = HandleResponse(response);

            return clientResponse;
        }

        /// <summary>
        /// Performs a generic GET request using supplied IRestRequest variable.
        /// </summary>
        /// <typeparam name="T">Data type of the supplied response.</typeparam>
        /// <param name="request">Instance of <see cref="IRestRequest"/>.</param>
        /// <returns>An instance of <see cref="IRestResponse{T}"/>.</returns>
        private IRestResponse<T> Get<T>(IRestRequest request) where T : new()
        {
            // The HTTP method is set on the request here rather than by the caller, so the same
            // RestRequest must not be reused across verbs.
            request.Method = Method.GET;

            var response = Execute<T>(request, _client);

            return response;
        }

        /// <summary>
        /// Performs a generic POST request using supplied IRestRequest variable.
        /// </summary>
        /// <typeparam name="T">Data type of the supplied response.</typeparam>
        /// <param name="request">Instance of <see cref="IRestRequest"/>.</param>
        /// <returns>An instance of <see cref="IRestResponse{T}"/>.</returns>
        private IRestResponse<T> Post<T>(IRestRequest request) where T : new()
        {
            request.Method = Method.POST;

            var response = Execute<T>(request, _client);

            return response;
        }

        /// <summary>
        /// Performs a generic PUT request using supplied IRestRequest variable.
        /// </summary>
        /// <typeparam name="T">Data type of the supplied response.</typeparam>
        /// <param name="request">Instance of <see cref="IRestRequest"/>.</param>
        /// <returns>An instance of <see cref="IRestResponse{T}"/>.</returns>
        private IRestResponse<T> Put<T>(IRestRequest request) where T : new()
        {
            request.Method = Method.PUT;

            var response = Execute<T>(request, _client);

            return response;
        }

        /// <summary>
        /// Performs a generic DELETE request using supplied IRestRequest variable.
        /// </summary>
        /// <typeparam name="T">Data type of the supplied response.</typeparam>
        /// <param name="request">Instance of <see cref="IRestRequest"/>.</param>
        /// <returns>An instance of <see cref="IRestResponse{T}"/>.</returns>
        private IRestResponse<T> Delete<T>(IRestRequest request) where T : new()
        {
            request.Method = Method.DELETE;

            var response = Execute<T>(request, _client);

            return response;
        }

        /// <summary>
        /// Performs a generic request using supplied IRestRequest and IRestClient variables.
        /// </summary>
        /// <typeparam name="T">Data type of the supplied response.</typeparam>
        /// <param name="restRequest">Instance of <see cref="IRestRequest"/>.</param>
        /// <param name="restClient">Instance of <see cref="IRestClient"/>.</param>
        /// <returns>An instance of <see cref="IRestResponse{T}"/>.</returns>
        private IRestResponse<T> Execute<T>(IRestRequest restRequest, IRestClient restClient) where T : new()
        {
            var response = restClient.Execute<T>(restRequest);

            return response;
        }

        /// <summary>
        /// Gets an instance of <see cref="IRestResponse"/> and handles any RESTful errors returned.
        /// </summary>
        /// <param name="request">Instance of <see cref="RestRequest"/> on which to perform a call.</param>
        /// <returns>An instance of <see cref="IRestResponse"/>.</returns>
        private IRestResponse GetIRestResponse(RestRequest request)
        {
            TraceWriter.Write("GetIRestResponse()");

            IRestResponse response = _client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK &&
                response.StatusCode != HttpStatusCode.Created &&
                response.StatusCode != HttpStatusCode.Accepted &&
                response.StatusCode != HttpStatusCode.NoContent
                )
            {
                try
                {
                    List<string> responseErrors = new List<string>();

                    Errors errors = JsonConvert.DeserializeObject<Errors>(response.Content);

                    if (errors != null)
                    {
                        if (errors.ErrorArray != null)
                        {
                            foreach (Error err in errors.ErrorArray)
                            {
                                string error = string.Format("{0} - {1}", err.Code, err.Message);

                                // The server reports a missing consumer key when the request was
                                // sent over plain HTTP, hence the added hint.
                                if (err.Message == "oauth_consumer_key parameter is missing")
                                {
                                    error += " - (This type of error indicates that you may be attempting an HTTP connection.)";
                                }

                                responseErrors.Add(error);
                            }
                        }
                    }

                    if (response.ResponseStatus == ResponseStatus.Error)
                    {
                        responseErrors.Add(response.ErrorMessage);
                    }

                    if (responseErrors.Count > 0)
                    {
                        throw new Exception(string.Concat("The following errors were returned: ", string.Join(", ", responseErrors.ToArray())));
                    }
                }
                catch (Exception ex)
                {
                    TraceWriter.WriteError(ex.Message);
                    throw;
                }
            }

            return response;
        }

        /// <summary>
        /// Handles the supplied response and returns a <see cref="ClientResponse{T}"/> object.
        /// </summary>
        /// <typeparam name="T">Data type of the supplied response.</typeparam>
        /// <param name="response"></param>
        /// <returns><see cref="ClientResponse{T}"/> object containing the instance of <see cref="IRestResponse{T}"/>, the raw Data returned, and/or the raw Content returned.</returns>
        private ClientResponse<T> HandleResponse<T>(IRestResponse<T> response)
        {
            TraceWriter.Write("HandleResponse()");

            ClientResponse<T> clientResponse = new ClientResponse<T>();

            if (response != null)
            {
                clientResponse.RestResponse = response;

                // Data and Content are copied only when present, so an empty body leaves
                // ClientResponse.Content null rather than an empty string.
                if (response.Data != null)
                {
                    clientResponse.Data = response.Data;
                }

                if (!String.IsNullOrEmpty(response.Content))
                {
                    clientResponse.Content = response.Content;
                }

                // Only 200, 201, 202 and 204 count as success. Any other status is turned into an
                // exception when the body carries WooCommerce error entries or the transport
                // reported an error.
                if (response.StatusCode != HttpStatusCode.OK &&
                (response.StatusCode != HttpStatusCode.Created &&
                response.StatusCode != HttpStatusCode.Accepted &&
                response.StatusCode != HttpStatusCode.NoContent))
                {
                    try
                    {
                        List<string> responseErrors = new List<string>();

                        
                        Errors errors = JsonConvert.DeserializeObject<Errors>(response.Content);
                        

                        if (errors != null)
                        {
                            if (errors.ErrorArray != null)
                            {
                                foreach (Error err in errors.ErrorArray)
                                {
                                    string error = String.Format("{0} - {1}", err.Code, err.Message);

                                    // This specific error text is extended with a hint, because
                                    // the server reports a missing consumer key when the request
                                    // did not go over HTTPS.
                                    if (err.Message == "oauth_consumer_key parameter is missing")
                                    {
                                        error += " - (This type of error indicates that you may be incorrectly attempting an HTTP connection.)";
                                    }

                                    responseErrors.Add(error);
                                }
                            }
                        }

                        if (response.ResponseStatus == ResponseStatus.Error)
                        {
                            responseErrors.Add(response.ErrorMessage);
                        }

                        // A non-success status with no parsable errors and no transport error does
                        // not throw here. The response is returned to the caller as-is, with Data
                        // and Content possibly unset.
                        if (responseErrors.Count > 0)
                        {
                            throw new Exception("The following errors were returned: " + string.Join(", ", responseErrors.ToArray()));
                        }
                    }
                    catch (JsonSerializationException ex)
                    {
                        TraceWriter.WriteException(ex);
                        throw;
                    }
                }


                // Transport or deserialization exceptions captured by RestSharp are rethrown even
                // on a success status, so callers never receive a half-filled response silently.
                if (response.ErrorException != null)
                {
                    throw response.ErrorException;
                }
            }

            return clientResponse;
        }

        /// <summary>
        /// Constructs the required OAuth endpoint
        /// </summary>
        /// <param name="endpoint">API call to be performed.</param>
        /// <param name="method">POST, PUT, GET, DELETE</param>
        /// <param name="parameters">Required API parameters to be submitted with request.</param>
        /// <returns><see cref="String"/> containting the OAuth endpoint.</returns>
        private string GetOAuthEndpoint(string endpoint, string method = "GET", Dictionary<string, string> parameters = null, int perPage = 10, int page = 1, int offset = 0)
        {
            List<string> args = new List<string>();

            // A null parameter set is treated as empty, so callers may omit it. Caller parameters
            // always come before the credential and paging arguments.
            parameters = parameters == null ? new Dictionary<string, string>() : parameters;

            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                args.Add(parameter.Key + "=" + parameter.Value);
            }

            args.Add(string.Format("consumer_key={0}", this._key));
            // Any trailing '&' characters are trimmed from the secret before it is placed in the
            // query string. A trailing ampersand would otherwise end the argument early and leave
            // an empty argument behind it.
            args.Add(string.Format("consumer_secret={0}", this._secret.TrimEnd(new char[] { '&' })));

            // Paging arguments are added only for GET. POST and PUT bodies address a single
            // resource, so their query string carries just the credentials and any supplied
            // parameters.
            if (method == "GET")
            {
                args.Add(string.Format("per_page={0}", perPage));
                args.Add(string.Format("page={0}", page));
                args.Add(string.Format("offset={0}", offset));
            }

            // Query arguments are appended with "&" when the endpoint already carries a query
            // string, as the SKU filter endpoint does, and with "?" otherwise. For example,
            // "/orders/" with GET defaults becomes
            // "/orders/?consumer_key=..&consumer_secret=..&per_page=10&page=1&offset=0".
            endpoint = endpoint + (endpoint.Contains("?") ? "&" : "?") + string.Join("&", args.ToArray());

            return endpoint;
        }

        /// <summary>
        /// Deserializes a JSON string into the supplied type.
        /// </summary>
        /// <typeparam name="T">Data type of the supplied response.</typeparam>
        /// <param name="jsonResponse"></param>
        /// <param name="functionCall"></param>
        /// <returns>An instance of <see cref="T"/>.</returns>
        private T DeserializeJsonResponse<T>(string jsonResponse, string functionCall = "")
        {
            // The full JSON body is traced, including any customer data it contains.
            TraceWriter.Write(string.Format("DeserializeJsonResponse({0})", functionCall));
            TraceWriter.Write("JSON: " + jsonResponse);

            try
            {
                // Deserialization failures are logged and then rethrown unchanged, so callers see
                // the original Json.NET exception.
                return JsonConvert.DeserializeObject<T>(jsonResponse);
            }
            catch (Exception ex)
            {
                TraceWriter.WriteException(ex);
                throw;
            }
        }
        #endregion
    }
}
