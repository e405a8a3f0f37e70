using System;
using System.Collections.Generic;

internal sealed class ServiceList2
{
    private readonly List<IndexItem> services;

    public ServiceList2(List<IndexItem> services)
    {
        this.services = services;
    }

    /// <summary>
    /// Total count of services.
    /// </summary>
    public int CountServices()
    {
        return this.services.Count;
    }

    /// <summary>
    /// Returns the service with the given index.
    /// </summary>
    /// <param name="searchedIndex">index of the service.</param>
    public IndexItem FindServiceByIndex(int searchedIndex)
    {
        foreach (IndexItem service in this.services)
        {
            if (service.GetIndex() != searchedIndex)
            {
                continue;
            }

            return service;
        }

        throw new InvalidOperationException($"There is no service with index {searchedIndex} in the collection.");
    }

    public IndexItem GetServiceAt(int pageIndex)
    {
        return this.services[pageIndex];
    }
}
