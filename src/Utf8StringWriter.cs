using System.IO;
using System.Text;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    ///  StringWriter whose XML declaration reports UTF-8
    /// </summary>
    public class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
