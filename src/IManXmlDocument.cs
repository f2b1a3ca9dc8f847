/*
 * An XmlDocument subclass that builds the Records/Record/Field element tree carrying connector
 * data, starting with a utf-8 declaration. NewElement creates an element and sets each of its
 * optional name, parentId, type and value attributes only when that argument has non-empty text.
 * The Records, Record and Field helpers are thin wrappers over NewElement. Elements are created
 * but not attached, so callers must append them themselves.
 */
using System.Xml;
using Realisable.Data.Transform;
using Realisable.Log;

namespace ObviNo.Connectors45.WooCommerce
{
    public class IManXmlDocument : XmlDocument
    {
        private const string NAME_ATTRIBUTE = "name";
        private const string PARENTID_ATTRIBUTE = "parentId";
        private const string TYPE_ATTRIBUTE = "type";
        private const string VALUE_ATTRIBUTE = "value";
        private const string ID_ATTRIBUTE = "id";

        public IManXmlDocument()
        {
            // Build the standard XML header
            XmlDeclaration xmldecl = CreateXmlDeclaration("1.0", "utf-8", null);

            // The declaration is appended first so that it precedes any root element a caller
            // appends later.
            AppendChild(xmldecl);
        }

        public XmlElement NewElement(string nodeName, 
                                     string nameAttribute = "", 
                                     string parentId = "", 
                                     string typeAttribute = "", 
                                     object valueAttribute = null)
        {
            var element = CreateElement(nodeName);

            // Empty defaults mean an omitted argument leaves no attribute at all, rather than an
            // attribute holding an empty string.
            if ( !string.IsNullOrEmpty(nameAttribute) )
                element.SetAttribute(NAME_ATTRIBUTE, nameAttribute);

            if (!string.IsNullOrEmpty(parentId))
                element.SetAttribute(PARENTID_ATTRIBUTE, parentId);

            if (!string.IsNullOrEmpty(typeAttribute) )
                element.SetAttribute(TYPE_ATTRIBUTE, typeAttribute);

            // Like null, NullOrEmpty is broken for primitive datatypes
            // I can't find any check for double.NullOrEmpty or int.NullOrEmpty in the Framework.
            if ( valueAttribute != null && !string.IsNullOrEmpty(valueAttribute.ToString()) )
                element.SetAttribute(VALUE_ATTRIBUTE, valueAttribute.ToString());

            return element;
        }

        public XmlElement NewFieldValueElement(string name, object value)
        {
            // NewElement drops an empty value, so the value attribute is then forced to empty
            // text. As a result, every Field carries a value attribute; for example, ("Sku", null)
            // gives <Field name="Sku" value="" />. The reader's GetValues reads that attribute
            // directly.
            var result = NewElement("Field", name, string.Empty, string.Empty, value );

            // Unless we have a populated value, we don't want to set the field.
            if (value  == null || string.IsNullOrEmpty(value.ToString()) )
                    result.SetAttribute(VALUE_ATTRIBUTE, string.Empty);

            return result;
        }

        public XmlElement NewRecordsElement(string name)
        {
            // Only the name attribute is set; Record elements get no attributes at all.
            var result = NewElement("Records", name);

            return result;
        }

        public XmlElement NewRecordElement()
        {
            var result = NewElement("Record");

            return result;
        }
    }
}
