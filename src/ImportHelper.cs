/*
 * Copies transaction field values onto properties of API objects by reflection, and forwards error
 * and warning messages to the audit controller under the transform id. Each public SetField
 * overload first asks CanFieldBeSet, then hands the raw value to the private SetField, which
 * converts it to the property's type. _currentTran holds the transaction only for the duration of
 * a SetField call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Realisable.Data.Transform;
using Realisable.Log;

namespace ObviNo.Connectors45.WooCommerce
{
    public class ImportHelper
    {
        private string _transformId;
        private Transaction _currentTran;

        public ImportHelper(string transformId, ITransformAuditController auditController)
        {
            _transformId = transformId;
            AuditController = auditController;
        }

        public ITransformAuditController AuditController { get; private set; }

        public void SetField(object obj, string fieldName, Transaction transaction)
        {
            try
            {
                _currentTran = transaction;

                if (CanFieldBeSet(transaction, fieldName))
                {
                    SetField(obj, fieldName, transaction.GetValue(fieldName));
                }
            }
            finally
            {
                // Cleared in finally so that the reference is dropped even when a conversion
                // throws.
                _currentTran = null;
            }
        }

        /// <summary>
        /// Lets the target property name differ from the transaction field name; the check and the
        /// read both use tranFieldName.
        /// </summary>
        public void SetField(object obj, string fieldName, Transaction transaction, string tranFieldName)
        {
            try
            {
                _currentTran = transaction;

                if (CanFieldBeSet(transaction, tranFieldName))
                {
                    SetField(obj, fieldName, transaction.GetValue(tranFieldName));
                }
            }
            finally
            {
                _currentTran = null;
            }
        }

        private void SetField(object obj, string fieldName, object value)
        {
            object currentValue = null;
            Type objType = obj.GetType();

            // The lookup ignores case, and DeclaredOnly means properties inherited from a base
            // class are not found. A name that matches nothing is silently ignored.
            PropertyInfo objAttribute = objType.GetProperty(fieldName,
                       BindingFlags.Public | BindingFlags.IgnoreCase
                       | BindingFlags.Instance | BindingFlags.DeclaredOnly);

            if (objAttribute != null)
            {
                Type attributeType = objAttribute.PropertyType;

                // An exact type match is kept. For any type not listed below, such as double or an
                // enum, a mismatched value leaves currentValue null.
                if (value.GetType() == attributeType)
                    currentValue = value;

                // Each branch converts from the value's text or through Convert. For string[],
                // "a,,b" becomes {"a","b"} because empty entries are dropped. For DateTime, any
                // time of day is discarded. A failed parse or conversion throws to the caller.
                if (attributeType == typeof(string))
                    currentValue = value.ToString();

                else if (attributeType == typeof(string[]))
                    currentValue = value.ToString().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                else if (attributeType == typeof(DateTime))
                    currentValue = DateTime.Parse(value.ToString()).Date;

                else if (attributeType == typeof(decimal))
                    currentValue = Convert.ToDecimal(value);

                else if (attributeType == typeof(int))
                    currentValue = Convert.ToInt32(value);

                else if (attributeType == typeof(Int64))
                    currentValue = Convert.ToInt64(value);

                else if (attributeType == typeof(Int16))
                    currentValue = Convert.ToInt16(value);

                else if (attributeType == typeof(Boolean))
                    currentValue = Convert.ToBoolean(value);

                objAttribute.SetValue(obj, currentValue, null);
            }
        }

        public bool CanFieldBeSet(Transaction transaction, string fieldName)
        {
            // Both checks are needed: a field can be mapped yet unset. A set value that is an
            // ArrayList (a list-valued field) is also refused, so it is never pushed into a scalar
            // property.
            var result = transaction.HasField(fieldName) && transaction.IsFieldSet(fieldName);

            if (result == true)
            {
                var value = transaction.GetValue(fieldName);
                result = !(value is System.Collections.ArrayList);
            }

            return result;

        }

        #region Log Methods

        /// <summary>
        /// When ex is given, the message becomes "errorMsg - ex.Message" and ResultCode holds the
        /// exception type name; with a null ex, only errorMsg is sent and ResultCode is null.
        /// </summary>
        public void LogError(Transaction transaction, Exception ex, string errorMsg)
        {
            var message = string.Empty;

            if (ex != null)
            {
                message = string.Format("{0} - {1}", errorMsg, ex.Message);
            }

            else
            {
                message = errorMsg;
            }

            AuditController.OnError(_transformId, new List<ErrorEntry> { new ErrorEntry { ErrorReason = message, ResultCode = ex?.GetType().Name } }, transaction);
        }

        public void LogError(Transaction transaction, string error)
        {
            // Sends one entry with no ResultCode.
            AuditController.OnError(_transformId, new List<ErrorEntry> { new ErrorEntry { ErrorReason = error } }, transaction);
        }

        public void LogWarning(Transaction transaction, string warning)
        {
            // Warnings go through OnWarning instead of OnError, with the same single-entry shape.
            AuditController.OnWarning(_transformId, new List<ErrorEntry> { new ErrorEntry { ErrorReason = warning } }, transaction);
        }

        #endregion
    }
}
