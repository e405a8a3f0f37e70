using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Scaling.Configuring
{
    /// <summary>
    /// Configures a specific node.
    /// </summary>
    [ComVisible(false)]
    public abstract class NodeConfigurator
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Configurator _configurator;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int _index;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _hostNameOrAddress;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _port;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _logSink;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _complete;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<SearchService> _services = new List<SearchService>();

        /// <summary>
        /// The index is stored once here and never changes; GetNodeId returns it.
        /// </summary>
        internal NodeConfigurator(Configurator configurator, int index)
        {
            _configurator = configurator;
            _index = index;
        }

        /// <summary>
        /// Sets the network node's TCP endpoint.
        /// </summary>
        /// <param name="hostNameOrAddress">The host name or IP address.</param>
        /// <param name="port">The port number.</param>
        /// <returns>This instance, so calls can be chained.</returns>
        protected NodeConfigurator SetTcpEndpointProtected(string hostNameOrAddress, int port)
        {
            // Every mutator calls this guard first, so once CompleteNode succeeds the endpoint,
            // log sink flag and service list can no longer be changed through this class.
            throwIfComplete();
            // Calling this again replaces the earlier host and port; only the last call counts.
            _hostNameOrAddress = hostNameOrAddress;
            _port = port;
            return this;
        }

        /// <summary>
        /// Adds a node index log sink to the network node.
        /// </summary>
        /// <returns>This instance, so calls can be chained.</returns>
        protected NodeConfigurator AddLogSinkProtected()
        {
            throwIfComplete();
            _logSink = true;
            return this;
        }

        /// <summary>
        /// Adds a searcher service to the network node.
        /// </summary>
        /// <param name="storagePath">Storage path for the service. Each service requires its own storage path.</param>
        /// <returns>This instance, so calls can be chained.</returns>
        protected NodeConfigurator AddSearcherProtected(string storagePath)
        {
            throwIfComplete();
            // Each call appends a new entry, so a service's position in the list follows the order
            // of the Add calls.
            var configuration = new NodeSearcher(_configurator.GetServiceCatalog().ris(), storagePath);
            _services.Add(configuration);
            return this;
        }

        /// <summary>
        /// Adds an indexer service to the network node.
        /// </summary>
        /// <param name="storagePath">Storage path for the service. Each service requires its own storage path.</param>
        /// <returns>This instance, so calls can be chained.</returns>
        protected NodeConfigurator AddIndexerProtected(string storagePath)
        {
            throwIfComplete();
            var configuration = new SearchNodeFactory(_configurator.GetServiceCatalog().ris(), storagePath);
            _services.Add(configuration);
            return this;
        }

        /// <summary>
        /// Adds an extractor service to the network node.
        /// </summary>
        /// <param name="storagePath">Storage path for the service. Each service requires its own storage path.</param>
        /// <returns>This instance, so calls can be chained.</returns>
        protected NodeConfigurator AddExtractorProtected(string storagePath)
        {
            throwIfComplete();
            var configuration = new ServiceFactory(_configurator.GetServiceCatalog().ris(), storagePath);
            _services.Add(configuration);
            return this;
        }

        /// <summary>
        /// Adds a shard service to the network node.
        /// </summary>
        /// <param name="storagePath">Storage path for the service. Each service requires its own storage path.</param>
        /// <returns>This instance, so calls can be chained.</returns>
        protected NodeConfigurator AddShardProtected(string storagePath)
        {
            throwIfComplete();
            var configuration = new IndexItem(_configurator.GetServiceCatalog().ris(), storagePath);
            _services.Add(configuration);
            return this;
        }

        /// <summary>
        /// Finishes this node configuration.
        /// </summary>
        /// <returns>Parent <see cref="Configurator"/> instance.</returns>
        public Configurator CompleteNode()
        {
            // Order matters: the guard runs first, then the checks, and only then is the node
            // marked complete. If a check throws, the node stays incomplete and can still be
            // corrected and completed again.
            throwIfComplete();
            checkConfiguration();
            _complete = true;
            return _configurator;
        }

        /// <summary>
        /// The id passed here is separate from the constructor index, and the list passed is the
        /// same instance this configurator holds.
        /// </summary>
        internal ServiceNodeConfig CreateNode(int nodeId)
        {
            return new ServiceNodeConfig(_index, nodeId, _services, _hostNameOrAddress, _port);
        }

        /// <summary>
        /// This returns the constructor index, not the nodeId given to CreateNode.
        /// </summary>
        internal int GetNodeId()
        {
            return _index;
        }

        internal bool IsComplete()
        {
            return _complete;
        }

        internal bool HasLogSink()
        {
            return _logSink;
        }

        /// <summary>
        /// This returns the internal list itself, so changes made by the caller show up in this
        /// node's services.
        /// </summary>
        internal List<SearchService> GetServices()
        {
            return _services;
        }

        private void throwIfComplete()
        {
            if (_complete)
            {
                throw new InvalidOperationException("The node configuration is already complete and cannot be changed.");
            }
        }

        /// <summary>
        /// A null or empty host fails, but a host made only of spaces passes. The port is not
        /// looked at.
        /// </summary>
        private void checkConfiguration()
        {
            if (string.IsNullOrEmpty(_hostNameOrAddress))
            {
                throw new InvalidOperationException("The search network node must have a network address specified.");
            }
            // This counts the services; with none added, the count stays 0 and the next check
            // throws.
            int number = 0;
            foreach (var serviceConfiguration in _services)
            {
                number++;
            }

            if (number < 1)
            {
                throw new InvalidOperationException("Search network node must have at least one functional service (extractor, searcher, indexer or shard).");
            }
        }
    }
}
