using System.Runtime.InteropServices;

namespace GalnoRas.Search.Scaling.Configuring
{
    /// <summary>
    /// Contains settings necessary to configure a slave node.
    /// </summary>
    [ComVisible(false)]
    public class SlaveNodeConfigurator : NodeConfigurator
    {
        /// <summary>
        /// Only code in this assembly can create this, so a slave node always has a parent
        /// Configurator.
        /// </summary>
        internal SlaveNodeConfigurator(Configurator configurator, int index)
            : base(configurator, index)
        {
        }

        /// <summary>
        /// Sets the search network node's TCP endpoint.
        /// </summary>
        /// <param name="hostNameOrAddress">The host name or IP address.</param>
        /// <param name="port">The port number.</param>
        /// <returns>This instance, so calls can be chained.</returns>
        public SlaveNodeConfigurator SetTcpEndpoint(string hostNameOrAddress, int port)
        {
            // This cast always succeeds because the base method returns this, which is a
            // SlaveNodeConfigurator.
            return (SlaveNodeConfigurator)SetTcpEndpointProtected(hostNameOrAddress, port);
        }

        /// <summary>
        /// Adds an extractor service to the search network node.
        /// </summary>
        /// <param name="storagePath">Storage path for the service. Each service requires its own storage path.</param>
        /// <returns>This instance, so calls can be chained.</returns>
        public SlaveNodeConfigurator AddExtractor(string storagePath)
        {
            // Only extractor and shard services are exposed here. Searcher, indexer and log sink
            // stay protected in the base class.
            return (SlaveNodeConfigurator)AddExtractorProtected(storagePath);
        }

        /// <summary>
        /// Adds a shard service to the search network node.
        /// </summary>
        /// <param name="storagePath">Storage path for the service. Each service requires its own storage path.</param>
        /// <returns>This instance, so calls can be chained.</returns>
        public SlaveNodeConfigurator AddShard(string storagePath)
        {
            return (SlaveNodeConfigurator)AddShardProtected(storagePath);
        }
    }
}
