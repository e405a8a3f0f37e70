/*
 * A value type that pairs a service scope with a cache key built from a service type and an int
 * key. The public constructor derives the scope from a ServiceLifetime.
 */
using System;
using System.Diagnostics;

internal struct ServiceLifetimeDescriptor
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ServiceScope scope;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CacheKey2 serviceRef;

    /// <summary>
    /// Chaining to this() zeroes both fields before the setters run.
    /// </summary>
    internal ServiceLifetimeDescriptor(ServiceScope scope, CacheKey2 serviceRef) : this()
    {
        SetScope(scope);
        SetServiceRef(serviceRef);
    }

    public ServiceLifetimeDescriptor(ServiceLifetime lifetime, Type serviceType, int key) : this()
    {
        // Singleton maps to Root, Scoped to Scope, Transient to Dispose, and any other value to
        // None.
        switch (lifetime)
        {
            case ServiceLifetime.Singleton:
                SetScope(ServiceScope.Root);
                break;
            case ServiceLifetime.Scoped:
                SetScope(ServiceScope.Scope);
                break;
            case ServiceLifetime.Transient:
                SetScope(ServiceScope.Dispose);
                break;
            default:
                SetScope(ServiceScope.None);
                break;
        }

        SetServiceRef(new CacheKey2(serviceType, key));
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ServiceLifetimeDescriptor defaultValue = new ServiceLifetimeDescriptor(ServiceScope.None, CacheKey2.CreateEmpty());

    /// <summary>
    /// Because this is a struct, the result is a copy, so setters called on it leave the shared
    /// default unchanged.
    /// </summary>
    public static ServiceLifetimeDescriptor GetDefault()
    {
        return defaultValue;
    }

    public readonly ServiceScope GetScope()
    {
        return scope;
    }

    public void SetScope(ServiceScope value)
    {
        scope = value;
    }

    public readonly CacheKey2 GetServiceRef()
    {
        return serviceRef;
    }

    public void SetServiceRef(CacheKey2 value)
    {
        serviceRef = value;
    }
}
