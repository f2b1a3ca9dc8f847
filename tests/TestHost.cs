/*
 * Builds the connector's reader and writer for tests, with connection settings read from
 * environment variables and local fallbacks. System supplies those settings, and Transform carries
 * the import type and the order status option. Pull and Push pass both into PullDataInterop and
 * PushDataInterop. Push records any exception from processing and returns it alongside the audit
 * and the parsed document. Value, Find and FirstRecord read fields and records back for
 * assertions.
 */
using System;
using System.Xml;
using ObviNo.Connectors45.WooCommerce;
using Xunit;
using Realisable.Data.Model;
using Realisable.Data.Transform;
using Realisable.JobDefinition;
using Realisable.Jobs.Logging;
using Realisable.Resources;
using Realisable.Utils.DTO;

namespace ObviNo.Connectors45.WooCommerce.Tests
{
    /// <summary>
    /// Joins the connector's entry classes as the host does, against the store that test.sh starts
    /// (WC_URL, WC_KEY, WC_SECRET).
    /// </summary>
    internal static class TestHost
    {
        /// <summary>
        /// Only an unset variable, which gives null, falls back; a variable set to an empty string
        /// is used as it is.
        /// </summary>
        private static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

        /// <summary>
        /// A non-null secret replaces the password; with null, WC_SECRET or cs_test is used.
        /// </summary>
        public static SystemConnectorDTO System(string secret = null) => new SystemConnectorDTO
        {
            SystemId = "store",
            ConnectionString = Setting("WC_URL", "https://localhost:8444/wc-api/v3/"),
            UserId = Setting("WC_KEY", "ck_test"),
            Password = secret ?? Setting("WC_SECRET", "cs_test")
        };

        public static Client Client() => new Client(System());

        public static TransformDefinition Transform(string importType, string orderStatus = null)
        {
            var transform = new TransformDefinition { TransformId = "test-" + importType };
            transform.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, importType);
            transform.Options.SetProperty("OptionOrderStatus", orderStatus);
            return transform;
        }

        public static PullDataInterop Pull(string importType, string orderStatus = null, string secret = null)
        {
            var reader = new PullDataInterop();
            reader.Initialise(Transform(importType, orderStatus), false, System(secret));
            return reader;
        }

        public static string Value(IReader reader, string field)
        {
            // GetValues takes the field list by reference, so it needs a local array; index 0 is
            // the one field asked for.
            var fieldIds = new[] { field };
            return reader.GetValues(ref fieldIds)[0];
        }

        /// <summary>Moves to the first record whose field holds the value.</summary>
        public static bool Find(IReader reader, string field, string value)
        {
            // The search starts from the reader's current position, so a second call continues
            // after the previous match; on false the reader has run past its last record.
            while (reader.MoveNext())
                if (Value(reader, field) == value)
                    return true;
            return false;
        }

        public static XmlDocument Document(string xml)
        {
            var document = new XmlDocument();
            document.LoadXml(xml);
            return document;
        }

        /// <summary>The first record of a one-record Records document.</summary>
        public static Transaction FirstRecord(string xml)
        {
            var iterator = new TransactionIterator(Document(xml));
            // Read is called once, so Item gives the first record and any later records are
            // ignored.
            iterator.Read();
            return iterator.Item();
        }

        public static (TransformAuditController audit, XmlDocument document, Exception error) Push(
            string importType, string xml, eERPUpdateOperation operation = eERPUpdateOperation.InsertUpdate,
            eTransformErrorAction action = eTransformErrorAction.Abort)
        {
            var audit = new TransformAuditController();
            var document = Document(xml);
            var process = new PushDataInterop();
            process.Initialise(Transform(importType), new TransactionIterator(document), false, action, operation, System(), audit);
            // Record.Exception gives null when Process completes, so a failure comes back as a
            // value for the test to check instead of being thrown.
            var error = Record.Exception(() => process.Process());
            return (audit, document, error);
        }
    }
}
