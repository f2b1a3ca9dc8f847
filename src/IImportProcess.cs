using Realisable.Data.Model;
using Realisable.Data.Transform;
using Realisable.Utils.DTO;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    /// One push process for one import type, created and run by PushDataInterop.
    /// </summary>
    internal interface IImportProcess
    {
        void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, ImportHelper helper, SystemConnectorDTO systemConnector, ITransformAuditController auditController);

        void CreateTransactions();
    }
}
