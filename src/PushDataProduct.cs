using Realisable.Data.Model;
using Realisable.Data.Transform;
using System;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    /// Pushes Product records, keyed by Sku. A Sku that the store holds updates that product; a
    /// Sku it does not hold, or an unset Sku, inserts a new one.
    /// </summary>
    internal class PushDataProduct : PushDataProcess
    {
        private const string ENTITY_KEY_FIELD = "Sku";

        protected override string Entity => Constants.PRODUCT;
        protected override string EntityDesc => "Product";

        protected override void WriteEntry(Transaction transaction, ref bool newEntry)
        {
            // Built first, so that a record the builder refuses costs no request.
            string entryJSON = Client.BuildProductJsonFromTransaction(transaction);

            Product product = null;

            if (_helper.CanFieldBeSet(transaction, ENTITY_KEY_FIELD))
            {
                product = _client.GetProductBySku(transaction.GetValue(ENTITY_KEY_FIELD).ToString());
            }

            if (product != null)
            {
                if (_updateOperation == eERPUpdateOperation.Insert)
                {
                    throw new Exception(string.Format("Insert is not possible, a product with '{0}' = [{1}] exists.", ENTITY_KEY_FIELD, product.Sku));
                }

                _client.UpdateProduct(product.Id, entryJSON);

                _auditController.OnUpdate(_transformId, transaction);
            }
            else
            {
                if (_updateOperation == eERPUpdateOperation.Update)
                {
                    throw new Exception(string.Format("Update is not possible, no product found by the '{0}' field.", ENTITY_KEY_FIELD));
                }

                var created = _client.CreateProduct(entryJSON);

                if (created == null)
                {
                    throw new Exception("Unable to create Product.");
                }

                _auditController.OnInsert(_transformId, transaction);
                newEntry = true;

                //Update the entity ID field with the unique ID returned by the API.
                transaction.SetFieldValue(ENTITY_ID_FIELD, created.Id, updateIterator: true);
            }
        }
    }
}
