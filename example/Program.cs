// The host's part, in short: loads the connector's three entry classes by name, as the host program
// loads a plug-in, and runs them on the host SDK's stand-in types against a WooCommerce store.
// Settings: WC_URL, WC_KEY and WC_SECRET; the defaults match the stand-in store that run.sh starts.
using System;
using System.Linq;
using System.Xml;
using Realisable.Connectors;
using Realisable.Data.Model;
using Realisable.Data.Transform;
using Realisable.JobDefinition;
using Realisable.Jobs.Logging;
using Realisable.Resources;
using Realisable.Utils;
using Realisable.Utils.DTO;

/// <summary>
/// Each command loads its own connector classes: design uses PullDataExtender, pull uses
/// PullDataExtender and PullDataInterop, and push uses PushDataInterop.
/// </summary>
internal static class Program
{
    /// <summary>
    /// The pull status and the push operation and error action are optional; push falls back to
    /// InsertUpdate and Abort, and both are matched to enum names without regard to case.
    /// </summary>
    private const string Usage = "usage: design | pull Order|Customer|Product [order status] | push Order|Customer|Product FILE [Insert|Update|InsertUpdate] [Abort|Proceed|Skip]";
    /// <summary>
    /// Serves as both the namespace prefix and the assembly name, so Load resolves, for example,
    /// "ObviNo.Connectors45.WooCommerce.PullDataExtender, ObviNo.Connectors45.WooCommerce".
    /// </summary>
    private const string Connector = "ObviNo.Connectors45.WooCommerce";

