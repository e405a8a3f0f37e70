/*
 * Runs one node of a scaled search network. The constructor checks its arguments, prepares the
 * storage directory, wires the event handlers and the outgoing message pipeline, and gets its
 * configuration from the caller (master) or from a Config.dat file in storage. Once a
 * configuration exists, OnConfigComplete builds this node's services and the index maps that the
 * extractor and shard routers share. A master pushes a configuration or license to the other nodes
 * and blocks on an AutoResetEvent until an event hub callback sets it. Incoming messages reach the
 * internal Handle and Apply methods, which update shared state and reply through the JobQueue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Scaling
{
    /// <summary>
    /// Represents a node on a search network.
    /// </summary>
    [ComVisible(false)]
    public class SearchNetworkNode : IDisposable
    {
        /// <summary>
        /// Creates a master search network node.
        /// </summary>
        /// <param name="nodeIndex">Node index.</param>
        /// <param name="storagePath">Path to storage location.</param>
        /// <param name="networkSettings">Network settings object.</param>
        /// <param name="logger">Logging interface.</param>
        /// <param name="configuration">Search network configuration.</param>
        public static SearchNetworkNode CreateMasterNode(int nodeIndex, string storagePath, GalnoRas.Search.Scaling.Configuring.INetworkSettings networkSettings, GalnoRas.Search.Common.ILogger logger, GalnoRas.Search.Scaling.Configuring.Configuration configuration)
        {
            // The guard runs only when the configuration is null. The constructor treats a
            // non-null configuration as the mark of a master node.
            if (configuration == null)
                ArgumentGuard3.CheckNotNull(configuration, "configuration");
            return new SearchNetworkNode(nodeIndex, storagePath, networkSettings, logger, configuration);
        }

        /// <summary>
        /// Creates a slave search network node.
        /// </summary>
        /// <param name="nodeIndex">Node index.</param>
        /// <param name="storagePath">Path to storage location.</param>
        /// <param name="networkSettings">Network settings object.</param>
        /// <remarks>Use the <see cref="ConfigureNode"/> or <see cref="ConfigureAllNodes"/> method to configure the search network.</remarks>
        public static SearchNetworkNode CreateSlaveNode(int nodeIndex, string storagePath, GalnoRas.Search.Scaling.Configuring.INetworkSettings networkSettings)
        {
            // Passing no configuration makes the node a slave. It becomes configured later, from a
            // configuration message or from a Config.dat found in storage.
            return new SearchNetworkNode(nodeIndex, storagePath, networkSettings, null, null);
        }

        /// <summary>
        /// Creates a slave search network node.
        /// </summary>
        /// <param name="nodeIndex">Node index.</param>
        /// <param name="storagePath">Path to storage location.</param>
        /// <param name="networkSettings">Network settings object.</param>
        /// <param name="logger">Logging interface.</param>
        /// <remarks>Use the <see cref="ConfigureNode"/> or <see cref="ConfigureAllNodes"/> method to configure the search network.</remarks>
        public static SearchNetworkNode CreateSlaveNode(int nodeIndex, string storagePath, GalnoRas.Search.Scaling.Configuring.INetworkSettings networkSettings, GalnoRas.Search.Common.ILogger logger)
        {
            // Same as the other overload, except that log output goes through the given logger,
            // which is handed to LoggerForwarder as is.
            return new SearchNetworkNode(nodeIndex, storagePath, networkSettings, logger, null);
        }

        /// <summary>
        /// Captured once in the constructor. Status and registration replies carry it as this
        /// node's timestamp, and the receiving node records it in its routing table.
        /// </summary>
        readonly DateTime startTime;
        readonly int nodeIndex;
        /// <summary>
        /// Fixed at construction. OnConfigComplete throws if the configuration places the log sink
        /// so that it disagrees with this flag.
        /// </summary>
        readonly bool isMasterNode;
        readonly string storagePath;
        /// <summary>
        /// Stored as the concrete TcpSettings. The constructor casts the interface, so any other
        /// INetworkSettings implementation throws InvalidCastException there.
        /// </summary>
        readonly GalnoRas.Search.Scaling.Configuring.TcpSettings networkSettings;
        readonly GalnoRas.Search.Scaling.Events.NodeEventHub eventHub;
        readonly StatusPublisher statusPublisher;
        readonly KeyedEventSource routingTable;
        readonly LoggerForwarder logRedirector;
        readonly SearchConfigHolder configurationManager;
        readonly SelectionTracker extractorRouter;
        readonly IndexStorage shardRouter;
        readonly GalnoRas.Search.Common.CustomExtractorCollection customExtractors;
        readonly OcrConnectorHolder ocrSettings;
        readonly WordFormsHolder wordFormsHolder;
        readonly NodeContext2 workListCoordinator;
        readonly PageItemList pageItemList;
        readonly IBatchProcessor nodeConfigurator;
        readonly JobQueue messageSender;
        readonly PendingRequestFlusher pendingRequestFlusher;
        readonly HandlerRegistry handlerRegistry;
        readonly ErrorLogger errorLogger;
        MessageLogger messageLogger;
        /// <summary>
        /// The tracker and waiter pairs are created for each operation and the waiters are nulled
        /// afterwards. The event handlers test for null, so an event that arrives outside an
        /// operation does nothing.
        /// </summary>
        NodeTracker nodeOperationTracker;
        AutoResetEvent nodeOperationWaiter;
        NodeRegistry licenseTracker;
        AutoResetEvent licenseWaiter;
        /// <summary>
        /// Holds the services hosted on this node, keyed by the index each created NodeContext
        /// reports from GetNodeIndex.
        /// </summary>
        readonly Dictionary<int, NodeContext> services = new Dictionary<int, NodeContext>();
        /// <summary>
        /// Maps every service index in the whole configuration to the index of the node that hosts
        /// it. OnConfigComplete fills it and GetNodeIndex reads it.
        /// </summary>
        readonly Dictionary<int, int> serviceNodeIndexMap = new Dictionary<int, int>();
        /// <summary>
        /// Maps each configured node to the indices of its extractor services, in configuration
        /// order. It is handed to the extractor router.
        /// </summary>
        readonly Dictionary<int, int[]> extractorIndexMap = new Dictionary<int, int[]>();
        /// <summary>
        /// Maps each configured node to the indices of its shard services, in configuration order.
        /// It is handed to the shard router.
        /// </summary>
        readonly Dictionary<int, int[]> shardIndexMap = new Dictionary<int, int[]>();
        readonly TempFileAllocator tempFileAllocator = new TempFileAllocator();
        readonly ContentHolder2 shardList = new ContentHolder2();
        readonly TargetHolder2 extractorList = new TargetHolder2();

        /// <summary>
        /// All the factory methods call this constructor. A non-null configuration makes the node a
        /// master.
        /// </summary>
        SearchNetworkNode(int nodeIndex, string storagePath, GalnoRas.Search.Scaling.Configuring.INetworkSettings networkSettings, GalnoRas.Search.Common.ILogger logger, GalnoRas.Search.Scaling.Configuring.Configuration configuration)
        {
            // Every check runs before any state is set, so a rejected call creates no directory.
            if (nodeIndex < 0)
                throw new ArgumentOutOfRangeException("nodeIndex", "The node index must be non-negative.");
            if (string.IsNullOrEmpty(storagePath))
                throw new ArgumentNullException("storagePath", "The storage path must be a valid directory path value.");
            ArgumentGuard3.CheckNotNull(networkSettings, "networkSettings");
            startTime = DateTime.Now;
            this.nodeIndex = nodeIndex;
            isMasterNode = (configuration != null);
            this.storagePath = storagePath;
            this.networkSettings = (GalnoRas.Search.Scaling.Configuring.TcpSettings)networkSettings;
            logRedirector = new LoggerForwarder(logger);
            // An IOException while creating the directory or deleting leftover temp files is only
            // logged, and construction continues.
            try
            {
                Directory.CreateDirectory(this.storagePath);
                FileCleanup.DeleteTempFiles(this.storagePath);
            }
            catch (IOException error)
            {
                logRedirector.Error(error.Message);
            }
            eventHub = new GalnoRas.Search.Scaling.Events.NodeEventHub();
            // These handlers are attached before any component that raises events is created.
            // ReleaseResources removes the same three.
            eventHub.AddStartupHandler(OnLicenseConfirmed);
            eventHub.ConfigurationCompleted += OnConfigurationCompleted;
            eventHub.AddFailureHandler(OnEventError);
            statusPublisher = new StatusPublisher(eventHub);
            configurationManager = new SearchConfigHolder();
            configurationManager.SetConfiguration(configuration);
            handlerRegistry = new HandlerRegistry(eventHub, logRedirector);
            errorLogger = new ErrorLogger(handlerRegistry, NodeIndex, 0);
            // A null configuration selects SearchConnection. Otherwise SlaveNodeConnector is built
            // with the configuration. Both are used only through IBatchProcessor.
            if (configuration == null)
            {
                nodeConfigurator = new SearchConnection(errorLogger, this.networkSettings);
            }
            else
            {
                nodeConfigurator = new SlaveNodeConnector(nodeIndex, errorLogger, configuration, this.networkSettings);
            }
            // When connection progress is reported for a peer, OnNodeConnected unpins that peer in
            // the routing table.
            nodeConfigurator.OnProgress(OnNodeConnected);
            nodeConfigurator.OnError(OnNodeDisconnected);
            workListCoordinator = new NodeContext2(this);
            pageItemList = new PageItemList(errorLogger, workListCoordinator, nodeConfigurator);
            // The job queue stores outgoing messages under storagePath and sends them through
            // nodeConfigurator. Every message and reply in this class goes through it.
            messageSender = new JobQueue(this.storagePath, errorLogger, tempFileAllocator, nodeConfigurator);
            pendingRequestFlusher = new PendingRequestFlusher(nodeIndex, messageSender);
            // One routing table is shared by both routers and is updated by the status and
            // shard-update handlers.
            routingTable = new KeyedEventSource();
            extractorRouter = new SelectionTracker(routingTable, extractorList);
            shardRouter = new IndexStorage(routingTable, shardList);
            customExtractors = new GalnoRas.Search.Common.CustomExtractorCollection();
            ocrSettings = new OcrConnectorHolder();
            wordFormsHolder = new WordFormsHolder();
            // On a master, the configuration from the caller is applied at once. On a slave, a
            // Config.dat saved earlier by SaveConfiguration is read back. If that file is missing
            // or unreadable, the node stays unconfigured until a configuration message arrives.
            if (configurationManager.GetConfiguration() != null)
            {
                OnConfigComplete();
            }
            else
            {
                try
                {
                    string configFilePath = Path.Combine(storagePath, "Config.dat");
                    if (File.Exists(configFilePath))
                    {
                        using (FileStream fs = File.OpenRead(configFilePath))
                        {
                            configurationManager.SetConfiguration(new GalnoRas.Search.Scaling.Configuring.Configuration(fs));
                        }
                    }
                }
                catch (Exception e)
                {
                    // A read or parse failure is logged rather than thrown. SetConfiguration is
                    // never reached, so the node starts unconfigured.
                    errorLogger.LogException("Configuration loading error: ", e);
                }
                if (configurationManager.GetConfiguration() != null)
                {
                    OnConfigComplete();
                }
            }
        }

        /// <summary>
        /// Starts the node.
        /// </summary>
        public void Start()
        {
            // Start does not need a configuration. Without one it only publishes the Ready status.
            if (configurationManager.GetConfiguration() != null)
            {
                List<int> nodeIndices = new List<int>(configurationManager.GetConfiguration().GetNodes().Count);
                foreach (ServiceNodeConfig node in configurationManager.GetConfiguration().GetNodes())
                {
                    nodeIndices.Add(node.NodeIndex());
                }
                // Hands every configured node index, this node's own included, to the flusher for
                // requeueing.
                pendingRequestFlusher.Requeue(nodeIndices);
            }
            statusPublisher.SetStatus(SearchNetworkStatus.Ready);
        }

        internal void LoadLicenseFile(string path)
        {
            // Opens the file and then blocks inside ApplyLicenseStream until the wait there is
            // released.
            using (FileStream fs = File.OpenRead(path))
            {
                ApplyLicenseStream(fs);
            }
        }

        internal void ApplyLicenseStream(Stream stream)
        {
            // The input is buffered once so it can be rewound for each remote node. A second copy
            // is applied to this node's own License.
            MemoryStream sourceLicenseStream = new MemoryStream();
            StreamHelper3.CopyStream(stream, sourceLicenseStream);
            sourceLicenseStream.Position = 0;
            MemoryStream licenseStream = new MemoryStream();
            StreamHelper3.CopyStream(sourceLicenseStream, licenseStream);
            licenseStream.Position = 0;
            License license = new License();
            license.SetLicense(licenseStream);
            // A fresh registry is made on each call. HandleLicenseAcknowledgement unregisters each
            // node when its PdfSaver reply arrives.
            licenseTracker = new NodeRegistry(eventHub);
            licenseWaiter = new AutoResetEvent(false);
            // Needs a configuration. Every node except this one gets its own copy of the license
            // bytes, wrapped in a StreamDocument2.
            foreach (ServiceNodeConfig node in configurationManager.GetConfiguration().GetNodes())
            {
                if (node.NodeIndex() != NodeIndex)
                {
                    licenseTracker.RegisterNode(node.NodeIndex());
                    // Rewinds the shared buffer so that each node's copy starts at the first byte.
                    sourceLicenseStream.Position = 0;
                    MemoryStream ms = new MemoryStream();
                    StreamHelper3.CopyStream(sourceLicenseStream, ms);
                    ms.Position = 0;
                    StreamDocument2 message = new StreamDocument2(NodeIndex, 0, node.NodeIndex(), 0, ms);
                    messageSender.Send(message);
                }
            }
            // Blocks the calling thread until OnLicenseConfirmed sets the event.
            licenseWaiter.WaitOne();
            licenseWaiter.Dispose();
            // With the field nulled, a late OnLicenseConfirmed skips the event instead of touching
            // the disposed one.
            licenseWaiter = null;
        }

        /// <summary>
        /// Configures all nodes from the Master node.
        /// </summary>
        /// <remarks><para>Call this method after creating all search network services.</para>
        /// <para>Make sure that all remote nodes are up and running and listening to connection requests.</para>
        /// <para>To check if a node is configured please use the <see cref="Events.NodeEventHub.ConfigurationCompleted"/> event.</para>
        /// <para>To configure only some of the nodes, please use the <see cref="ConfigureNode"/> method.</para></remarks>
        public void ConfigureAllNodes()
        {
            // Throws unless a configuration is held.
            AssertMasterNode();
            // The tracker and waiter are recreated on each call. HandleStatusMessage removes each
            // node from the tracker when its TimestampedEntry reply arrives.
            nodeOperationTracker = new NodeTracker(eventHub);
            nodeOperationWaiter = new AutoResetEvent(false);
            foreach (ServiceNodeConfig node in configurationManager.GetConfiguration().GetNodes())
            {
                if (node.NodeIndex() != NodeIndex)
                {
                    nodeOperationTracker.AddNode(node.NodeIndex());
                    // The whole configuration goes to every other node. Each node answers through
                    // HandleConfigurationMessage.
                    ConfiguredIndex message = new ConfiguredIndex(NodeIndex, 0, node.NodeIndex(), 0, configurationManager.GetConfiguration());
                    messageSender.Send(message);
                }
            }
            // Blocks the calling thread until OnConfigurationCompleted sets the event.
            nodeOperationWaiter.WaitOne();
            nodeOperationWaiter.Dispose();
            nodeOperationWaiter = null;
        }

        /// <summary>
        /// Configures the node that has this node index from the Master node.
        /// </summary>
        /// <param name="nodeIndex">Index of the node to configure.</param>
        /// <remarks><para>Call this method after creating all search network services.</para>
        /// <para>Make sure that the specified remote node is up and running and listening to connection requests.</para>
        /// <para>To check if a node is configured please use the <see cref="Events.NodeEventHub.ConfigurationCompleted"/> event.</para></remarks>
        public void ConfigureNode(int nodeIndex)
        {
            AssertMasterNode();
            // Rejects this node's own index, and any index not in the configuration, before any
            // tracker state changes.
            AssertNodeIndexExists(nodeIndex);
            nodeOperationTracker = new NodeTracker(eventHub);
            nodeOperationWaiter = new AutoResetEvent(false);
            nodeOperationTracker.AddNode(nodeIndex);
            ConfiguredIndex message = new ConfiguredIndex(NodeIndex, 0, nodeIndex, 0, configurationManager.GetConfiguration());
            messageSender.Send(message);
            nodeOperationWaiter.WaitOne();
            nodeOperationWaiter.Dispose();
            nodeOperationWaiter = null;
        }
        /// <summary>
        /// Throws for this node's own index, or when a linear scan of the configured nodes finds no
        /// match.
        /// </summary>
        void AssertNodeIndexExists(int nodeIndex)
        {
            if (nodeIndex == NodeIndex)
                throw new InvalidOperationException("The master node can only configure other nodes.");
            bool nodeIndexFound = false;
            foreach (ServiceNodeConfig node in configurationManager.GetConfiguration().GetNodes())
            {
                if (node.NodeIndex() == nodeIndex)
                {
                    nodeIndexFound = true;
                }
            }
            if (!nodeIndexFound)
                throw new InvalidOperationException("The specified node was not found.");
        }
        void AssertMasterNode()
        {
            // Holding a configuration is the only condition tested here.
            if (configurationManager.GetConfiguration() == null)
                throw new InvalidOperationException("Only the master node can configure other nodes on the search network.");
        }

        /// <summary>
        /// Defines the collection of custom extractors.
        /// </summary>
        public GalnoRas.Search.Common.CustomExtractorCollection CustomExtractors
        {
            get { return customExtractors; }
        }

        /// <summary>
        /// Sets the OCR connector that converts image to text.
        /// Use the <see cref="GalnoRas.Search.Options.IndexingOptions.OcrMode"/> property to choose what content optical character recognition will use.
        /// </summary>
        /// <param name="ocrConnector">OCR connector implementation or null to disable optical character recognition.</param>
        /// <remarks>
        /// <para>Disabling optical character recognition may speed up indexing as it will not process images containing text.</para>
        /// </remarks>
        public void SetOcrConnector(GalnoRas.Search.Options.IOcrConnector ocrConnector)
        {
            // The connector, null included, is passed to the holder unchanged.
            ocrSettings.SetOcrConnector(ocrConnector);
        }

        /// <summary>
        /// Defines the word forms provider.
        /// </summary>
        /// <param name="wordFormsProvider">Word forms provider object.</param>
        public void SetWordFormsProvider(GalnoRas.Search.Dictionaries.IWordFormsProvider wordFormsProvider)
        {
            wordFormsHolder.SetProvider(wordFormsProvider);
        }

        internal OcrConnectorHolder GetOcrSettings()
        {
            return ocrSettings;
        }

        internal WordFormsHolder GetWordFormsHolder()
        {
            return wordFormsHolder;
        }

        /// <summary>
        /// Receiving side of ApplyLicenseStream. It applies the license bytes locally, then replies
        /// with a PdfSaver addressed to the sender, which the sender handles in
        /// HandleLicenseAcknowledgement.
        /// </summary>
        internal void ApplyLicenseMessage(StreamDocument2 message)
        {
            Stream stream = message.GetStream();
            // Rewinds the message stream so the license is read from its start.
            stream.Position = 0;
            License license = new License();
            license.SetLicense(stream);
            PdfSaver reply = new PdfSaver(NodeIndex, 0, message.GetSender().GetNodeIndex(), 0);
            messageSender.Send(reply);
        }

        internal void HandleConfigurationMessage(ConfiguredIndex message)
        {
            // Only the first configuration is saved and applied. A repeat is logged and otherwise
            // ignored.
            if (configurationManager.GetConfiguration() == null)
            {
                SaveConfiguration(message.GetConfiguration());
                OnConfigComplete();
            }
            else
            {
                errorLogger.LogMessage("The search network node is already configured: " + nodeIndex.ToString());
            }
            // The reply is sent in both branches and carries this node's start time. On the
            // master, HandleStatusMessage uses it to clear this node from the tracker.
            TimestampedEntry reply = new TimestampedEntry(NodeIndex, 0, message.GetSender().GetNodeIndex(), 0, startTime);
            messageSender.Send(reply);
        }

        /// <summary>
        /// The configuration is set in memory before Config.dat is written. If the write fails, the
        /// error is logged and the node stays configured for this run, but the constructor will
        /// find no file on a later start.
        /// </summary>
        void SaveConfiguration(GalnoRas.Search.Scaling.Configuring.Configuration configuration)
        {
            try
            {
                configurationManager.SetConfiguration(configuration);
                using (FileStream fs = File.Create(Path.Combine(storagePath, "Config.dat")))
                {
                    configurationManager.GetConfiguration().Write(fs);
                }
            }
            catch (Exception e)
            {
                errorLogger.LogException("Configuration saving error: ", e);
            }
        }

        internal void HandleLicenseAcknowledgement(PdfSaver message)
        {
            // Clears the replying node from the license registry.
            licenseTracker.UnregisterNode(message.GetSender().GetNodeIndex());
        }

        internal void HandleStatusMessage(TimestampedEntry message)
        {
            // Records the sender's start time in the routing table, then removes the sender from
            // the tracker of the current configure operation.
            routingTable.Register(message.GetSender().GetNodeIndex(), message.GetTimestamp());
            nodeOperationTracker.RemoveNode(message.GetSender().GetNodeIndex());
        }

        void OnConfigComplete()
        {
            // Looks up this node's own entry. Example: with the log sink on node 0, node 0 created
            // as master passes, node 2 created as slave passes, and node 0 created as slave
            // throws.
            ServiceNodeConfig node = configurationManager.GetConfiguration().GetNodeByIndex(nodeIndex);
            bool isMasterNodeActual = (node.NodeIndexWithLogSink() == NodeIndex);
            if (isMasterNodeActual != isMasterNode)
                throw new InvalidOperationException("Only the master node can have the log sink.");
            // Each service entry creates its NodeContext with this node as owner. Two services
            // reporting the same index make Dictionary.Add throw.
            foreach (SearchService serviceInfo in node.Services())
            {
                NodeContext service = serviceInfo.CreateNode(this);
                services.Add(service.GetNodeIndex(), service);
            }
            List<IndexItem> shardServices = configurationManager.GetConfiguration().GetShardServices();
            shardList.SetContent(new ServiceList2(shardServices));
            List<ServiceFactory> extractorServices = configurationManager.GetConfiguration().GetExtractorServices();
            extractorList.SetTarget(new ServiceList(extractorServices));
            // Registers the job queue with the handler registry under the log-sink node's index.
            handlerRegistry.Register(node.NodeIndexWithLogSink(), messageSender);
            if (isMasterNodeActual)
            {
                // Only the log-sink node gets a MessageLogger, which writes through the logger
                // passed at creation.
                messageLogger = new MessageLogger(logRedirector);
                handlerRegistry.Register(messageLogger);
            }
            // Builds the maps for every configured node. Example: node 1 with Extractor 3, Shard 4
            // and Shard 5 gives extractorIndexMap[1] = {3} and shardIndexMap[1] = {4, 5}, and maps
            // 3, 4 and 5 to node 1.
            foreach (ServiceNodeConfig serviceNode in configurationManager.GetConfiguration().GetNodes())
            {
                List<int> extractorIndexes = new List<int>();
                List<int> shardIndexes = new List<int>();
                for (int i = 0; i < serviceNode.Services().Count; i++)
                {
                    SearchService serviceInfo = serviceNode.Services()[i];
                    // A service of any other type goes into neither list.
                    if (serviceInfo.GetServiceType() == GalnoRas.Search.Scaling.Configuring.ServiceType.Extractor)
                        extractorIndexes.Add(serviceInfo.GetServiceIndex());
                    if (serviceInfo.GetServiceType() == GalnoRas.Search.Scaling.Configuring.ServiceType.Shard)
                        shardIndexes.Add(serviceInfo.GetServiceIndex());
                }
                // A second call throws here, so this method must run once per instance. The
                // constructor calls it only when configured, and HandleConfigurationMessage calls
                // it only when no configuration was held.
                extractorIndexMap.Add(serviceNode.NodeIndex(), extractorIndexes.ToArray());
                shardIndexMap.Add(serviceNode.NodeIndex(), shardIndexes.ToArray());
                foreach (SearchService serviceInfo in serviceNode.Services())
                {
                    // A service index listed under two nodes throws on Add.
                    serviceNodeIndexMap.Add(serviceInfo.GetServiceIndex(), serviceNode.NodeIndex());
                }
            }
            // Calls Shutdown on each service created above, before the routers receive their maps.
            foreach (KeyValuePair<int, NodeContext> kv in services)
            {
                kv.Value.Shutdown();
            }
            extractorRouter.SetChildrenMap(extractorIndexMap);
            shardRouter.SetShardMap(shardIndexMap);
        }

        /// <summary>
        /// Disposes the node.
        /// </summary>
        public void Dispose()
        {
            ReleaseResources();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the index of this node.
        /// </summary>
        public int NodeIndex
        {
            get
            {
                return nodeIndex;
            }
        }

        /// <summary>
        /// Gets the event hub.
        /// </summary>
        public GalnoRas.Search.Scaling.Events.NodeEventHub Events
        {
            get
            {
                return eventHub;
            }
        }

        /// <summary>
        /// Gets indexer service of this node.
        /// </summary>
        public Indexer Indexer
        {
            // Returns the indexer of the first IndexingNode found. If several exist, dictionary
            // enumeration order decides which one.
            get
            {
                foreach (NodeContext service in services.Values)
                {
                    if (service is IndexingNode)
                    {
                        return ((IndexingNode)service).GetIndexer();
                    }
                }
                throw new InvalidOperationException("There is no indexer service defined on this node.");
            }
        }

        /// <summary>
        /// Gets searcher service of this node.
        /// </summary>
        public Searcher Searcher
        {
            get
            {
                // Returns the searcher of the first NetworkSearchService found, or throws if there
                // is none.
                foreach (NodeContext service in services.Values)
                {
                    if (service is NetworkSearchService)
                    {
                        return ((NetworkSearchService)service).GetSearcher();
                    }
                }
                throw new InvalidOperationException("There is no searcher service defined on this node.");
            }
        }

        /// <summary>
        /// Returns shard indices on this Node
        /// </summary>
        public int[] GetShardIndices()
        {
            // Lists the shard services that came from the configuration's GetShardServices, in
            // that order.
            ServiceList2 shards = shardList.GetContent();
            int[] indices = new int[shards.CountServices()];
            for (int i = 0; i < shards.CountServices(); i++)
            {
                indices[i] = shards.GetServiceAt(i).GetServiceIndex();
            }
            return indices;
        }

        /// <summary>
        /// Returns index of node by index of service
        /// </summary>
        public int GetNodeIndex(int serviceIndex)
        {
            // Returns -1 for an unknown service index, which includes every call made before
            // configuration.
            if (serviceNodeIndexMap.ContainsKey(serviceIndex))
            {
                return serviceNodeIndexMap[serviceIndex];
            }
            else
            {
                return -1;
            }
        }

        internal void HandleServiceStatusUpdate(ProtectedStreamEntry message)
        {
            // Encrypted entries go to LogError and all others to LogTrace. The messageLogger is
            // created only on the log-sink node.
            if (message.IsEncrypted())
            {
                messageLogger.LogError(message);
                return;
            }
            messageLogger.LogTrace(message);
        }

        internal void HandleServiceRegistration(ContentStreamWriter2 message)
        {
            // Answers a registration with this node's in-flight state: the keys cached by each
            // ScalingSearchNode, plus each SearchIndexer2's pending document keys and pending
            // operation keys.
            List<ScalingSearchNode> scalingNodes = GetScalingNodes();
            List<string> cachedItems = new List<string>();
            for (int i = 0; i < scalingNodes.Count; i++)
            {
                List<string> keys = scalingNodes[i].GetCache().GetKeys();
                cachedItems.AddRange(keys);
            }
            List<SearchIndexer2> indexers = GetIndexers();
            List<string> pendingDocuments = new List<string>();
            List<string> pendingOperations = new List<string>();
            List<int> operationServiceIndices = new List<int>();
            for (int i = 0; i < indexers.Count; i++)
            {
                SearchIndexer2 indexer = indexers[i];
                int serviceIndex = indexer.GetNodeIndex();
                pendingDocuments.AddRange(indexer.GetPendingDocuments().GetKeys());
                List<string> operations = indexer.GetPendingOperations().GetKeys();
                // pendingOperations and operationServiceIndices stay parallel by position.
                // Example: indexer 7 with operations a and b adds {a, b} and {7, 7}.
                for (int j = 0; j < operations.Count; j++)
                {
                    pendingOperations.Add(operations[j]);
                    operationServiceIndices.Add(serviceIndex);
                }
            }
            // Includes startTime, which the receiver passes to Touch on its routing table.
            FileMetadataRecord reply = new FileMetadataRecord(nodeIndex, 0, message.GetSender().GetNodeIndex(), 0, startTime, cachedItems.ToArray(), pendingDocuments.ToArray(), pendingOperations.ToArray(), operationServiceIndices.ToArray());
            messageSender.Send(reply);
        }

        internal void HandleShardUpdate(FileMetadataRecord message)
        {
            // Passes the peer's in-flight lists to the local indexing service, if there is one,
            // then refreshes the sender's routing entry with its timestamp.
            IndexingNode indexingNode = GetIndexingNode();
            if (indexingNode != null)
            {
                indexingNode.ContinueAllOperations(message);
            }
            routingTable.Touch(message.GetSender().GetNodeIndex(), message.GetTimestamp());
        }

        internal GalnoRas.Search.Scaling.Configuring.Configuration GetConfiguration()
        {
            return configurationManager.GetConfiguration();
        }

        internal SelectionTracker GetExtractorRouter()
        {
            return extractorRouter;
        }

        internal IndexStorage GetShardRouter()
        {
            return shardRouter;
        }

        /// <summary>
        /// Returns the live dictionary itself, so callers see and can change this node's service
        /// table.
        /// </summary>
        internal Dictionary<int, NodeContext> GetServices()
        {
            return services;
        }

        internal StatusPublisher GetStatusPublisher()
        {
            return statusPublisher;
        }

        internal KeyedEventSource GetRoutingTable()
        {
            return routingTable;
        }

        internal JobQueue GetMessageSender()
        {
            return messageSender;
        }

        internal ContentHolder2 GetShardList()
        {
            return shardList;
        }

        internal TargetHolder2 GetExtractorList()
        {
            return extractorList;
        }

        internal HandlerRegistry GetHandlerRegistry()
        {
            return handlerRegistry;
        }

        /// <summary>
        /// Returns the live map filled by OnConfigComplete.
        /// </summary>
        internal Dictionary<int, int> GetServiceNodes()
        {
            return serviceNodeIndexMap;
        }

        internal TempFileAllocator GetServiceRegistry()
        {
            return tempFileAllocator;
        }

        internal bool IsConfigurationStored()
        {
            return configurationManager.HasConfiguration();
        }

        /// <summary>
        /// Sets the waiter only while ApplyLicenseStream is waiting on it.
        /// </summary>
        void OnLicenseConfirmed(object sender, EventArgs e)
        {
            if (licenseWaiter != null)
            {
                // Swallows the case where the waiter is disposed between the null check and Set.
                try
                {
                    bool b = licenseWaiter.Set();
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>
        /// Sets the waiter only while ConfigureAllNodes or ConfigureNode is waiting on it.
        /// </summary>
        void OnConfigurationCompleted(object sender, EventArgs e)
        {
            if (nodeOperationWaiter != null)
            {
                try
                {
                    bool b = nodeOperationWaiter.Set();
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        void OnEventError(Exception message)
        {
            errorLogger.LogException("Event handling error: ", message);
        }

        void OnNodeConnected(int index)
        {
            routingTable.Unpin(index);
        }

        void OnNodeDisconnected(int index)
        {
        }

        /// <summary>
        /// Returns the first IndexingNode, or null when there is none. HandleShardUpdate checks for
        /// that null.
        /// </summary>
        IndexingNode GetIndexingNode()
        {
            foreach (NodeContext service in services.Values)
            {
                if (service is IndexingNode)
                {
                    return (IndexingNode)service;
                }
            }
            return null;
        }

        /// <summary>
        /// Selects services by runtime type, keeping dictionary order.
        /// </summary>
        List<ScalingSearchNode> GetScalingNodes()
        {
            List<ScalingSearchNode> scalingNodes = new List<ScalingSearchNode>();
            foreach (NodeContext service in services.Values)
            {
                if (!(service is ScalingSearchNode)) continue;
                scalingNodes.Add((ScalingSearchNode)service);
            }
            return scalingNodes;
        }

        List<SearchIndexer2> GetIndexers()
        {
            List<SearchIndexer2> indexers = new List<SearchIndexer2>();
            foreach (NodeContext service in services.Values)
            {
                if (!(service is SearchIndexer2)) continue;
                indexers.Add((SearchIndexer2)service);
            }
            return indexers;
        }

        /// <summary>
        /// Disposes the page list and the connector, removes the three handlers the constructor
        /// added to the event hub, then calls Initialize on every service.
        /// </summary>
        void ReleaseResources()
        {
            pageItemList.Dispose();
            nodeConfigurator.OnComplete(OnNodeConnected);
            nodeConfigurator.OnCancel(OnNodeDisconnected);
            nodeConfigurator.Dispose();
            eventHub.RemoveStartupHandler(OnLicenseConfirmed);
            eventHub.ConfigurationCompleted -= OnConfigurationCompleted;
            eventHub.RemoveFailureHandler(OnEventError);
            foreach (NodeContext service in services.Values)
            {
                service.Initialize();
            }
        }
    }
}
