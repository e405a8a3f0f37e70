/*
 * Abstract per-node context holding its index, data directory and parent SearchNetworkNode, with
 * subclasses supplying Initialize and Shutdown. Most getters forward to the parent's shared
 * services, sometimes under different names; for example, GetQueue returns GetServiceRegistry().
 * The constructor builds the logger, then prepares the data directory.
 */
using System.Collections.Generic;
using System.IO;
using GalnoRas.Search.Common;
using GalnoRas.Search.Scaling;
using GalnoRas.Search.Scaling.Configuring;

internal abstract class NodeContext
{
    internal abstract void Initialize();

    internal abstract void Shutdown();

    internal NodeContext(int nodeIndex, string nodeDataPath, SearchNetworkNode parentNode)
    {
        this.nodeIndex = nodeIndex;
        this.nodeDataPath = nodeDataPath;
        this.parentNode = parentNode;
        // The logger is created before the directory work so the catch below can use it; it gets
        // the parent's handler registry, the parent's node index and this context's index.
        this.logger = new ErrorLogger(parentNode.GetHandlerRegistry(), parentNode.NodeIndex, nodeIndex);
        try
        {
            // A null path skips directory setup entirely, and GetDirectory then returns null.
            if (this.nodeDataPath != null)
            {
                Directory.CreateDirectory(this.nodeDataPath);
                // Cleanup runs after creation so the directory is known to exist when it is
                // scanned.
                FileCleanup.DeleteTempFiles(this.nodeDataPath);
            }
        }
        catch (IOException ex)
        {
            // Only an IOException is logged and swallowed, so construction still completes;
            // others, such as UnauthorizedAccessException, propagate.
            this.logger.LogError(ex.Message);
        }
    }

    internal int GetNodeIndex()
    {
        return this.nodeIndex;
    }

    internal string GetDirectory()
    {
        return this.nodeDataPath;
    }

    internal SearchNetworkNode GetNode()
    {
        return this.parentNode;
    }

    internal Configuration GetConfiguration()
    {
        return this.parentNode.GetConfiguration();
    }

    internal CustomExtractorCollection GetCustomExtractors()
    {
        return this.parentNode.CustomExtractors;
    }

    internal OcrConnectorHolder GetSettingsStore()
    {
        return this.parentNode.GetOcrSettings();
    }

    internal WordFormsHolder GetIndexState()
    {
        return this.parentNode.GetWordFormsHolder();
    }

    internal TempFileAllocator GetQueue()
    {
        return this.parentNode.GetServiceRegistry();
    }

    internal SelectionTracker GetWorkers()
    {
        return this.parentNode.GetExtractorRouter();
    }

    internal IndexStorage GetSession()
    {
        return this.parentNode.GetShardRouter();
    }

    internal StatusPublisher GetEvents()
    {
        return this.parentNode.GetStatusPublisher();
    }

    internal JobQueue GetDiagnostics()
    {
        return this.parentNode.GetMessageSender();
    }

    internal HandlerRegistry GetTransport()
    {
        return this.parentNode.GetHandlerRegistry();
    }

    internal ContentHolder2 GetRouter()
    {
        return this.parentNode.GetShardList();
    }

    internal TargetHolder2 GetHealth()
    {
        return this.parentNode.GetExtractorList();
    }

    internal ErrorLogger GetLogger()
    {
        return this.logger;
    }

    internal Dictionary<int, int> GetIdMap()
    {
        return this.parentNode.GetServiceNodes();
    }

    private readonly int nodeIndex;

    private readonly string nodeDataPath;

    private readonly SearchNetworkNode parentNode;

    private readonly ErrorLogger logger;
}
