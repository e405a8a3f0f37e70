/*
 * Resolves a service from a component and returns an IServiceProvider for a given service.
 */
using System;
using System.ComponentModel;

internal interface IServiceLocator<T0>
{
    T0 Resolve(IComponent component);

    IServiceProvider GetServiceProvider(T0 service);
}
