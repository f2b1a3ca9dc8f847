/*
 * Runs the connector's pull readers and push processes end to end, over https, against the
 * in-memory WooCommerce store. A few tests call Client directly, and one uses a bare TLS listener.
 * Other tests add customers and products, so tests create records with a Guid in the email or SKU
 * and check with Find, Subset or lookups rather than fixed totals. Pulls are read through IReader:
 * MoveNext to each record, MoveChild into a named child collection and MoveParent back. Pushes are
 * judged by the audit entry kinds, the store's data afterwards and the Id written back into the
 * pushed document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Realisable.Data.Model;
using Realisable.Data.Transform;
using Realisable.Utils.DTO;
using Xunit;
using static ObviNo.Connectors45.WooCommerce.Tests.TestHost;

namespace ObviNo.Connectors45.WooCommerce.Tests
{
    /// <summary>
    /// One test a job, through the entry classes, against the stand-in store. Each test keeps to
    /// its own records of the seed: orders 101-102 are pulled, 104-105 pushed; customer 1 is read,
    /// customer 3 updated; TSHIRT-BLUE is read, TOTE-CANVAS and PATTERN-01 updated; order 103 is
    /// read and changed through Client.
    /// </summary>
    public class StoreJobTests
    {
        /// <summary>
        /// Gives the audit as a list of entry kinds, for example "Process,Insert" for one inserted
        /// record.
        /// </summary>
        private static string Kinds(Realisable.Jobs.Logging.TransformAuditController audit) =>
            string.Join(",", audit.Entries.Select(e => e.Kind));

        [Fact]
        public void Pull_orders_reads_the_orders_in_a_status_with_their_customer_and_lines()
        {
            // The option is given as "Processing", but the store matches status text exactly, so
            // finding order 101 shows it reached the store as "processing".
            var reader = Pull("Order", "Processing");

            Assert.True(Find(reader, "Id", "101"));
            Assert.Equal("processing", Value(reader, "Status"));
            Assert.Equal("jane.doe@example.com", Value(reader, "Email"));
            Assert.Equal("Leeds", Value(reader, "BillingAddressCity"));
            Assert.Equal("bacs", Value(reader, "PaymentMethodId"));

            // RecordCount counts the records of the current child collection: the two lines of
            // order 101.
            Assert.True(reader.MoveChild("OrderLineItem"));
            Assert.Equal(2, reader.RecordCount);
            Assert.True(reader.MoveNext());
            Assert.Equal("TSHIRT-BLUE", Value(reader, "Sku"));
            // MoveParent returns to order 101, so the next MoveChild looks at the same order's
            // coupon lines.
            reader.MoveParent();
            Assert.True(reader.MoveChild("OrderCouponLine"));
            Assert.True(reader.MoveNext());
            Assert.Equal("WELCOME5", Value(reader, "Code"));
            reader.MoveParent();

            Assert.True(Find(reader, "Id", "102"));
            // No order in processing comes after 102.
            Assert.False(reader.MoveNext());
        }

        [Theory]
        [InlineData("", "Please enter a value in the 'Order Status' field.")]
        [InlineData("shipped", "Please enter a valid order status.  Accepted values: pending, processing, on-hold, completed, cancelled, refunded, failed")]
        public void Pull_orders_refuses_a_missing_or_unknown_status(string status, string message)
        {
            // The list of accepted values in the message matches the statuses the store itself
            // accepts for orders.
            Assert.Equal(message, Assert.Throws<Exception>(() => Pull("Order", status)).Message);
        }

        [Fact]
        public void Pull_customers_reads_every_page_with_both_addresses()
        {
            var client = Client();
            // Eleven customers is one more than the store's default page of ten, so reading them
            // all means following X-WC-TotalPages to later pages. The Guid keeps the emails new,
            // because the store refuses an email already registered, whatever its case.
            var emails = Enumerable.Range(0, 11).Select(i => $"page{i}.{Guid.NewGuid():N}@example.com").ToList();
            foreach (var email in emails)
                client.CreateCustomer($@"{{ ""customer"": {{ ""email"": ""{email}"", ""billing_address"": {{ ""city"": ""Hull"" }}, ""shipping_address"": {{ ""city"": ""Selby"" }} }} }}");

            var reader = Pull("Customer");
            var read = new List<string>();
            while (reader.MoveNext())
            {
                read.Add(Value(reader, "Email"));
                // Customers from the seed or other tests are counted as read, but their addresses
                // are not checked.
                if (!emails.Contains(read.Last()))
                    continue;
                // On pull the address collections are named BillingAddress and ShippingAddress,
                // while a customer push uses CustomerBillingAddress and CustomerShippingAddress.
                foreach (var (record, city) in new[] { ("BillingAddress", "Hull"), ("ShippingAddress", "Selby") })
                {
                    Assert.True(reader.MoveChild(record));
                    Assert.True(reader.MoveNext());
                    Assert.Equal(city, Value(reader, "City"));
                    reader.MoveParent();
                }
            }

            // xUnit's Subset takes the superset first, so this requires every new email and the
            // seeded jane.doe to have been read, and allows any other customers.
            Assert.Subset(new HashSet<string>(read), new HashSet<string>(emails.Append("jane.doe@example.com")));
        }

        [Fact]
        public void Pull_customers_ends_when_a_page_has_no_page_count()
        {
            // A server of its own that answers every call with one customer and no X-WC-TotalPages.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var certificate = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.cert/cert.pfx"), "");
            // The server answers every call with the same single customer. A reader that kept
            // asking for pages would never reach the end, and only the ten-second wait stops the
            // test.
            Task.Run(() =>
            {
                while (true)
                    using (var tls = new SslStream(listener.AcceptTcpClient().GetStream()))
                    {
                        tls.AuthenticateAsServer(certificate);
                        var request = new StreamReader(tls);
                        // Reading up to the blank line skips the request line and headers. The GET
                        // calls carry no body.
                        while (request.ReadLine() != "") { }
                        var body = @"{ ""customers"": [ { ""id"": 1, ""email"": ""solo@example.com"" } ] }";
                        // Content-Length counts characters, which here equal bytes because the
                        // body is ASCII. Connection: close makes each call open a new connection,
                        // matching the loop's one request per accepted client.
                        var response = Encoding.UTF8.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n{body}");
                        tls.Write(response, 0, response.Length);
                    }
            });
            // The connection string passes Client's own checks: https, the wc-api/v3/ suffix, and
            // a key and secret that are not blank. This server checks neither.
            var system = new SystemConnectorDTO { ConnectionString = $"https://localhost:{((IPEndPoint)listener.LocalEndpoint).Port}/wc-api/v3/", UserId = "ck", Password = "cs" };

            try
            {
                // Running the pull on its own task turns a reader that never ends into a timed-out
                // assertion instead of a stuck test run.
                var pull = Task.Run(() =>
                {
                    var reader = new PullDataInterop();
                    reader.Initialise(Transform("Customer"), false, system);
                    return Find(reader, "Email", "solo@example.com") && !reader.MoveNext();
                });
                // Result is read only after Wait has returned true, so a timeout fails the
                // assertion instead of blocking.
                Assert.True(pull.Wait(TimeSpan.FromSeconds(10)) && pull.Result);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void Pull_products_reads_attributes_dimensions_and_images()
        {
            var reader = Pull("Product");

            Assert.True(Find(reader, "Sku", "TSHIRT-BLUE"));
            Assert.Equal("Blue T-Shirt", Value(reader, "Title"));
            // Each tuple gives a child collection, a field, its first record's value and the
            // collection's record count. The options array of the first attribute reads back as
            // the single text "[S, M, L]".
            foreach (var (record, field, value, count) in new[] { ("ProductAttributes", "Options", "[S, M, L]", 2), ("ProductDimensions", "Length", "30", 1), ("ProductImages", "Src", "https://shop.example.com/images/tshirt-blue.jpg", 1) })
            {
                Assert.True(reader.MoveChild(record));
                Assert.Equal(count, reader.RecordCount);
                Assert.True(reader.MoveNext());
                Assert.Equal(value, Value(reader, field));
                reader.MoveParent();
            }
        }

        [Fact]
        public void Push_customer_insert_writes_back_the_new_id_and_the_store_holds_the_addresses()
        {
            var email = $"nia.{Guid.NewGuid():N}@example.com";
            // An empty Id makes this an insert. The quotes and backslash in LastName must survive
            // escaping into JSON and come back unchanged.
            var run = Push("Customer", $@"<Records name='Customer'><Record>
                <Field name='Id' value='' /><Field name='Email' value='{email}' /><Field name='FirstName' value='Nia' /><Field name='LastName' value='&quot;Nia&quot; O\Hara' />
                <Records name='CustomerBillingAddress'><Record><Field name='City' value='Derby' /><Field name='Phone' value='01332 000' /></Record></Records>
                <Records name='CustomerShippingAddress'><Record><Field name='City' value='Ripon' /></Record></Records>
                </Record></Records>");

            Assert.Null(run.error);
            Assert.Equal("Process,Insert", Kinds(run.audit));
            // The store's new id is written into the pushed document's Id field, which is how the
            // test finds the customer.
            var id = int.Parse(run.document.SelectSingleNode("/Records/Record/Field[@name='Id']/@value").Value);
            var customer = Client().GetCustomerById(id);
            Assert.Equal((email, "Nia", "\"Nia\" O\\Hara"), (customer.Email, customer.FirstName, customer.LastName));
            Assert.Equal(("Derby", "01332 000", "Ripon"), (customer.BillingAddress.City, customer.BillingAddress.Phone, customer.ShippingAddress.City));
        }

        [Fact]
        public void Push_customer_update_changes_only_mapped_fields_and_warns_of_a_username()
        {
            // FirstName is mapped but empty, so the store keeps "Lena". Email is not mapped at all
            // and is kept too. Username is set and draws a warning instead of an error.
            var run = Push("Customer", @"<Records name='Customer'><Record>
                <Field name='Id' value='3' /><Field name='LastName' value='Schmidt' /><Field name='FirstName' value='' /><Field name='Username' value='lena.s' />
                <Records name='CustomerBillingAddress'><Record><Field name='City' value='Potsdam' /></Record></Records>
                </Record></Records>", eERPUpdateOperation.Update);

            Assert.Null(run.error);
            // Entries[1] below is the Warning, by the order shown here.
            Assert.Equal("Process,Warning,Update", Kinds(run.audit));
            Assert.Equal("Usernames cannot be changed.", run.audit.Entries[1].Reasons.Single().ErrorReason);
            var customer = Client().GetCustomerById(3);
            Assert.Equal(("Lena", "Schmidt", "lena.meyer", "lena.meyer@example.com"), (customer.FirstName, customer.LastName, customer.Username, customer.Email));
            // The store changes addresses field by field, so the new City keeps the seeded
            // Postcode.
            Assert.Equal(("Potsdam", "10115"), (customer.BillingAddress.City, customer.BillingAddress.Postcode));
        }

        [Theory]
        [InlineData(eTransformErrorAction.Proceed, "Process,Error,Update,Process,Error,Update")]
        [InlineData(eTransformErrorAction.Skip, "Process,Error,Process,Error")]
        [InlineData(eTransformErrorAction.Abort, "Process,Error")]
        public void Push_customer_errors_follow_the_error_action(eTransformErrorAction action, string kinds)
        {
            // Record one has an Id that is not a number, and record two an Id the store does not
            // hold. With Proceed each error is still followed by an Update entry, with Skip it is
            // not, and Abort stops after the first error and fails the run.
            var run = Push("Customer", @"<Records name='Customer'>
                <Record><Field name='Id' value='abc' /></Record><Record><Field name='Id' value='999999' /></Record></Records>", action: action);

            Assert.Equal(action == eTransformErrorAction.Abort, run.error != null);
            Assert.Equal(kinds, Kinds(run.audit));
            var reasons = run.audit.Entries.Where(e => e.Kind == "Error").Select(e => e.Reasons.Single().ErrorReason).ToList();
            Assert.EndsWith("Cannot parse 'Id' field to integer.", reasons[0]);
            if (action != eTransformErrorAction.Abort)
                Assert.EndsWith("No customer record found for Id = [999999]", reasons[1]);
        }

        [Fact]
        public void Push_products_inserts_a_new_sku_updates_a_known_one_and_refuses_a_type()
        {
            var sku = "MUG-" + Guid.NewGuid().ToString("N");
            // Record one has an empty Id and a new SKU, so it is inserted. Record two has no Id
            // field and a known SKU, so it updates that product. Record three asks for a grouped
            // type and is refused; Skip lets the run go on past it.
            var run = Push("Product", $@"<Records name='Product'>
                <Record><Field name='Id' value='' /><Field name='Sku' value='{sku}' /><Field name='Title' value='Mug' /><Field name='Description' value='A &quot;big&quot; mug \ cup' /><Field name='Type' value='simple' /></Record>
                <Record><Field name='Sku' value='TOTE-CANVAS' /><Field name='RegularPrice' value='11.00' /></Record>
                <Record><Field name='Sku' value='BOX-1' /><Field name='Type' value='grouped' /></Record></Records>", action: eTransformErrorAction.Skip);

            Assert.Equal("Process,Insert,Process,Update,Process,Error", Kinds(run.audit));
            Assert.Contains("Type: Only \"simple\" products", run.audit.Entries[5].Reasons.Single().ErrorReason);
            var client = Client();
            var mug = client.GetProductBySku(sku);
            // "//Field[@name='Id']" finds the first Id field in document order, which belongs to
            // the first record, the only one that has one.
            Assert.Equal(("Mug", "A \"big\" mug \\ cup", mug.Id.ToString()), (mug.Title.ToString(), mug.Description.ToString(), run.document.SelectSingleNode("//Field[@name='Id']/@value").Value));
            Assert.Equal("11.00", client.GetProductBySku("TOTE-CANVAS").RegularPrice.ToString());
            // The refused product is never created, so the lookup by SKU finds nothing.
            Assert.Null(client.GetProductBySku("BOX-1"));
        }

        [Fact]
        public void Push_sales_orders_changes_a_status_and_refuses_an_invalid_one()
        {
            // "Completed" is accepted and stored lowercase. "shipped" is refused with the same
            // wording the pull gives, and order 105 keeps its "pending".
            var run = Push("Order", @"<Records name='Order'>
                <Record><Field name='Id' value='104' /><Field name='Status' value='Completed' /></Record>
                <Record><Field name='Id' value='105' /><Field name='Status' value='shipped' /></Record></Records>", action: eTransformErrorAction.Skip);

            Assert.Equal("Process,Update,Process,Error", Kinds(run.audit));
            Assert.Contains("Please enter a valid order status.", run.audit.Entries[3].Reasons.Single().ErrorReason);
            var client = Client();
            Assert.Equal(("completed", "pending"), (client.GetOrderById(104).Status, client.GetOrderById(105).Status));
        }

        [Fact]
        public void Client_reads_a_single_orders_address_lines()
        {
            // The single order comes back as XML text whose Field elements spread the billing
            // address into named fields.
            Assert.Contains("name=\"BillingAddressAddress1\" value=\"Hauptstrasse 5\"", Client().XmlDocumentOrder(103));
        }

        [Fact]
        public void Client_create_customer_returns_the_new_customers_address()
        {
            var customer = Client().CreateCustomer($@"{{ ""customer"": {{ ""email"": ""road.{Guid.NewGuid():N}@example.com"", ""billing_address"": {{ ""address_1"": ""1 Road"" }} }} }}");

            Assert.Equal("1 Road", customer.BillingAddress.Address1);
        }

        [Fact]
        public void Client_update_order_status_returns_the_changed_order()
        {
            // "refunded" is one of the store's accepted statuses. Order 103 is changed only
            // through Client, so no pull depends on its status.
            var order = Client().UpdateOrderStatus(103, "refunded");

            Assert.Equal((103, "refunded"), (order.Id, order.Status));
        }

        [Fact]
        public void Client_update_product_changes_the_price_the_store_holds()
        {
            var client = Client();
            var product = client.GetProductBySku("PATTERN-01");
            // The price is changed on the product read back from the store and then sent in full.
            // The store applies only the fields it is given.
            product.RegularPrice = "4.50";
            client.UpdateProduct(product);

            Assert.Equal("4.50", client.GetProductBySku("PATTERN-01").RegularPrice.ToString());
        }

        [Fact]
        public void A_wrong_secret_returns_the_store_error_text()
        {
            var error = Assert.Throws<Exception>(() => Pull("Customer", secret: "cs_wrong"));

            // The store's 401 error code and message appear in the text after the fixed opening,
            // joined by " - ".
            Assert.Equal("The following errors were returned: woocommerce_api_authentication_error - Consumer key or secret is invalid", error.Message);
        }
    }
}
