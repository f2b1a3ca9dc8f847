/*
 * Pushes Customer transactions to WooCommerce through Client, updating an existing customer when
 * Id holds an integer or creating one when Id is empty. CreateTransactions walks the iterator,
 * requires the first record to be a Customer, reports each record to the audit controller and
 * hands it to CreateEntry. For an update, the customer is fetched, mapped fields and the optional
 * billing and shipping child records are copied onto it through ImportHelper, and the whole object
 * is sent back. For an insert, JSON is built from the transaction and iterator, and the returned
 * id is written into Id. Failures are caught per record and handled according to the error action.
 */
using Realisable.Data.Model;
using Realisable.Data.Transform;
using Realisable.Resources;
using Realisable.Utils.DTO;
using System;

namespace ObviNo.Connectors45.WooCommerce
{
    internal class PushDataCustomer:IImportProcess
    {
        private const string ENTITY = "Customer";
        private const string ENTITY_DESC = "Customer";
        /// <summary>
        /// This mapped field decides between insert (empty) and update (integer).
        /// </summary>
        private const string ENTITY_ID_FIELD = "Id";

        private string _transformId;
        private TransactionIterator _iterator;
        private eERPUpdateOperation _updateOperation;
        private eTransformErrorAction _errorAction;
        private ImportHelper _helper;
        private SystemConnectorDTO _systemConnector;
        private ITransformAuditController _auditController;
        private Client _client;

        public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, ImportHelper helper, SystemConnectorDTO systemConnector, ITransformAuditController auditController)
        {
            _transformId = transformId;
            _iterator = iterator;
            _updateOperation = updateOperation;
            _errorAction = errorAction;
            _helper = helper;
            _systemConnector = systemConnector;
            _auditController = auditController;

            // The Client is created here, so Initialise must run before CreateTransactions.
            _client = new Client(systemConnector);
        }

        public void CreateTransactions()
        {
            // When the iterator starts at EOF, no record is read and nothing is reported.
            if (_iterator.EOF == false)
            { 
                int recordCounter = 0;

                while (_iterator.Read())
                {
                    Transaction transaction = _iterator.Item();

                    // Only the first record's transaction id is checked; later records go to
                    // CreateEntry whatever their id.
                    if (recordCounter == 0)
                    {
                        // check for the first record being a customer record
                        // this check could be removed but is helpful to inform the user they have made a mistake if data is not as required
                        if (transaction.TransactionId != ENTITY)
                        {
                            throw new System.Exception(string.Format("Invalid Data Structure. The {0} Import does not contain a [{1}] record.", ENTITY_DESC, ENTITY));
                        }
                    }

                    // OnProcess fires before CreateEntry, so every record read is reported whether
                    // or not it later fails.
                    _auditController.OnProcess(_transformId, transaction);

                    this.CreateEntry(transaction);

                    recordCounter++;
                }
            }
        }
        #region Create and Update Service Calls

