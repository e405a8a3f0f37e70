using System.Runtime.InteropServices;

namespace GalnoRas.Search.Scaling.Configuring
{
	/// <summary>
	/// A helper class for creating master node configurations using chaining syntax.
	/// </summary>
	[ComVisible(false)]
	public class MasterNodeConfigurator : NodeConfigurator
	{
		internal MasterNodeConfigurator AddLogSink()
		{
			// The protected helper returns the base type, so the cast keeps chaining typed as a
			// master node.
			return (MasterNodeConfigurator)this.AddLogSinkProtected();
		}
	
		internal MasterNodeConfigurator ConfigureDefaultEndpoint()
		{
			// Applied automatically to every master node when it is added.
			return (MasterNodeConfigurator)this.SetTcpEndpointProtected("1", 1);
		}

		/// <summary>
		/// Adds a searcher service at the master node.
		/// </summary>
		/// <param name="storagePath">Path to the storage reachable for the master node.</param>
		/// <returns>This configurator.</returns>
		public MasterNodeConfigurator AddSearcher(string storagePath)
		{
			return (MasterNodeConfigurator)this.AddSearcherProtected(storagePath);
		}

		/// <summary>
		/// Adds an indexer service at the master node.
		/// </summary>
		/// <param name="storagePath">Path to the storage reachable for the master node.</param>
		/// <returns>This configurator.</returns>
		public MasterNodeConfigurator AddIndexer(string storagePath)
		{
			return (MasterNodeConfigurator)this.AddIndexerProtected(storagePath);
		}
	}
}
