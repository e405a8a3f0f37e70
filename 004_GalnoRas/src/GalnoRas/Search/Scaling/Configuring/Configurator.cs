/*
 * Builds a Configuration step by step: callers add master and slave nodes, adjust index settings
 * through the shared IndexSettingsConfigurator, then call CompleteConfiguration once. That call
 * checks the whole network in a fixed order, then marks the builder completed. It turns each node
 * configurator into a ServiceNodeConfig that carries the log sink node's index, and pairs these
 * nodes with index options built from the settings configurator. After completion, adding nodes or
 * completing again throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Scaling.Configuring
{
	/// <summary>
	/// A helper class for creating network configurations using chaining syntax.
	/// </summary>
	[ComVisible(false)]
	public class Configurator
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IndexSettingsConfigurator indexSettingsConfigurator;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool completed;
		/// <summary>
		/// Handed out through GetServiceCatalog; this builder itself never reads it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly SequenceCounter counter = new SequenceCounter();
		/// <summary>
		/// Kept in the order nodes were added, and the built configuration lists its nodes in this
		/// same order.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<NodeConfigurator> nodeConfigurators = new List<NodeConfigurator>();

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public Configurator()
		{
			this.indexSettingsConfigurator = new IndexSettingsConfigurator(this);
		}
		
		/// <summary>
		/// Configures the indexing behaviour.
		/// </summary>
		/// <returns>The index settings configurator.</returns>
		public IndexSettingsConfigurator SetIndexSettings()
		{
			// Returns the same settings configurator on every call, so repeated calls edit one set
			// of settings; unlike the node methods, it does not check whether the configuration is
			// already complete.
			return this.indexSettingsConfigurator;
		}

		/// <summary>
		/// Adds master node to the search network.
		/// </summary>
		/// <param name="nodeIndex">Index of the node. Must be unique within the network.</param>
		/// <exception cref="System.ArgumentException">The node index must be non-negative.</exception>
		/// <returns>The master node configurator.</returns>
		public MasterNodeConfigurator AddMasterNode(int nodeIndex)
		{
			this.EnsureNotCompleted();
			if (nodeIndex < 0)
				throw new ArgumentException("The value must be non-negative.", "nodeIndex");
			// A master node is given a log sink and its default endpoint before it is stored,
			// while a slave node below gets neither.
			MasterNodeConfigurator nodeConfigurator = new MasterNodeConfigurator(this, nodeIndex).AddLogSink().ConfigureDefaultEndpoint();
			this.nodeConfigurators.Add(nodeConfigurator);
			return nodeConfigurator;
		}

		/// <summary>
		/// Adds slave node to the search network.
		/// </summary>
		/// <param name="nodeIndex">Index of the node. Must be unique within the network.</param>
		/// <exception cref="System.ArgumentException">The node index must be non-negative.</exception>
		/// <returns>The slave node configurator.</returns>
		public SlaveNodeConfigurator AddSlaveNode(int nodeIndex)
		{
			this.EnsureNotCompleted();
			if (nodeIndex < 0)
				throw new ArgumentException("The value must be non-negative.", "nodeIndex");
			SlaveNodeConfigurator nodeConfigurator = new SlaveNodeConfigurator(this, nodeIndex);
			this.nodeConfigurators.Add(nodeConfigurator);
			return nodeConfigurator;
		}

		/// <summary>
		/// Completes search network configuration and returns built configuration.
		/// </summary>
		/// <returns>Search network configuration.</returns>
		public Configuration CompleteConfiguration()
		{
			this.EnsureNotCompleted();
			// Uniqueness is checked first, so the index that GetLogSinkNodeIndex returns names
			// exactly one node.
			this.CheckUniqueNodeIndexes();
			int logSinkNodeIndex = this.GetLogSinkNodeIndex();
			this.CheckNodesComplete();
			this.CheckIndexer();
			this.CheckSearcher();
			this.CheckShards();
			// Set only after every check has passed, so a failed call leaves the builder open for
			// corrections and a retry.
			this.completed = true;
			List<ServiceNodeConfig> nodesConfig = new List<ServiceNodeConfig>();
			foreach (NodeConfigurator nodeConfigurator in this.nodeConfigurators)
			{
				ServiceNodeConfig nodeConfig = nodeConfigurator.CreateNode(logSinkNodeIndex);
				nodesConfig.Add(nodeConfig);
			}
			// Index options come from the settings configurator's current values, whether or not
			// its CompleteIndexSettings was called.
			return new Configuration(this.indexSettingsConfigurator.BuildIndexSettings(), nodesConfig);
		}

		internal SequenceCounter GetServiceCatalog()
		{
			return this.counter;
		}

		internal List<NodeConfigurator> GetNodeConfigurators()
		{
			return this.nodeConfigurators;
		}

		internal bool IsCompleted()
		{
			return this.completed;
		}

		private void EnsureNotCompleted()
		{
			if (this.completed)
				throw new InvalidOperationException("The configuration is already complete and cannot be changed.");
		}

		/// <summary>
		/// Compares every pair exactly once; for node indexes 0, 1, 0 the pair at positions 0 and 2
		/// matches, and the method throws.
		/// </summary>
		private void CheckUniqueNodeIndexes()
		{
			// search for nodes with same node index
			for (int i = 0; i < this.nodeConfigurators.Count; i++)
			{
				NodeConfigurator nodeConfigurator1 = this.nodeConfigurators[i];
				for (int j = i + 1; j < this.nodeConfigurators.Count; j++)
				{
					NodeConfigurator nodeConfigurator2 = this.nodeConfigurators[j];
					if (nodeConfigurator1.GetNodeId() == nodeConfigurator2.GetNodeId())
						throw new InvalidOperationException("All nodes must have unique node indexes.");
				}
			}
		}

		/// <summary>
		/// Returns the node id of the only node that has a log sink; for a master at index 3 and
		/// one slave it returns 3, while zero sinks or two sinks throw.
		/// </summary>
		private int GetLogSinkNodeIndex()
		{
			int logSinkNodeIndex = 0;
			int count = 0;
			for (int i = 0; i < this.nodeConfigurators.Count; i++)
			{
				NodeConfigurator nodeConfigurator = this.nodeConfigurators[i];
				if (nodeConfigurator.HasLogSink())
				{
					logSinkNodeIndex = nodeConfigurator.GetNodeId();
					count++;
				}
			}
			if (count == 0)
				throw new InvalidOperationException("No log sink found in the search network.");
			if (count > 1)
				throw new InvalidOperationException("There must be only one log sink in the search network.");
			return logSinkNodeIndex;
		}

		private void CheckNodesComplete()
		{
			foreach (NodeConfigurator nodeConfigurator in this.nodeConfigurators)
				if (!nodeConfigurator.IsComplete())
					throw new InvalidOperationException("All nodes in the configuration must be complete.");
		}

		/// <summary>
		/// Counts indexer services across all nodes; having none, or two anywhere in the network,
		/// fails no matter which nodes hold them.
		/// </summary>
		private void CheckIndexer()
		{
			int count = 0;
			foreach (NodeConfigurator nodeConfigurator in this.nodeConfigurators)
				foreach (SearchService serviceConfig in nodeConfigurator.GetServices())
					if (serviceConfig.GetServiceType() == ServiceType.Indexer)
						count++;
			if (count != 1)
				throw new InvalidOperationException("Search network must have exactly one indexer service defined.");
		}

		private void CheckSearcher()
		{
			int count = 0;
			foreach (NodeConfigurator nodeConfigurator in this.nodeConfigurators)
				foreach (SearchService serviceConfig in nodeConfigurator.GetServices())
					if (serviceConfig.GetServiceType() == ServiceType.Searcher)
						count++;
			if (count != 1)
				throw new InvalidOperationException("Search network must have exactly one searcher service defined.");
		}

		/// <summary>
		/// Unlike the indexer and searcher checks, any number of shards from one upward passes.
		/// </summary>
		private void CheckShards()
		{
			int count = 0;
			foreach (NodeConfigurator nodeConfigurator in this.nodeConfigurators)
				foreach (SearchService serviceConfig in nodeConfigurator.GetServices())
					if (serviceConfig.GetServiceType() == ServiceType.Shard)
						count++;
			if (count < 1)
				throw new InvalidOperationException("Search network must have at least one shard service defined.");
		}
	}
}
