using Realisable.Data.Transform;
using Realisable.JobDefinition;
using Realisable.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Realisable.Utils.DTO;
using Realisable.Utils;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    /// Keeps a stack of positions. Each level holds the Record nodes under one Records element, and
    /// the top of the stack is the current level.
    /// </summary>
    public class PullDataInterop : IReader
    {
        #region Private Variables

        private SystemConnectorDTO _system;
        private Client _client;
		private string _readerOptionOrderStatus;

        private readonly XmlDocument _data = new XmlDocument();
        private readonly Stack<ReaderPositionState> _readerState = new Stack<ReaderPositionState>();

        #endregion Private Variables
               
        #region IReader Interface - Public Methods

        public void Initialise(TransformDefinition transformDef, bool testMode, SystemConnectorDTO system)
        {
            var importId = transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
            _system = system;
            
            // Order matters: the client and the order status option must both be ready before the
            // document is built, because the Order case uses both.
            Connect();
            GetReaderOptions(transformDef);
            OpenDataDocument(importId);

        }

        /// <summary>
        /// Fields are matched by their name attribute. A slot for a field that is not found stays
        /// null.
        /// </summary>
        public string[] GetValues(ref string[] fieldIds)
        {
            // Grab the node that we've positioned on from the top of the stack
            var node = _readerState.Peek().CurrentNode;

            // Create a new string array of the exact same size as the field IDs array
            var values = new string[fieldIds.Length];

            // Loop round for each field ID
            for (var i = 0; i < fieldIds.Length; i++)
            {
                var fieldId = fieldIds[i];

                // NOTE: Don't need to do the Attribute munging on field IDs, Reader has already done it.

                // Attempt to find the node that has the correct attribute for the field
                var fieldNode = node.SelectSingleNode("Field[@name='" + fieldId + "']");

                // If the field not found in the node structure, then just return an empty value string
                if (fieldNode != null)
                    values[i] = fieldNode.Attributes["value"].Value;
            }

            // Send back the string array of values by reference
            return values;
        }

        /// <summary>
        /// A state is pushed even when the child is missing, so a later MoveParent pops the same
        /// number of levels either way.
        /// </summary>
        public bool MoveChild(string recordId)
        {
            var node = _readerState.Peek().CurrentNode;
            var newNode = node.SelectSingleNode("Records[@name='" + recordId + "']");
            PushReaderState(newNode);

            return newNode != null;
        }

        public bool MoveNext()
        {
            var state = _readerState.Peek();

            // Positions start at -1, so the first MoveNext moves to the first record. It returns
            // false once the last record is passed, and at once on an empty state.
            if (state.CurrentNodes != null && state.CurrentNodes.Count > state.CurrentPosition + 1)
            {
                state.CurrentPosition++;
                state.CurrentNode = state.CurrentNodes[state.CurrentPosition];

                return true;
            }

            return false;
        }

        public bool MoveParent()
        {
            if (_readerState.Count > 0)
            {
                _readerState.Pop();
                return true;
            }

            return false;
        }

        public int RecordCount
        {
            get
            {
                var state = _readerState.Peek();

                // An empty state pushed for a missing node reports 0.
                return state.CurrentNodes != null ? state.CurrentNodes.Count : 0;
            }
        }

        public string Source
        {
            get
            {
                // This is a bit lame, but is used to default the entityscope when the source is null or empty
                // In this scenario, it has come through to the transform wizard empty, and we've made up our own.
                // Depending if this is HTTP or HTTPS, source could be the full URL path.
                return string.Empty;
            }
        }
        #endregion IReader Interface - Public Methods

        #region Private Methods

        // -- BEGIN NON-IREADER INTERFACE INTERNAL METHODS

        private void Connect()
        {
            _client = new Client(_system);
        }
        
        private void PushReaderState(XmlNode node)
        {
            if (node != null)
            {
                // The Records node must carry a name attribute. NewRecordsElement sets it only for
                // a non-empty name.
                var newState = new ReaderPositionState
                {
                    CurrentId = node.Attributes["name"].Value,
                    CurrentNodes = node.SelectNodes("Record"),
                    CurrentPosition = -1
                };

                _readerState.Push(newState);
            }
            else
            {
                _readerState.Push(new ReaderPositionState());
            }
        }

        private void OpenDataDocument(string importId)
        {

            TraceWriter.Write($"PullDataInterop.OpenDataDocument({importId})");

            var documentString = string.Empty;

            // Based on the import ID, we build up the document as we need to call separate methods to get the data.
            switch (importId)
            {
                case Constants.ORDER:
                    documentString = _client.XmlDocumentOrders(_readerOptionOrderStatus);
                    break;

                case Constants.CUSTOMER:
                    documentString = _client.XmlDocumentCustomers();
                    break;

                case Constants.PRODUCT:
                    documentString = _client.XmlDocumentProducts();
                    break;

                default:
                    throw new NotImplementedException($"We do not support Import Type '{importId}'");
            }

            _data.LoadXml(documentString);

            // Peform our initial push, to point the reader to the records node
            PushReaderState(_data.SelectSingleNode("/Records"));
        }

		private void GetReaderOptions(TransformDefinition transformDef)
		{
			_readerOptionOrderStatus = transformDef.Options.GetProperty(Constants.OPTION_ORDER_STATUS);
		}
		
        #endregion Private Methods   
    }
}