    /// <summary>
    /// Returns 0 once a command completes, 2 when the arguments fit no command, and 1 when a
    /// command throws; for a throw only the exception's message is printed, not its stack trace.
    /// </summary>
    private static int Main(string[] args)
    {
        // Each environment variable overrides its own setting, so with only WC_URL set the key and
        // secret keep their defaults.
        var system = new SystemConnectorDTO
        {
            SystemId = "example",
            ConnectionString = Environment.GetEnvironmentVariable("WC_URL") ?? "https://localhost:8443/wc-api/v3/",
            UserId = Environment.GetEnvironmentVariable("WC_KEY") ?? "ck_example",
            Password = Environment.GetEnvironmentVariable("WC_SECRET") ?? "cs_example"
        };

        try
        {
            // A lone "design" is required, while pull and push ignore arguments past their last
            // optional one; "pull Order" alone leaves the order status null through
            // ElementAtOrDefault.
            if (args.Length == 1 && args[0] == "design")
                Design(system);
            else if (args.Length >= 2 && args[0] == "pull")
                Pull(system, args[1], args.ElementAtOrDefault(2));
            else if (args.Length >= 3 && args[0] == "push")
                Push(system, args[1], args[2], args.ElementAtOrDefault(3) ?? "InsertUpdate", args.ElementAtOrDefault(4) ?? "Abort");
            else
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
            return 0;
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex.Message);
            return 1;
        }
    }

    /// <summary>
    /// GetType is told to throw, so a misspelt class name fails here rather than yielding null; the
    /// cast throws if the class does not implement T.
    /// </summary>
    private static T Load<T>(string className) =>
        (T)Activator.CreateInstance(Type.GetType($"{Connector}.{className}, {Connector}", true));

    /// <summary>
    /// Every call builds a fresh extender and gives it the connection settings before any caller
    /// can use it.
    /// </summary>
    private static ICustomMetaExtender Extender(SystemConnectorDTO system)
    {
        var extender = Load<ICustomMetaExtender>("PullDataExtender");
        extender.ConnectorSettings = system;
        return extender;
    }

    /// <summary>
    /// The TransformId is the import type with a prefix, for example "example-Order"; push passes
    /// no status, so the status option is stored as null.
    /// </summary>
    private static TransformDefinition Transform(string importType, string orderStatus = null)
    {
        var transform = new TransformDefinition { TransformId = "example-" + importType };
        transform.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, importType);
        transform.Options.SetProperty("OptionOrderStatus", orderStatus);
        return transform;
    }

    private static void Design(SystemConnectorDTO system)
    {
        var extender = Extender(system);
        Console.WriteLine($"Connector: {extender.PrettifiedConnectorName("en")}");
        // The bitmap is disposed once its size has been read.
        using (var bitmap = extender.ConnectorBitmap)
            Console.WriteLine($"Bitmap: {bitmap.Width}x{bitmap.Height}");
        Console.WriteLine("Imports: " + string.Join(", ", extender.PermittedImports.Select(i => i.Id)));

        foreach (var import in extender.PermittedImports)
        {
            extender.ImportType = import.Id;
            Console.WriteLine($"Import {import.Id} ({import.Description})");
            foreach (var record in import)
            {
                // The top record has an empty Parent, so only child records print the "child of"
                // note.
                Console.WriteLine($"  Record {record.Id}" + (record.Parent == "" ? "" : $" (child of {record.Parent})"));
                foreach (var field in record.Fields)
                    Console.WriteLine($"    {field.Id}: {field.Description}");
            }
        }

        // This cast throws unless PullDataExtender also implements ICustomReader.
        foreach (var option in ((ICustomReader)extender).GetReaderOptions("en"))
            Console.WriteLine($"Reader option {option.Id}: {option.Description}");
    }

    private static void Pull(SystemConnectorDTO system, string importType, string orderStatus)
    {
        // The meta document is looked up first, so an unknown import type fails before any reader
        // is created or called.
        var import = Extender(system).MetaDataDocument[importType] ?? throw new Exception($"Unknown import type '{importType}'.");
        var reader = Load<IReader>("PullDataInterop");
        reader.Initialise(Transform(importType, orderStatus), false, system);

        Console.WriteLine($"{reader.RecordCount} {importType} record(s)");
        // Printing starts at the first record with an empty Parent; First throws if the import has
        // no such record.
        PrintRecords(reader, import, import.First(r => r.Parent == ""), "");
    }

    /// <summary>The meta document says which fields to ask for and which child records to enter.</summary>
    private static void PrintRecords(IReader reader, SystemImport import, SystemImportRecord record, string indent)
    {
        // Because GetValues takes the array by ref, the labels below are read from fieldIds after
        // the call, matching whatever the reader leaves in it.
        var fieldIds = record.Fields.Select(f => f.Id).ToArray();

        while (reader.MoveNext())
        {
            var values = reader.GetValues(ref fieldIds);
            // Empty values are dropped; values "5", "a@b" and "" for Id, Email and Phone print as
            // "Id=5, Email=a@b".
            Console.WriteLine($"{indent}{record.Id}: " + string.Join(", ", fieldIds.Select((id, i) => $"{id}={values[i]}").Where((_, i) => !string.IsNullOrEmpty(values[i]))));

            // The child record types are found in the meta document, not in the data, by looking
            // for records whose Parent is this record's Id.
            foreach (var child in import.Where(r => r.Parent == record.Id))
            {
                if (reader.MoveChild(child.Id))
                    PrintRecords(reader, import, child, indent + "  ");
                // MoveParent runs whether or not MoveChild succeeded, so each MoveChild call is
                // paired with one MoveParent before the next child type or the next MoveNext.
                reader.MoveParent();
            }
        }
    }

    /// <summary>
    /// An unknown operation or error action makes Enum.Parse throw before Process runs, which Main
    /// reports with exit code 1.
    /// </summary>
    private static void Push(SystemConnectorDTO system, string importType, string file, string operation, string errorAction)
    {
        var document = new XmlDocument();
        document.Load(file);
        var audit = new TransformAuditController();
        var process = Load<ITransformProcess>("PushDataInterop");
        process.Initialise(Transform(importType), new TransactionIterator(document), false,
                           Converter.ConvertTo<eTransformErrorAction>(errorAction), Converter.ConvertTo<eERPUpdateOperation>(operation), system, audit);

        // The failure is held back so that the audit log and the Ids are still printed when
        // Process throws, and it is rethrown afterwards.
        Exception failure = null;
        try
        {
            process.Process();
        }
        catch (Exception ex)
        {
            failure = ex;
        }

        // Each entry prints its kind, the record name and its Id value, with any error reasons on
        // indented lines below.
        foreach (var entry in audit.Entries)
            Console.WriteLine($"{entry.Kind}: {entry.Transaction.TransactionId} Id={entry.Transaction.GetValue("Id")}" +
                              string.Concat(entry.Reasons.Select(r => Environment.NewLine + "  " + r.ErrorReason)));

        // The Id is read straight from each Record element's Id field; a record without that field
        // prints an empty Id.
        foreach (XmlElement record in document.SelectNodes("/Records/Record"))
            Console.WriteLine($"After the push: {importType} Id={record.SelectSingleNode("Field[@name='Id']/@value")?.Value}");

        if (failure != null)
            throw failure;
    }
}
