/*
 * Checks the connector rules that can be tested without a store: Client's settings checks, the
 * JSON builders, SetField's conversions, the designer extender and the push processes' check of
 * the first record's type. Each input is a small Records/Record/Field document built through
 * TestHost, where an empty value means mapped but not set and a missing Field means not mapped.
 * The assertions compare exact JSON text and exact messages, so a change in key order, spacing or
 * wording breaks them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Realisable.Data.Transform;
using Realisable.Jobs.Logging;
using Realisable.Utils.DTO;
using Xunit;
using static ObviNo.Connectors45.WooCommerce.Tests.TestHost;

namespace ObviNo.Connectors45.WooCommerce.Tests
{
    /// <summary>The rules that need no store.</summary>
    public class ConnectorRuleTests
    {
        /// <summary>
        /// Each row gets one setting wrong. The fourth row's URL has no trailing slash, yet the
        /// expected message is about the key, so the suffix check must accept "wc-api/v3" without
        /// the slash.
        /// </summary>
        [Theory]
        [InlineData("", "ck", "cs", "Connection String cannot be blank.")]
        [InlineData("http://shop.example.com/wc-api/v3/", "ck", "cs", "Connection string must begin with https://")]
        [InlineData("https://shop.example.com/wp-json/wc/v3/", "ck", "cs", "Connection string does not end with WooCommerce API suffix.")]
        [InlineData("https://shop.example.com/wc-api/v3", "", "cs", "Username cannot be blank.")]
        [InlineData("https://shop.example.com/wc-api/v3/", "ck", "", "Password cannot be blank.")]
        public void Client_refuses_incomplete_settings(string url, string key, string secret, string message)
        {
            var error = Assert.ThrowsAny<ArgumentException>(() => new Client(url, key, secret));

            // Contains rather than Equal, because an ArgumentException built with a parameter name
            // adds that name to its Message.
            Assert.Contains(message, error.Message);
        }

        [Fact]
        public void Product_json_holds_the_set_fields_under_their_json_names()
        {
            // RegularPrice is empty, so it must be left out of the JSON. The expected text lists
            // keys by JSON name rather than in field order, writes Backorders "true" as a JSON
            // boolean, and turns the single image URL into an array of one object at position 0.
            var transaction = FirstRecord(@"<Records name='Product'><Record>
                <Field name='Title' value='Mug' /><Field name='Sku' value='MUG-1' /><Field name='RegularPrice' value='' />
                <Field name='Type' value='External' /><Field name='Status' value='Draft' /><Field name='SalePriceDatesTo' value='2026-12-31' />
                <Field name='Backorders' value='true' /><Field name='Images' value='https://img.example.com/mug.jpg' /></Record></Records>");

            Assert.Equal(@"{ ""product"": { ""backorders"":true, ""images"": [ { ""src"": ""https://img.example.com/mug.jpg"", ""position"": 0 } ], " +
                         @"""sale_price_dates_to"":""2026-12-31"", ""sku"":""MUG-1"", ""status"":""Draft"", ""title"":""Mug"", ""type"":""External""} }",
                         Client.BuildProductJsonFromTransaction(transaction));
        }

        [Theory]
        [InlineData("Backorders", "notify", @"""backorders"":""notify""")]
        [InlineData("Backorders", "yes", "Backorders: Invalid value.")]
        [InlineData("Type", "variable", "Type: Only \"simple\" products are currently supported.")]
        [InlineData("Status", "private", "Status: Invalid value.")]
        [InlineData("SalePriceDatesFrom", "01/12/2026", "SalePriceDatesFrom: Invalid format.")]
        [InlineData("SalePriceDatesTo", "2026-1-31", "SalePriceDatesTo: Invalid format.")]
        public void Product_json_checks_the_fields_with_fixed_values(string field, string value, string expected)
        {
            var transaction = FirstRecord($"<Records name='Product'><Record><Field name='{field}' value='{value}' /></Record></Records>");

            // Record.Exception catches whatever goes wrong. If the builder returned JSON without
            // the fragment, the caught ContainsException fails the IsType check below, so the test
            // still fails.
            var error = Record.Exception(() => Assert.Contains(expected, Client.BuildProductJsonFromTransaction(transaction)));

            // A refusal must be an ArgumentException whose message begins with the field name. For
            // example, "2026-1-31" is refused because its month has one digit.
            if (error != null)
                Assert.StartsWith(expected, Assert.IsType<ArgumentException>(error).Message);
        }

        [Fact]
        public void Customer_insert_json_takes_the_first_address_of_each_child_collection()
        {
            // Id and Password are empty, so they are not sent. The second billing Record is
            // ignored, and the shipping Phone, although set, is missing from the expected JSON
            // while the billing Phone is kept.
            var iterator = new TransactionIterator(Document(@"<Records name='Customer'><Record>
                <Field name='Id' value='' /><Field name='Email' value='ann@example.com' /><Field name='FirstName' value='Ann' /><Field name='Password' value='' />
                <Records name='CustomerBillingAddress'>
                  <Record><Field name='Address1' value='1 Quay' /><Field name='Phone' value='0100' /></Record>
                  <Record><Field name='Address1' value='2 Quay' /></Record>
                </Records>
                <Records name='CustomerShippingAddress'><Record><Field name='City' value='Hull' /><Field name='Phone' value='0200' /></Record></Records>
                </Record></Records>"));
            iterator.Read();

            var json = Client.BuildCustomerInsertJsonFromTransaction(iterator.Item(), iterator);

            Assert.Equal(@"{ ""customer"": { ""email"":""ann@example.com"", ""first_name"":""Ann"", " +
                         @"""billing_address"": { ""address_1"":""1 Quay"", ""phone"":""0100"" }, ""shipping_address"": { ""city"":""Hull"" } } }", json);
            // Read at the top level returns false only if the builder has moved the iterator back
            // up from the child collections. Left inside the two-record billing collection, Read
            // could still move to "2 Quay".
            Assert.False(iterator.Read());
        }

        [Fact]
        public void Json_from_a_field_list_uses_the_json_names_and_escapes_values()
        {
            // The XML entity &quot; gives the value a literal quote, which the JSON must escape as
            // \".
            var transaction = FirstRecord(@"<Records name='Address'><Record>
                <Field name='Address1' value='Flat &quot;B&quot;, 1 Quay' /><Field name='City' value='Hull' /></Record></Records>");

            Assert.Equal(@"{ ""address_1"":""Flat \""B\"", 1 Quay"", ""city"":""Hull"" }",
                         Client.BuildJsonFromTransaction<OrderAddress>(transaction, new List<string> { "Address1", "City" }));
        }

        [Fact]
        public void SetField_converts_set_values_and_leaves_unset_ones()
        {
            var transaction = FirstRecord(@"<Records name='OrderLineItem'><Record>
                <Field name='Quantity' value='3' /><Field name='Price' value='4.50' /><Field name='Name' value='' /></Record></Records>");
            // The starting values show which fields SetField leaves alone.
            var item = new OrderLineItem { Name = "Mug", Sku = "MUG-1" };
            var helper = new ImportHelper("t", new TransformAuditController());

            foreach (var field in new[] { "Quantity", "Price", "Name", "Sku" })
                helper.SetField(item, field, transaction);

            // Quantity "3" becomes an int and Price "4.50" a decimal. Name is mapped but empty,
            // and Sku is not in the record at all, so both keep their starting values.
            Assert.Equal(3, item.Quantity);
            Assert.Equal(4.50m, item.Price);
            Assert.Equal("Mug", item.Name);
            Assert.Equal("MUG-1", item.Sku);
        }

        [Fact]
        public void Designer_gets_the_connector_and_fills_descriptions_once_a_record()
        {
            var extender = new PullDataExtender();
            // Before ConnectorSettings is set, PermittedImports throws a plain Exception rather
            // than returning an empty list.
            Assert.Throws<Exception>(() => extender.PermittedImports);

            extender.ConnectorSettings = new SystemConnectorDTO { SystemId = "one" };
            extender.ImportType = "Order";
            var field = extender.MetaDataDocument["Order"].Single(r => r.Id == "Order").Fields.Single(f => f.Id == "BillingAddressFirstName");
            var id = extender.MetaDataDocument["Order"].Single(r => r.Id == "Order").Fields.Single(f => f.Id == "CustomerIP");

            Assert.Equal("WooCommerce", extender.PrettifiedConnectorName("en"));
            using (var bitmap = extender.ConnectorBitmap)
                Assert.Equal(16, bitmap.Width);
            Assert.Equal(new[] { "Order", "Customer", "Product" }, extender.PermittedImports.Select(i => i.Id));
            // Descriptions are split from the field ids at capitals, but a run of capitals stays
            // together: "CustomerIP" gives "Customer IP".
            Assert.Equal("Billing Address First Name", field.Description);
            Assert.Equal("Customer IP", id.Description);

            // The later checks rely on MetaDataDocument handing back the same Field objects, so a
            // cleared description shows whether it is filled again.
            field.Description = string.Empty;
            extender.ImportType = "Order";
            // Setting ImportType again with the same SystemId does not refill the description. A
            // different SystemId, below, does.
            Assert.Equal(string.Empty, field.Description);

            extender.ConnectorSettings = new SystemConnectorDTO { SystemId = "two" };
            extender.ImportType = "Order";
            Assert.Equal("Billing Address First Name", field.Description);

            var option = Assert.Single(extender.GetReaderOptions("en"));
            Assert.Equal(("OptionOrderStatus", "Order Status"), (option.Id, option.Description));
        }

        [Theory]
        [InlineData("Order", "Sales Order")]
        [InlineData("Product", "Product")]
        [InlineData("Customer", "Customer")]
        public void Push_refuses_a_first_record_of_another_type(string importType, string description)
        {
            var run = Push(importType, "<Records name='Invoice'><Record><Field name='Id' value='1' /></Record></Records>");

            // The message names the import by its description ("Sales Order" for Order), and the
            // empty audit shows the record was refused before any Process entry.
            Assert.Equal($"Invalid Data Structure. The {description} Import does not contain a [{importType}] record.", run.error.Message);
            Assert.Empty(run.audit.Entries);
        }
    }
}
