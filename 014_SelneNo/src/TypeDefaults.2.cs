using System;
using System.Collections.Generic;

/// <summary>
/// Helper class
/// </summary>
internal static class TypeDefaults
{
    private static readonly ThreadSafeDictionary2<System.Type, object> cache = new ThreadSafeDictionary2<System.Type, object>();
    /// <summary>
    /// Same as default(T) in constant context
    /// </summary>
    public static T DefaultOf<T>()
    {
        return default(T);
    }

    /// <summary>
    /// Creates the default instance.
    /// </summary>
    /// <param name="type">The type.</param>
    public static object DefaultOf(Type type)
    {
        object result;
        // A type computed by two threads at once may be created twice; TryAdd keeps whichever
        // lands first, and both results are equal defaults.
        if (cache.TryGetValue(type, out result))
        {
            return result;
        }
        else
        {
            result = CreateDefault(type);
            cache.TryAdd(type, result);
            return result;
        }
    }

    /// <summary>
    /// Checks if the value equals to default value
    /// </summary>
    /// <param name="value"></param>
    /// <param name="type"></param>
    public static bool IsDefaultValue(object value, Type type)
    {
        // Uses Object.Equals, so boxed value types compare by value and a null value matches any
        // reference type.
        return Object.Equals(value, DefaultOf(type));
    }

    /// <summary>
    /// Checks if type implements another type
    /// </summary>
    /// <param name="type"></param>
    /// <param name="interfaceType"></param>
    public static bool ImplementsInterface(Type type, Type interfaceType)
    {
        // Only interfaces are checked: passing a base class as interfaceType always returns false,
        // and type itself is never matched.
        foreach (var intf in type.GetInterfaces())
        {
            if (intf == interfaceType)
            {
                return true;
            }
        }

        return false;
    }

    private static object CreateDefault(Type type)
    {
        // Value types get a boxed zeroed instance; reference types and interfaces get null.
        if (type.IsValueType)
            return Activator.CreateInstance(type);
        return null;
    }
}
