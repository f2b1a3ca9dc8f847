// Stand-in for the host program's SDK: the connector interfaces and the meta document that a
// designer shows while a transform is set up.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using Realisable.JobDefinition;
using Realisable.Utils.DTO;

namespace Realisable.Connectors
{
    public interface ICustomReader
    {
        IList<ReaderOption> GetReaderOptions(string language);
        void ValidateSettings(TransformDefinition transformDefinition, IList<ReaderOption> options, string[] optionValues);
    }

    public interface ICustomMetaExtender
    {
        string PrettifiedConnectorName(string language);
        Bitmap ConnectorBitmap { get; }
        List<string> CustomRecordAttributes { get; }
        List<string> CustomFieldAttributes { get; }
        SystemConnectorDTO ConnectorSettings { get; set; }
        MetaDataDocument MetaDataDocument { get; }
        List<SystemImport> PermittedImports { get; }
        string ImportType { get; set; }
    }

    public class SystemImportField
    {
        public string Id { get; set; }
        public string Description { get; set; }
    }

    public class SystemImportRecord
    {
        public string Id { get; set; }
        /// <summary>The id of the parent record, empty for the import's top record.</summary>
        public string Parent { get; set; }
        public List<SystemImportField> Fields { get; } = new List<SystemImportField>();
    }

    /// <summary>An import, enumerable as its records.</summary>
    public class SystemImport : IEnumerable<SystemImportRecord>
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public List<SystemImportRecord> Records { get; } = new List<SystemImportRecord>();

        public IEnumerator<SystemImportRecord> GetEnumerator() => Records.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Loaded from a MetaDataDocument/Import/Record/Field XML document; each element carries id
    /// (and description) attributes, a Record may name its parent record.
    /// </summary>
    public class MetaDataDocument : IEnumerable<SystemImport>
    {
        private readonly List<SystemImport> _imports = new List<SystemImport>();

        public MetaDataDocument(Stream xml)
        {
            var document = new XmlDocument();
            document.Load(xml);

            foreach (XmlElement importNode in document.SelectNodes("/MetaDataDocument/Import"))
            {
                var import = new SystemImport { Id = importNode.GetAttribute("id"), Description = importNode.GetAttribute("description") };

                foreach (XmlElement recordNode in importNode.SelectNodes("Record"))
                {
                    var record = new SystemImportRecord { Id = recordNode.GetAttribute("id"), Parent = recordNode.GetAttribute("parent") };

                    foreach (XmlElement fieldNode in recordNode.SelectNodes("Field"))
                        record.Fields.Add(new SystemImportField { Id = fieldNode.GetAttribute("id"), Description = fieldNode.GetAttribute("description") });

                    import.Records.Add(record);
                }
                _imports.Add(import);
            }
        }

        public SystemImport this[string importId] => _imports.FirstOrDefault(i => i.Id == importId);

        public IEnumerator<SystemImport> GetEnumerator() => _imports.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