        private void CreateEntry(Transaction transaction)
        {
            // Records whether the create succeeded, so the Proceed branch below knows which audit
            // call to repeat.
            bool newEntry = false;
            try
            {
                // Check Id field is mapped
                if (transaction.HasField(ENTITY_ID_FIELD) == false)
                {
                    // An unmapped Id is an error, unlike a mapped but empty Id, which means
                    // insert.
                    throw new System.ArgumentNullException(string.Format("'{0}' field must be mapped.", ENTITY_ID_FIELD));
                }

                // Check Id field has a value
                if (transaction.IsFieldSet(ENTITY_ID_FIELD))
                {
                    string stringValue = transaction.GetValue(ENTITY_ID_FIELD).ToString();

                    // For example, "12" updates customer 12, while "abc" or "12.5" reaches the
                    // ArgumentOutOfRangeException below and is handled by the catch.
                    if(int.TryParse(stringValue, out int customerId))
                    { 
                        // Has a value, therefore update
                        if (_updateOperation == eERPUpdateOperation.Insert)
                        {
                            // A set Id combined with the Insert operation is rejected; every other
                            // operation continues to the update.
                            throw new System.Exception(string.Format("Insert is not possible if there is an integer in the '{0}' field.", ENTITY_ID_FIELD));
                        }

                        // Fetching first means properties the transaction doesn't set keep their
                        // fetched values in the object passed to UpdateCustomer.
                        var customer = _client.GetCustomerById(customerId);

                        if (customer == null)
                        {
                            // An id with no matching customer fails the record rather than falling
                            // back to an insert.
                            throw new System.Exception(string.Format("No customer record found for Id = [{0}]", customerId));
                        }

                        // field level mapping:
                        _helper.SetField(customer, "Email", transaction);
                        // Each SetField call is skipped when its field is unmapped, unset or
                        // list-valued, as decided by CanFieldBeSet.
                        _helper.SetField(customer, "FirstName", transaction);
                        _helper.SetField(customer, "LastName", transaction);
                        _helper.SetField(customer, "Password", transaction);
                        //The API doesn't allow us to change usernames, raise a warning if one has been set in the transaction and NOT changed.
                        if (transaction.HasField("Username") && transaction.IsFieldSet("Username"))
                        {
                            // Under any operation other than Update, the username is copied onto
                            // the fetched customer instead of producing a warning.
                            if ((_updateOperation == eERPUpdateOperation.Update))
                            {
                                _helper.LogWarning(transaction, "Usernames cannot be changed.");
                            }
                            else
                            {
                                customer.Username = transaction.GetValue("Username").ToString();
                            }
                        }
                        // Child record mapping BillingAddress
                        if (_iterator.HasChild("CustomerBillingAddress"))
                        {
                            // MoveChild steps the iterator into the child records; the MoveParent
                            // below returns it, so the outer Read loop carries on with the next
                            // Customer.
                            if (_iterator.MoveChild("CustomerBillingAddress") == true)
                            {
                                // there should be only one child record here.
                                while (_iterator.Read())
                                {
                                    this.UpdateBillingAddress(ref customer, _iterator.Item());

                                    // Only the first child record is applied; any further billing
                                    // rows are ignored.
                                    break;
                                }
                                // MoveParent runs only when MoveChild succeeded, keeping the
                                // iterator's moves balanced.
                                _iterator.MoveParent();
                            }
                        }

                        // Child record mapping ShippingAddress
                        if (_iterator.HasChild("CustomerShippingAddress"))
                        {
                            if (_iterator.MoveChild("CustomerShippingAddress") == true)
                            {
                                // there should be only one child record here.
                                while (_iterator.Read())
                                {
                                    this.UpdateShippingAddress(ref customer, _iterator.Item());

                                    break;
                                }
                                _iterator.MoveParent();
                            }
                        }
                        // make the call to the service to update
                        _client.UpdateCustomer(customer);

                        // OnUpdate is reported only after UpdateCustomer returns; if that call
                        // throws, the catch decides what is reported.
                        _auditController.OnUpdate(_transformId, transaction);
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(
                            string.Format("Cannot parse '{0}' field to integer.", ENTITY_ID_FIELD));
                    }
                }
                else //Doesn't have a value should Insert
                { 
                    if (_updateOperation == eERPUpdateOperation.Update)
                    {
                        // An empty Id under the Update operation cannot name a customer, so the
                        // record fails.
                        throw new System.Exception(string.Format("Update is not possible if there is no value in the '{0}' field.", ENTITY_ID_FIELD));
                    }

                    // Both the transaction and the iterator are passed to the static builder.
                    string entryJSON = Client.BuildCustomerInsertJsonFromTransaction(transaction, _iterator);

                    var customer = _client.CreateCustomer(entryJSON);

                    if (customer != null) //service will throw an error if issue creating customer
                    {
                        _auditController.OnInsert(_transformId, transaction);
                        // Set after OnInsert, so a later failure such as writing the id back makes
                        // Proceed repeat OnInsert rather than report an update.
                        newEntry = true;

                        //Update the entity ID field with the unique ID returned by the API.
                        transaction.SetFieldValue(ENTITY_ID_FIELD, customer.Id, updateIterator: true);

                        //NOTE: WooCommerce API doesn't return the address IDs. Had the API done this, we could also
                        //      update the parent with the ID here.
                    }
                    else
                    {
                        // A null result from CreateCustomer is treated as a failed create.
                        throw new System.Exception("Unable to create Customer.");
                    }
                }
            }
            catch (Exception ex)
            {
                string errorText = string.Format("Error whilst processing {0} record.", ENTITY_DESC);

                // An error action matching none of these cases leaves the exception unlogged, and
                // processing continues with the next record.
                switch (_errorAction)
                {
                    case eTransformErrorAction.Abort:
                        // Abort logs and rethrows, which ends CreateTransactions, so no further
                        // records are processed.
                        _helper.LogError(transaction, ex, string.Format("{0}  The entry will be discarded.", errorText));
                        throw;

                    case eTransformErrorAction.Proceed:
                        // Proceed logs and then still reports the record, as inserted if the
                        // create had succeeded or as updated otherwise. For example, an update
                        // whose UpdateCustomer call throws is still passed to OnUpdate.
                        _helper.LogError(transaction, ex, string.Format("{0}  The entry will attempt to re-save.", errorText));
                        if (newEntry)
                        {
                            _auditController.OnInsert(_transformId, transaction);
                        }
                        else
                        {
                            _auditController.OnUpdate(_transformId, transaction);
                        }

                        break;

                    case eTransformErrorAction.Skip:
                        // Skip only logs; no insert or update is reported for the record.
                        _helper.LogError(transaction, ex, string.Format("{0}  The entry will be discarded.", errorText));

                        break;

                }
            }
        }

