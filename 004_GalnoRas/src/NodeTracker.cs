/*
 * Keeps a lock-guarded set of node indexes and raises the hub's configuration-completed event
 * whenever a removal leaves the set empty. Each index can be added only once.
 */
using System.Collections.Generic;
using GalnoRas.Search.Scaling.Events;

internal sealed class NodeTracker
{
    private readonly NodeEventHub eventHub;
    private readonly Dictionary<int, bool> nodes = new Dictionary<int, bool>();
    private readonly object syncRoot = new object();

    public NodeTracker(NodeEventHub eventHub)
    {
        this.eventHub = eventHub;
    }

    public void AddNode(int nodeIndex)
    {
        lock (syncRoot)
        {
            // Adding an index that is already present throws, because Dictionary.Add rejects
            // duplicate keys.
            nodes.Add(nodeIndex, false);
        }
    }

    public void RemoveNode(int nodeIndex)
    {
        lock (syncRoot)
        {
            nodes.Remove(nodeIndex);
            // The event fires after every removal that leaves zero nodes, even one for an absent
            // index. It is raised while the lock is still held.
            if (nodes.Count <= 0)
            {
                eventHub.RaiseConfigurationCompleted();
            }
        }
    }
}
