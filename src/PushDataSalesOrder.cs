/*
 * Each check below throws on failure, leaving the error action in PushDataProcess to decide
 * whether the run goes on. The checks run in order: Id mapped, Insert refused and Id set, Id an
 * integer, order found in the store, Status settable, and status allowed. Only after all of them
 * pass is the status changed.
 */
using Realisable.Data.Model;
using Realisable.Data.Transform;
using System;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    /// Pushes Order records. Client offers no order insert, so each record changes the status of
    /// the order whose integer Id it holds.
    /// </summary>
    internal class PushDataSalesOrder : PushDataProcess
    {
        private const string STATUS_FIELD = "Status";

        protected override string Entity => Constants.ORDER;
        protected override string EntityDesc => "Sales Order";

        protected override void WriteEntry(Transaction transaction, ref bool newEntry)
        {
            if (transaction.HasField(ENTITY_ID_FIELD) == false)
            {
                throw new Exception(string.Format("'{0}' field must be mapped.", ENTITY_ID_FIELD));
            }

            // Update and InsertUpdate both pass this check, while Insert always fails, as does a
            // mapped but unset Id.
            if (_updateOperation == eERPUpdateOperation.Insert || transaction.IsFieldSet(ENTITY_ID_FIELD) == false)
            {
                throw new Exception(string.Format("Orders cannot be inserted, only updated by the value in the '{0}' field.", ENTITY_ID_FIELD));
            }

            // For example "42" gives 42, while "42.0" or "A-42" fails.
            if (!int.TryParse(transaction.GetValue(ENTITY_ID_FIELD).ToString(), out int orderId))
            {
                throw new ArgumentOutOfRangeException(string.Format("Cannot parse '{0}' field to integer.", ENTITY_ID_FIELD));
            }

            if (_client.GetOrderById(orderId) == null)
            {
                throw new Exception(string.Format("No order record found for Id = [{0}]", orderId));
            }

            if (_helper.CanFieldBeSet(transaction, STATUS_FIELD) == false)
            {
                throw new Exception(string.Format("'{0}' field must be set.", STATUS_FIELD));
            }

            // The status is lower-cased before the check, so "Completed" is compared as
            // "completed".
            string status = transaction.GetValue(STATUS_FIELD).ToString().ToLower();

            if (!_client.GetValidOrderStatuses().Contains(status))
            {
                // The allowed statuses are fetched a second time to build the message.
                throw new ArgumentException("Please enter a valid order status.  Accepted values: " + string.Join(", ", _client.GetValidOrderStatuses().ToArray()));
            }

            _client.UpdateOrderStatus(orderId, status);

            _auditController.OnUpdate(_transformId, transaction);
        }
    }
}
