/*
 * Reports itself as the searcher service and creates each network node as a NetworkSearchService
 * bound to this service's index, its storage path and the given network node.
 */
using GalnoRas.Search.Scaling;

/// <summary>
/// Searcher service
/// </summary>
internal sealed class NodeSearcher : SearchService
{
    #region Instance Properties

    /// <summary>
    /// Gets searcher service type
    /// </summary>
    public override GalnoRas.Search.Scaling.Configuring.ServiceType ServiceType { get { return GalnoRas.Search.Scaling.Configuring.ServiceType.Searcher; } }

    #endregion

    #region Instance Methods

    public override NodeContext CreateNode(SearchNetworkNode searchNetworkNode)
    {
        var nodeId = GetServiceIndex();
        var storagePath = GetStoragePath();
        return new NetworkSearchService(nodeId, storagePath, searchNetworkNode);
    }

    #endregion
}