        #endregion Create and Update Service Calls

        #region Child Record Section

        /// <summary>
        /// Edits the fetched customer's billing address object in place. If the customer has no
        /// billing address, the child record is ignored. Unlike shipping, Email and Phone are also
        /// mapped.
        /// </summary>
        private void UpdateBillingAddress(ref Customer customer, Transaction transaction)
        {
            if (customer != null && customer.BillingAddress != null)
            {
                // entity update
                OrderAddress entity = customer.BillingAddress;
                // field level mapping
                _helper.SetField(entity, "FirstName", transaction);
                _helper.SetField(entity, "LastName", transaction);
                _helper.SetField(entity, "Company", transaction);
                _helper.SetField(entity, "Address1", transaction);
                _helper.SetField(entity, "Address2", transaction);
                _helper.SetField(entity, "City", transaction);
                _helper.SetField(entity, "State", transaction);
                _helper.SetField(entity, "Postcode", transaction);
                _helper.SetField(entity, "Country", transaction);
                _helper.SetField(entity, "Email", transaction);
                _helper.SetField(entity, "Phone", transaction);
            }
        }

        private void UpdateShippingAddress(ref Customer customer, Transaction transaction)
        {
            // Same as the billing mapping, except that Email and Phone are not copied.
            if (customer != null && customer.ShippingAddress != null)
            {
                // entity update
                OrderAddress entity = customer.ShippingAddress;
                // field level mapping
                _helper.SetField(entity, "FirstName", transaction);
                _helper.SetField(entity, "LastName", transaction);
                _helper.SetField(entity, "Company", transaction);
                _helper.SetField(entity, "Address1", transaction);
                _helper.SetField(entity, "Address2", transaction);
                _helper.SetField(entity, "City", transaction);
                _helper.SetField(entity, "State", transaction);
                _helper.SetField(entity, "Postcode", transaction);
                _helper.SetField(entity, "Country", transaction);
            }
        }

        #endregion Child Record Section
    }
}
