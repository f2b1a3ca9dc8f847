using System.Xml;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    /// One level of PullDataInterop's stack: the Record nodes under one Records element and the
    /// record the reader is on.
    /// </summary>
    public class ReaderPositionState
    {
        public string CurrentId { get; set; }
        public XmlNodeList CurrentNodes { get; set; }
        public int CurrentPosition { get; set; }
        public XmlNode CurrentNode { get; set; }
    }
}
