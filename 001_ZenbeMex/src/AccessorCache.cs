/*
 * Holds a lock-protected, process-wide dictionary from Type to Accessor. SwapCache() returns the
 * current dictionary and installs an empty one, and passing that object back to SwapCache(object)
 * restores it, so a pair of calls brackets a period that uses a fresh cache.
 */
using System;
using System.Collections.Generic;

internal static class AccessorCache
{
    internal static object SwapCache()
    {
        lock (SyncRoot)
        {
            Dictionary<Type, Accessor> value = cache;
            cache = new Dictionary<Type, Accessor>();
            return value;
        }
    }

    internal static void SwapCache(object state)
    {
        lock (SyncRoot)
        {
            cache = (Dictionary<Type, Accessor>)state;
        }
    }

    private static Dictionary<Type, Accessor> cache = new Dictionary<Type, Accessor>();
    private static readonly object SyncRoot = new Object();

    /// <summary>
    /// Chooses how a type is accessed. A direct accessor is used when AccessorRules allows it, and
    /// a reflective one when dynamic code is unsupported. Otherwise a generated mapper is used, and
    /// if its type initializer fails the reflective accessor is used instead.
    /// </summary>
    private static Accessor CreateAccessor(System.Type type)
    {
        if (AccessorRules.CanAccessDirectly(type))
        {
            return new DirectAccessor(type);
        }
        if (!RuntimeFeatures.IsDynamicCodeSupported())
        {
            return new ReflectiveAccessor(type);
        }
        try
        {
            return ReflectionMapperBase.Create(type);
        }
        catch (TypeInitializationException)
        {
            return new ReflectiveAccessor(type);
        }
    }
}
