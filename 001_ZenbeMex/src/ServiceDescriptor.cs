/*
 * Pairs a LifetimeKind with a ScopeKey built from a type and an integer key, translating a
 * ServiceLifetime when built from one. GetEmpty returns a shared value holding LifetimeKind.None
 * and the default ScopeKey.
 */
using System.Diagnostics;


internal struct ServiceDescriptor
{
    internal ServiceDescriptor(LifetimeKind lifetime, ScopeKey descriptor)
    {
        SetLifetime(lifetime);
        SetDescriptor(descriptor);
    }

    public ServiceDescriptor(ServiceLifetime lifetime, System.Type type, int key)
    {
        // Singleton maps to Root, Scoped to Scope and Transient to Dispose; any other value,
        // including an undefined cast, becomes None.
        switch (lifetime)
        {
            case ServiceLifetime.Singleton:
                SetLifetime(LifetimeKind.Root);
                break;
            case ServiceLifetime.Scoped:
                SetLifetime(LifetimeKind.Scope);
                break;
            case ServiceLifetime.Transient:
                SetLifetime(LifetimeKind.Dispose);
                break;
            default:
                SetLifetime(LifetimeKind.None);
                break;
        }

        SetDescriptor(new ScopeKey(type, key));
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ServiceDescriptor empty = new ServiceDescriptor(LifetimeKind.None, ScopeKey.GetDefault());

    /// <summary>
    /// A struct is returned by value, so changing the result never alters the stored empty value.
    /// </summary>
    public static ServiceDescriptor GetEmpty()
    {
        return ServiceDescriptor.empty;
    }

    public readonly LifetimeKind GetLifetime()
    {
        return lifetime;
    }

    public void SetLifetime(LifetimeKind value)
    {
        lifetime = value;
    }

    public readonly ScopeKey GetDescriptor()
    {
        return descriptor;
    }

    public void SetDescriptor(ScopeKey value)
    {
        descriptor = value;
    }

    /// <summary>
    /// DebuggerBrowsable Never hides these fields from debugger windows.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LifetimeKind lifetime;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ScopeKey descriptor;
}
