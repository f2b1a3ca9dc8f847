/*
 * Supplies the pull connector's design-time metadata: its name, icon and reader options, plus the
 * record and field layout from the meta document loaded at construction. Setting ImportType fills
 * empty field descriptions for every record of that import. _updateFlag remembers which
 * import/record pairs are done, so this work runs once per pair. Assigning ConnectorSettings for a
 * different system clears those flags. PermittedImports requires ConnectorSettings to be assigned
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Realisable.Utils;
using Realisable.Utils.DTO;
using Realisable.Connectors;
using System.Drawing;
using Realisable.JobDefinition;
using Realisable.Resources;

namespace ObviNo.Connectors45.WooCommerce
{
    public class PullDataExtender : ICustomReader, ICustomMetaExtender
    {
        #region private variables

        private SystemConnectorDTO _connectorSettings;
        private string _currentImportId;
        private MetaDataDocument _metaDocument;
        /// <summary>
        /// Keys are "importId-recordId"; an entry is only ever added with the value true.
        /// </summary>
        private Dictionary<string, bool> _updateFlag = new Dictionary<string, bool>();


        #endregion private variables

        #region constructor

        public PullDataExtender()
        {
            // The meta document is fetched once per instance and shared by every later ImportType
            // assignment.
            _metaDocument = PullConnectorMetaGatherer.RetrieveMetaDocument();
        }

        #endregion constructor

        #region ICustomPullExtender implementation
		
		public string PrettifiedConnectorName(string language)
        {
			return Constants.PULL_CONNECTOR_NAME;
        }
        public Bitmap ConnectorBitmap
		{
			get
			{
                // Each read builds a new Bitmap from the embedded icon resource.
                return new Bitmap(ResourceHelper.GetEmbeddedResource(Constants.PULL_CONNECTOR_ICON, GetType().Assembly));
			}
		}

        public List<string> CustomRecordAttributes
        {
            get
            {
                // A new empty list on each read, so no custom record attributes are offered.
                return new List<string>();
            }
        }

        public List<string> CustomFieldAttributes
        {
            get
            {
                return new List<string>();
            }
        }

        public SystemConnectorDTO ConnectorSettings
        {
            set
            {
                // Reset the update flag when the system changes, so that the meta field descriptions are built at least once
                if (_connectorSettings == null || _connectorSettings.SystemId != value.SystemId)
                    _updateFlag = new Dictionary<string, bool>();

                // The comparison above uses the previous settings, so the assignment must come
                // after it.
                _connectorSettings = value;
            }
            get
            {
                return _connectorSettings;
            }
        }

        public MetaDataDocument MetaDataDocument
        {
            get
            {
                return _metaDocument;
            }
        }

        // The current responsibility is for the following imports to be supported
        public List<SystemImport> PermittedImports
        {
            get
            {
                if (_connectorSettings == null)
                    throw new Exception("SystemConnector has not been set.");
                
                // Copies the meta document's imports into a new list, so callers can change the
                // list without altering the document.
                return new List<SystemImport>(_metaDocument);
 
            }
        }

        public string ImportType
        {
            get
            {
                return _currentImportId;
            }
            set
            {
                _currentImportId = value;

                var openConnection = false;

                try
                {
                    foreach (var record in _metaDocument[_currentImportId])
                    {
						// Loop through fields & build description values.
                        // Do only once, for performance reasons
                        var updateFlagName = _currentImportId + "-" + record.Id;
                        // A record is processed when it has no flag entry yet or its flag is
                        // false.
                        if (!_updateFlag.ContainsKey(updateFlagName) || !_updateFlag[updateFlagName])
						{
							// The connection is opened at most once per assignment, and only if
							// some record needs work; the finally below closes it even if building
							// throws.
							if (!openConnection)
							{
								// Open the connection, as this call requires it. 
								OpenConnection();
								openConnection = true;
							}

							var fields = record.Fields;
							foreach (var field in fields)
							{
								// Only blank descriptions are replaced; a description that is
								// already set is kept.
								if (string.IsNullOrEmpty(field.Description))
								{
									// Placeholder values, in case we don't replace them.
									var sb = new StringBuilder();
									var lastChar = '\0';

									// A space goes before each upper-case letter that follows a
									// lower-case one. So "FirstName" becomes "First Name", while
									// "SKU" and "Address1" stay unchanged. The '\0' start is not
									// lower case, so no leading space appears.
									foreach (var c in field.Id)
									{
										if (Char.IsLower(lastChar) && Char.IsUpper(c))
											sb.Append(' ');

										sb.Append(c);

										lastChar = c;
									}
									field.Description = sb.ToString();

								}
							}
							// Mark the update key, so we don't do it again for the record.
							_updateFlag.Add(updateFlagName, true);
						}
					}
                }
                finally
                {
                    if (openConnection)
                    {
                        CloseConnection();
                    }
                }
            }

        }

        public IList<ReaderOption> GetReaderOptions(string language)
        {
            IList<ReaderOption> options = new List<ReaderOption>();

            // The order-status filter is the only option offered.
            options.Add(new ReaderOption(Constants.OPTION_ORDER_STATUS, Constants.OPTION_ORDER_STATUS_DESC));

            return options;
        }

        public void ValidateSettings(TransformDefinition transformDefinition,
                                                 IList<ReaderOption> options,
                                                 string[] optionValues)
        {
            // Cycle through the readerOptions, and store them
            string orderStatus = string.Empty;
            
            // options and optionValues are parallel by index, so optionValues must be at least as
            // long as options.
            for (int i = 0; i < options.Count; i++)
            {
                var readerOption = options[i];

                if (readerOption.Id == Constants.OPTION_ORDER_STATUS)
                    orderStatus = optionValues[i];
            }
        }


        private void OpenConnection()
        {
        }

        private void CloseConnection()
        {
        }
        #endregion ICustomPullExtender implementation

    }
}
