/*
 * Entry point for the push side. Initialise stores the transform settings. Process creates an
 * ImportHelper, picks the import class matching the transform's import type option, initialises it
 * with the stored settings and runs CreateTransactions. The chosen import object is disposed in
 * finally when it implements IDisposable, whether or not processing threw.
 */
using System;
using Realisable.Connectors;
using Realisable.Data.Model;
using Realisable.Data.Transform;
using Realisable.Jobs.Logging;
using Realisable.Log;
using Realisable.Resources;
using Realisable.Utils.DTO;
using Realisable.Utils;
using Realisable.JobDefinition;

namespace ObviNo.Connectors45.WooCommerce
{
    public class PushDataInterop : ITransformProcess, IDisposable
    {
        #region Private Variables

        private TransformDefinition _transformDef;
        private TransactionIterator _iterator;
        private bool _testMode;
        private eTransformErrorAction _errAction;
        private eERPUpdateOperation _updateOperation;
        private SystemConnectorDTO _system;
        private ITransformAuditController _auditController;
        #endregion Private Variables

        #region ITransformProcess Interface - Public Methods

        public void Initialise(TransformDefinition transformDef,
                               TransactionIterator iterator,
                               bool testMode,
                               eTransformErrorAction errAction,
                               eERPUpdateOperation updateOperation,
                               SystemConnectorDTO system, 
                               ITransformAuditController auditController)
        {
            _transformDef = transformDef;
            _iterator = iterator;
            _testMode = testMode;
            _errAction = errAction;
            _updateOperation = updateOperation;
            _system = system;
            _auditController = auditController;
        }

        public void Process()
        {
            IImportProcess importInterface = null;

            try
            {
                // One helper per run, bound to this transform id and audit controller and shared
                // with the import object.
                ImportHelper helper = new ImportHelper(_transformDef.TransformId, _auditController);
                // An unsupported import type throws here, inside the try; importInterface is then
                // still null, so the finally does nothing.
                importInterface = this.CreateImportObject();
                importInterface.Initialise(_transformDef.TransformId, _iterator, _updateOperation, _errAction, helper, _system, _auditController);
                importInterface.CreateTransactions();
            }
            finally
            {
                // Disposal happens even when CreateTransactions throws, because this runs in
                // finally.
                if (importInterface != null && importInterface is IDisposable)
                {
                    ((IDisposable)importInterface).Dispose();
                    importInterface = null;
                }
            }

        }

        #endregion ITransformProcess Interface - Public Methods

        #region Private Methods

        private IImportProcess CreateImportObject()
        {
            // Create an object based on the import definition type.  This will be one to one with the import definition. So we can do a simple switch.
            ImportTypeEnum importType = Converter.ConvertTo<ImportTypeEnum>(_transformDef.Options.GetProperty<string>(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT));


            // Each call returns a fresh instance: Order maps to PushDataSalesOrder, Product to
            // PushDataProduct and Customer to PushDataCustomer.
            switch (importType)
            {
                case ImportTypeEnum.Order:
                    return new PushDataSalesOrder();

                case ImportTypeEnum.Product:
                    return new PushDataProduct();

                case ImportTypeEnum.Customer:
                    return new PushDataCustomer();

                default:
                    throw new NotImplementedException($"We do not support Import Type '{importType}'");
            }


        }

        #endregion Private Methods       

        #region Finalizers
        
        ~PushDataInterop()
        {
            // Runs only when Dispose() was never called, since Dispose suppresses finalisation;
            // false marks that managed objects must not be touched.
            Dispose(disposing: false);
        }

        #endregion Finalizers

        #region Dispose Methods
        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers. 
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            // Stops the finalizer from running again after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // disposing is true only on the Dispose() path; the finalizer passes false.
            if (disposing)
            {

            }
        }

        #endregion Dispose Methods
    }
}
