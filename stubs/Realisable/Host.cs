// Stand-in for the host program's SDK: the job definition, the audit log, connection settings and
// the small utilities that connectors call.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Realisable.Data.Transform;
using Realisable.Log;

namespace Realisable.Jobs.Logging
{
    public class AuditEntry
    {
        public string Kind { get; set; }
        public string TransformId { get; set; }
        public Transaction Transaction { get; set; }
        public List<ErrorEntry> Reasons { get; set; }
    }

    /// <summary>Keeps every call, in order, for the host to show.</summary>
    public class TransformAuditController : ITransformAuditController
    {
        public List<AuditEntry> Entries { get; } = new List<AuditEntry>();

        private void Add(string kind, string transformId, Transaction transaction, List<ErrorEntry> reasons = null)
        {
            Entries.Add(new AuditEntry { Kind = kind, TransformId = transformId, Transaction = transaction, Reasons = reasons ?? new List<ErrorEntry>() });
        }

        public void OnProcess(string transformId, Transaction transaction) => Add("Process", transformId, transaction);
        public void OnInsert(string transformId, Transaction transaction) => Add("Insert", transformId, transaction);
        public void OnUpdate(string transformId, Transaction transaction) => Add("Update", transformId, transaction);
        public void OnError(string transformId, List<ErrorEntry> errors, Transaction transaction) => Add("Error", transformId, transaction, errors);
        public void OnWarning(string transformId, List<ErrorEntry> warnings, Transaction transaction) => Add("Warning", transformId, transaction, warnings);
    }
}

namespace Realisable.JobDefinition
{
    public class TransformOptions
    {
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

        public void SetProperty(string name, string value) => _properties[name] = value;

        /// <summary>A property that was never set reads as null.</summary>
        public string GetProperty(string name) => _properties.TryGetValue(name, out var value) ? value : null;

        public T GetProperty<T>(string name) => (T)Convert.ChangeType(GetProperty(name), typeof(T), CultureInfo.InvariantCulture);
    }

    public class TransformDefinition
    {
        public string TransformId { get; set; }
        public TransformOptions Options { get; } = new TransformOptions();
    }

    public class ReaderOption
    {
        public ReaderOption(string id, string description)
        {
            Id = id;
            Description = description;
        }

        public string Id { get; }
        public string Description { get; }
    }
}

namespace Realisable.Resources
{
    public static class GlobalResources
    {
        /// <summary>The transform option that holds the import type, e.g. "Order".</summary>
        public const string SYS_CONNECT_TRAN_TYPE_OPT = "SYS_CONNECT_TRAN_TYPE";
    }
}

namespace Realisable.Utils.DTO
{
    public class SystemConnectorDTO
    {
        public string SystemId { get; set; }
        public string ConnectionString { get; set; }
        public string UserId { get; set; }
        public string Password { get; set; }
    }
}

namespace Realisable.Utils
{
    public static class TraceWriter
    {
        public static void Write(string message) => Trace.WriteLine(message);

        public static void WriteError(string message) => Trace.TraceError(message);

        public static void WriteException(Exception ex) => Trace.TraceError(ex.ToString());
    }

    public static class Converter
    {
        /// <summary>Enums are matched by name, ignoring case.</summary>
        public static T ConvertTo<T>(string value)
        {
            if (typeof(T).IsEnum)
                return (T)Enum.Parse(typeof(T), value, true);

            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    public static class ResourceHelper
    {
        /// <summary>The manifest resource whose name ends with the file name, or null.</summary>
        public static Stream GetEmbeddedResource(string name, Assembly assembly)
        {
            var resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(name, StringComparison.OrdinalIgnoreCase));

            return resource == null ? null : assembly.GetManifestResourceStream(resource);
        }
    }

    public static class Encryption
    {
        /// <summary>The stand-in host keeps connection strings unencrypted, so the text is returned as given.</summary>
        public static string DecryptString(string text, string key) => text;
    }
}
