// Stand-in for the host program's SDK: the transform types that readers and push processes use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Realisable.Data.Model;
using Realisable.JobDefinition;
using Realisable.Log;
using Realisable.Utils.DTO;

namespace Realisable.Data.Transform
{
    public enum eTransformErrorAction { Abort, Proceed, Skip }

    public interface ITransformAuditController
    {
        void OnProcess(string transformId, Transaction transaction);
        void OnInsert(string transformId, Transaction transaction);
        void OnUpdate(string transformId, Transaction transaction);
        void OnError(string transformId, List<ErrorEntry> errors, Transaction transaction);
        void OnWarning(string transformId, List<ErrorEntry> warnings, Transaction transaction);
    }

    public interface IReader
    {
        void Initialise(TransformDefinition transformDef, bool testMode, SystemConnectorDTO system);
        string[] GetValues(ref string[] fieldIds);
        bool MoveChild(string recordId);
        bool MoveNext();
        bool MoveParent();
        int RecordCount { get; }
        string Source { get; }
    }

    public interface ITransformProcess
    {
        void Initialise(TransformDefinition transformDef, TransactionIterator iterator, bool testMode,
                        eTransformErrorAction errAction, eERPUpdateOperation updateOperation,
                        SystemConnectorDTO system, ITransformAuditController auditController);
        void Process();
    }

    /// <summary>
    /// One Record element of the push input. A Field with a non-empty value is set, one with an
    /// empty value is mapped but not set, and a missing Field is not mapped.
    /// </summary>
    public class Transaction
    {
        private readonly XmlElement _record;
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public Transaction(XmlElement record)
        {
            _record = record;
            foreach (XmlElement field in record.SelectNodes("Field"))
                _values[field.GetAttribute("name")] = field.GetAttribute("value");
        }

        /// <summary>The record id: the name of the Records element that holds the record.</summary>
        public string TransactionId => ((XmlElement)_record.ParentNode).GetAttribute("name");

        public bool HasField(string field) => _values.ContainsKey(field);

        public bool IsFieldSet(string field) => HasField(field) && _values[field] != string.Empty;

        public object GetValue(string field) => HasField(field) ? _values[field] : null;

        public T GetValue<T>(string field) => (T)Convert.ChangeType(GetValue(field), typeof(T), CultureInfo.InvariantCulture);

        /// <summary>With updateIterator the value is also written into the iterator's document.</summary>
        public void SetFieldValue(string field, object value, bool updateIterator)
        {
            var text = Convert.ToString(value, CultureInfo.InvariantCulture);
            _values[field] = text;

            if (updateIterator)
            {
                var node = (XmlElement)_record.SelectSingleNode("Field[@name='" + field + "']");
                if (node == null)
                {
                    node = _record.OwnerDocument.CreateElement("Field");
                    node.SetAttribute("name", field);
                    _record.InsertBefore(node, _record.SelectSingleNode("Records"));
                }
                node.SetAttribute("value", text);
            }
        }
    }

    /// <summary>
    /// Walks a Records/Record/Field document. A nested Records element named X is the child
    /// collection X of its record.
    /// </summary>
    public class TransactionIterator
    {
        private class Level
        {
            public XmlNodeList Records;
            public int Position = -1;
        }

        private readonly Stack<Level> _levels = new Stack<Level>();

        public TransactionIterator(XmlDocument document)
        {
            _levels.Push(new Level { Records = document.SelectNodes("/Records/Record") });
        }

        private Level Current => _levels.Peek();

        private XmlNode CurrentRecord => Current.Position >= 0 ? Current.Records[Current.Position] : null;

        /// <summary>True when no record is left to read at the current level.</summary>
        public bool EOF => Current.Position >= Current.Records.Count - 1;

        public bool Read()
        {
            if (EOF)
                return false;

            Current.Position++;
            return true;
        }

        public Transaction Item() => new Transaction((XmlElement)CurrentRecord);

        public bool HasChild(string recordId) => CurrentRecord?.SelectSingleNode("Records[@name='" + recordId + "']") != null;

        public bool MoveChild(string recordId)
        {
            if (!HasChild(recordId))
                return false;

            _levels.Push(new Level { Records = CurrentRecord.SelectNodes("Records[@name='" + recordId + "']/Record") });
            return true;
        }

        public bool MoveParent()
        {
            if (_levels.Count == 1)
                return false;

            _levels.Pop();
            return true;
        }
    }
}

namespace Realisable.Data.Model
{
    public enum eERPUpdateOperation { Insert, Update, InsertUpdate }
}

namespace Realisable.Log
{
    public class ErrorEntry
    {
        public string ErrorReason { get; set; }
        public string ResultCode { get; set; }
    }
}
