/*
 * Declares itself an extractor service and builds its search node from the base class's service
 * index and storage path together with the given network node.
 */
using GalnoRas.Search.Scaling;
using GalnoRas.Search.Scaling.Configuring;

internal sealed class ServiceFactory : SearchService
{
    public override ServiceType GetServiceType()
    {
        return ServiceType.Extractor;
    }

    public override NodeContext CreateNode(SearchNetworkNode node)
    {
        int serviceIndex = GetServiceIndex();
        string storagePath = GetStoragePath();
        return new ScalingSearchNode(serviceIndex, storagePath, node);
    }
}
