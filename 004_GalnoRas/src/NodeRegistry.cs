/*
 * Tracks registered node ids under a lock and raises the hub's startup event whenever an
 * unregistration leaves the registry empty.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Search.Scaling.Events;

sealed class NodeRegistry
{

    private readonly GalnoRas.Search.Scaling.Events.NodeEventHub eventHub;


    private readonly Dictionary<int, bool> nodes = new Dictionary<int, bool>();


    private readonly object syncRoot = new object();

    public NodeRegistry(GalnoRas.Search.Scaling.Events.NodeEventHub hub)
    {
        eventHub = hub;
    }

    public void RegisterNode(int nodeId)
    {
        // Dictionary.Add throws ArgumentException if the id is already registered.
        lock (syncRoot) nodes.Add(nodeId, false);
    }

    public void UnregisterNode(int nodeId)
    {
        lock (syncRoot)
        {
            // Removing an unknown id does nothing, yet the empty check still runs. The event is
            // raised while the lock is held.
            nodes.Remove(nodeId);
            if (nodes.Count <= 0)
            {
                eventHub.RaiseStartup();
            }
        }
    }
}
