using System;
using System.Collections.Generic;

/// <summary>
/// Cache of per-type helpers.
/// </summary>
internal static class TypeHelperCache
{
    private static readonly ThreadSafeDictionary2<Type, object> helpers = new ThreadSafeDictionary2<Type, object>();

    /// <summary>
    /// Gets the cached instance of <see cref="StructStreamCache{T}"/> class for current type T.
    /// </summary>
    /// <typeparam name="T">Type of buffer elements.</typeparam>
    public static StructStreamCache<T> GetValueTypeHelper<T>()
    {
        var type = typeof (T);
        if (!type.IsValueType)
        {
            throw new NotSupportedException("Reference data type not supported now.");
        }

        object retIBuffer;
        if (!helpers.TryGetValue(type, out retIBuffer))
        {
            var endianness = new StructStreamCache<T>();
            helpers.TryAdd(type, endianness);
            return endianness;
        }

        return (StructStreamCache<T>)retIBuffer;
    }
}
