/*
 * Initialise must run before CreateTransactions, because it fills the fields that the loop and
 * every WriteEntry use and creates the one Client that they share. CreateTransactions drives the
 * loop and CreateEntry wraps each write, while a subclass supplies only the record name, its
 * description and WriteEntry. Subclasses read the update operation, helper and audit controller
 * through the protected fields, and each reports its own successful insert or update to the audit
 * controller. Under Abort the first failure ends the run with the remaining records unread.
 */
using Realisable.Data.Model;
using Realisable.Data.Transform;
using Realisable.Utils.DTO;
using System;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    /// The record loop and error handling of PushDataSalesOrder and PushDataProduct, as
    /// PushDataCustomer has them: only the first record's type is checked, each record is
    /// reported as processed before its write, and a failure is handled by the error action.
    /// </summary>
    internal abstract class PushDataProcess : IImportProcess
    {
        /// <summary>
        /// The field holding the store's id: PushDataProduct writes a new product's id into it, and
        /// PushDataSalesOrder reads the order to change from it.
        /// </summary>
        protected const string ENTITY_ID_FIELD = "Id";

        protected string _transformId;
        private TransactionIterator _iterator;
        protected eERPUpdateOperation _updateOperation;
        private eTransformErrorAction _errorAction;
        protected ImportHelper _helper;
        protected ITransformAuditController _auditController;
        protected Client _client;

        protected abstract string Entity { get; }
        protected abstract string EntityDesc { get; }

        public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, ImportHelper helper, SystemConnectorDTO systemConnector, ITransformAuditController auditController)
        {
            _transformId = transformId;
            _iterator = iterator;
            _updateOperation = updateOperation;
            _errorAction = errorAction;
            _helper = helper;
            _auditController = auditController;

            _client = new Client(systemConnector);
        }

        public void CreateTransactions()
        {
            // An iterator already at its end yields no audit entries and no structure error.
            if (_iterator.EOF == false)
            {
                int recordCounter = 0;

                while (_iterator.Read())
                {
                    Transaction transaction = _iterator.Item();

                    // This throw falls outside CreateEntry's try, so a wrong first record ends the
                    // push under every error action, before anything is written.
                    if (recordCounter == 0 && transaction.TransactionId != Entity)
                    {
                        throw new Exception(string.Format("Invalid Data Structure. The {0} Import does not contain a [{1}] record.", EntityDesc, Entity));
                    }

                    _auditController.OnProcess(_transformId, transaction);

                    this.CreateEntry(transaction);

                    recordCounter++;
                }
            }
        }

        /// <summary>
        /// Writes one record to the store. newEntry is set once the record has been inserted, so
        /// that a later failure under Proceed is recorded as an insert.
        /// </summary>
        protected abstract void WriteEntry(Transaction transaction, ref bool newEntry);

        private void CreateEntry(Transaction transaction)
        {
            // newEntry stays false unless WriteEntry sets it, so a failure before any insert is
            // audited as an update under Proceed.
            bool newEntry = false;
            try
            {
                WriteEntry(transaction, ref newEntry);
            }
            catch (Exception ex)
            {
                string errorText = string.Format("Error whilst processing {0} record.", EntityDesc);

                switch (_errorAction)
                {
                    case eTransformErrorAction.Abort:
                        _helper.LogError(transaction, ex, string.Format("{0}  The entry will be discarded.", errorText));
                        // A bare throw rethrows the write's own exception with its stack trace,
                        // ending the loop in CreateTransactions.
                        throw;

                    case eTransformErrorAction.Proceed:
                        _helper.LogError(transaction, ex, string.Format("{0}  The entry will attempt to re-save.", errorText));
                        // Proceed writes an insert or update audit entry even though the write
                        // failed, then moves on to the next record.
                        if (newEntry)
                        {
                            _auditController.OnInsert(_transformId, transaction);
                        }
                        else
                        {
                            _auditController.OnUpdate(_transformId, transaction);
                        }
                        break;

                    // Skip only logs, so the record gets no insert or update audit entry.
                    case eTransformErrorAction.Skip:
                        _helper.LogError(transaction, ex, string.Format("{0}  The entry will be discarded.", errorText));
                        break;
                }
            }
        }
    }
}
