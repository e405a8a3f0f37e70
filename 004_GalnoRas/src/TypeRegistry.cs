/*
 * Exposes the type collection of a merge context for registering, removing, clearing, counting and
 * enumerating types. Each call goes straight to context.GetTypes(), so the registry keeps no state
 * of its own, and changes are visible to anything else that reads the context.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class TypeRegistry : IEnumerable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly MergeContext2 context;

    internal TypeRegistry(MergeContext2 context)
    {
        this.context = context;
    }

    public void Register(Type type)
    {
        context.GetTypes().Add(type);
    }

    public void Unregister(Type type)
    {
        context.GetTypes().Remove(type);
    }

    public void Clear()
    {
        context.GetTypes().Clear();
    }

    public IEnumerator GetEnumerator()
    {
        return context.GetTypes().GetEnumerator();
    }

    public int Count()
    {
        return context.GetTypes().GetCount();
    }
}
