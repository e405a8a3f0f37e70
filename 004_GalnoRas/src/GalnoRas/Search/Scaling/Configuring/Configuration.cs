/*
 * Holds a search network's index settings and its node list, and moves them between memory and two
 * formats: XML through the public Save and Load pair, and a compact binary stream through the
 * internal Write method and the stream constructor. Both binary paths use the same order: index
 * settings first, then a variable-length node count, then each node, so a change to one side must
 * be mirrored in the other. Lookups by node index and the gathering of shard and extractor
 * services all read through GetNodes and walk the nodes in stored order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace GalnoRas.Search.Scaling.Configuring
{
	/// <summary>
	/// Configuration defines how a search network can be organized. It specifies which nodes can be involved
	/// in the search network and what services these nodes can provide.
	/// </summary>
	[ComVisible(false)]
	public class Configuration
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IndexOptions indexSettings;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ReadOnlyCollection<ServiceNodeConfig> nodes;

		/// <summary>
		/// AsReadOnly wraps the caller's list rather than copying it, so later changes to that list
		/// would show through in this configuration's nodes.
		/// </summary>
		internal Configuration(IndexOptions indexSettings, List<ServiceNodeConfig> nodesConfig)
		{
			this.SetIndexSettings(indexSettings);
			this.SetNodes(nodesConfig.AsReadOnly());
		}

		internal Configuration(Stream stream)
		{
			this.SetIndexSettings(new IndexOptions(stream));
			// Reads the count that Write stores before the nodes; each ServiceNodeConfig then
			// consumes its own bytes from the stream in turn.
			int numOfNodes = BinarySerializer.ReadVarInt(stream);
			List<ServiceNodeConfig> nodesConfig = new List<ServiceNodeConfig>();
			for (int i = 0; i < numOfNodes; i++)
			{
				ServiceNodeConfig nodeConfig = new ServiceNodeConfig(stream);
				nodesConfig.Add(nodeConfig);
			}
			this.SetNodes(nodesConfig.AsReadOnly());
		}

		internal IndexOptions GetIndexSettings()
		{
			return indexSettings;
		}

		private void SetIndexSettings(IndexOptions value)
		{
			this.indexSettings = value;
		}

		internal ReadOnlyCollection<ServiceNodeConfig> GetNodes()
		{
			return nodes;
		}

		private void SetNodes(ReadOnlyCollection<ServiceNodeConfig> value)
		{
			this.nodes = value;
		}

		/// <summary>
		/// Saves the configuration to specified file.
		/// </summary>
		/// <param name="filePath">A path to the file in the file system.</param>
		public void Save(string filePath)
		{
			// File.Create overwrites an existing file, so a save replaces any earlier contents.
			using (Stream stream = File.Create(filePath))
				this.Save(stream);
		}

		/// <summary>
		/// Saves the configuration to specified stream.
		/// </summary>
		/// <param name="stream">A stream.</param>
		public void Save(Stream stream)
		{
			XmlDocument xml = new XmlDocument();
			XmlDeclaration declaration = xml.CreateXmlDeclaration("1.0", "UTF-8", null);
			// The document is still empty here, so DocumentElement is null and InsertBefore
			// appends the declaration as the first node, ahead of the root element that is added
			// next.
			XmlElement root = xml.DocumentElement;
			xml.InsertBefore(declaration, root);
			XmlElementWriter configTag = new XmlElementWriter(xml, "Configuration");
			XmlElementWriter indexSettingsTag = configTag.AddChild("IndexSettings");
			this.GetIndexSettings().WriteProperties(indexSettingsTag);
			XmlElementWriter nodesTag = configTag.AddChild("Nodes");
			foreach (ServiceNodeConfig nodeConfig in this.GetNodes())
			{
				XmlElementWriter nodeTag = nodesTag.AddChild("Node");
				nodeConfig.SaveTo(nodeTag);
			}
			xml.Save(stream);
		}

		/// <summary>
		/// Loads the configuration from specified file.
		/// </summary>
		/// <param name="filePath">A path to the file in the file system with saved configuration.</param>
		/// <returns>The configuration loaded from the file.</returns>
		public static Configuration Load(string filePath)
		{
			using (Stream stream = File.OpenRead(filePath))
				return Load(stream);
		}

		/// <summary>
		/// Loads the configuration from specified stream.
		/// </summary>
		/// <param name="stream">A stream.</param>
		/// <returns>The configuration loaded from the stream.</returns>
		public static Configuration Load(Stream stream)
		{
			IndexOptions indexSettings;
			List<ServiceNodeConfig> nodesConfig;
			XmlDocument document = new XmlDocument();
			// With a null resolver the parser does not fetch external resources, such as DTDs,
			// that the loaded XML refers to.
			document.XmlResolver = null;
			document.Load(stream);
			XmlElementReader xmlTag = new XmlElementReader(document);
			indexSettings = new IndexOptions(xmlTag.FindChild("IndexSettings"));
			// Nodes are read only from Node children of the Nodes element, in document order,
			// which matches the layout Save writes.
			List<XmlElementReader> nodeTags = xmlTag.FindChild("Nodes").GetChildren("Node");
			nodesConfig = new List<ServiceNodeConfig>();
			foreach (XmlElementReader nodeTag in nodeTags)
			{
				ServiceNodeConfig nodeConfig = new ServiceNodeConfig(nodeTag);
				nodesConfig.Add(nodeConfig);
			}
			return new Configuration(indexSettings, nodesConfig);
		}

		/// <summary>
		/// Returns the first node whose NodeIndex equals the argument, scanning in stored order; an
		/// index that matches no node throws instead of returning null.
		/// </summary>
		internal ServiceNodeConfig GetNodeByIndex(int index)
		{
			foreach (ServiceNodeConfig nodeConfig in this.GetNodes())
				if (nodeConfig.NodeIndex() == index)
					return nodeConfig;
			throw new InvalidOperationException("The configuration does not have a node with index " + index);
		}

		/// <summary>
		/// Collects shard services from every node in node order, casting each one to IndexItem.
		/// </summary>
		internal List<IndexItem> GetShardServices()
		{
			List<IndexItem> services = new List<IndexItem>();
			foreach (ServiceNodeConfig node in this.GetNodes())
				foreach (SearchService service in node.Services())
					if (service.GetServiceType() == ServiceType.Shard)
						services.Add((IndexItem)service);
			return services;
		}

		/// <summary>
		/// Same walk as GetShardServices, but it collects extractor services and casts them to
		/// ServiceFactory.
		/// </summary>
		internal List<ServiceFactory> GetExtractorServices()
		{
			List<ServiceFactory> services = new List<ServiceFactory>();
			foreach (ServiceNodeConfig node in this.GetNodes())
				foreach (SearchService service in node.Services())
					if (service.GetServiceType() == ServiceType.Extractor)
						services.Add((ServiceFactory)service);
			return services;
		}

		/// <summary>
		/// Counts shards and extractors across all nodes together; for example, one shard on node 0
		/// and another on node 1 gives shardCount 2 and returns true, while one shard plus one
		/// extractor returns false.
		/// </summary>
		internal bool HasDuplicateServices()
		{
			int shardCount = 0, extractorCount = 0;
			foreach (ServiceNodeConfig node in this.GetNodes())
				foreach (SearchService service in node.Services())
				{
					if (service.GetServiceType() == ServiceType.Extractor) extractorCount++;
					if (service.GetServiceType() == ServiceType.Shard) shardCount++;
				}
			return shardCount > 1 || extractorCount > 1;
		}

		/// <summary>
		/// Binary counterpart of the stream constructor: settings, then the node count as a
		/// variable-length integer, then each node in list order.
		/// </summary>
		internal void Write(Stream stream)
		{
			this.GetIndexSettings().WriteTo(stream);
			BinarySerializer.WriteVarInt(this.GetNodes().Count, stream);
			for (int i = 0; i < this.GetNodes().Count; i++)
				this.GetNodes()[i].Serialize(stream);
		}
	}
}
