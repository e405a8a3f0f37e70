using System;

/// <summary>
/// Generic type helpers.
/// </summary>
internal static class TypeInstanceCache
{
    private static readonly LockedDictionary<Type, object> defaultValues = new LockedDictionary<Type, object>();

    /// <summary>
    /// Returns the default value of the specific type.
    /// </summary>
    /// <typeparam name="T">The type of the default.</typeparam>
    /// <returns>Returns the default value of the specific type.</returns>
    public static T CreateDefault<T>()
    {
        return default(T);
    }

    /// <summary>
    /// Returns the default value of the specific type.
    /// </summary>
    /// <param name="type">The type of the default.</param>
    /// <returns>Returns the default value of the specific type.</returns>
    public static object GetCachedDefault(Type type)
    {
        object value;
        if (defaultValues.TryGetValue(type, out value))
        {
            return value;
        }

        value = CreateDefaultValue(type);
        defaultValues.TryAdd(type, value);
        return value;
    }

    /// <summary>
    /// Determines whether the object equals the default value of the specified type.
    /// </summary>
    /// <param name="thisObject">The this object.</param>
    /// <param name="type">The type.</param>
    /// <returns>A <see cref="bool"/> whether the object is the default value of the type.</returns>
    public static bool IsDefaultValue(object thisObject, Type type)
    {
        return object.Equals(thisObject, GetCachedDefault(type));
    }

    /// <summary>
    /// Determines whether the type implements the specified interface.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="interfaceType">The interface type.</param>
    /// <returns>Determines whether the specified interface is implemented.</returns>
    public static bool ImplementsInterface(Type type, Type interfaceType)
    {
        Type[] interfaces = type.GetInterfaces();
        foreach (Type candidate in interfaces)
        {
            if (candidate == interfaceType)
            {
                return true;
            }
        }
        return false;
    }

    private static object CreateDefaultValue(Type type)
    {
        if (type.IsValueType)
        {
            var result = Activator.CreateInstance(type);
            return result;
        }

        return null;
    }
}
