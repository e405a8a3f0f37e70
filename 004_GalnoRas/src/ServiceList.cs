/*
 * Wraps the caller's list of service factories, sharing it rather than copying it. Services can be
 * looked up by position or by the id that cbqc() reports.
 */
using System;
using System.Collections.Generic;

internal sealed class ServiceList
{
    private readonly List<ServiceFactory> services;

    public ServiceList(List<ServiceFactory> services)
    {
        this.services = services;
    }

    public int Count() => this.services.Count;

    public ServiceFactory FindById(int id)
    {
        {
            foreach (ServiceFactory service in this.services)
            {
                // The first match wins, and when nothing matches the method throws instead of
                // returning null.
                if (service.cbqc() == id)
                    return service;
            }
            throw new InvalidOperationException("There is no service with index " + id.ToString() + " in the collection.");
        }
    }

    public ServiceFactory GetAt(int index)
    {
        return this.services[index];
    }

}
