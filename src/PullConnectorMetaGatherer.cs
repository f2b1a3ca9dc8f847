using System.IO;
using Realisable.Connectors;
using Realisable.Utils;

namespace ObviNo.Connectors45.WooCommerce
{
    /// <summary>
    /// Loads the pull meta document embedded in this assembly.
    /// </summary>
    internal static class PullConnectorMetaGatherer
    {
        public static MetaDataDocument RetrieveMetaDocument()
        {
            using (Stream stream = ResourceHelper.GetEmbeddedResource(Constants.PULL_META_DOCUMENT, typeof(PullConnectorMetaGatherer).Assembly))
            {
                return new MetaDataDocument(stream);
            }
        }
    }
}
