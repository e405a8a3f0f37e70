/*
 * Type helpers that decide which types are supported, unwrap types that have a nullable mapping,
 * and turn DBNull into null.
 */
using System;

internal sealed class TypeSupport
{
    /// <summary>
    /// A type is supported if it has a nullable mapping, or if it is not a struct type.
    /// </summary>
    internal static bool IsSupportedType(Type type)
    {
        if (ReflectionHelper3.HasNullableMapping(type))
        {
            return true;
        }
        return !ReflectionHelper3.IsStructType(type);
    }

    internal static Type NormalizeType(Type type)
    {
        if (ReflectionHelper3.HasNullableMapping(type))
        {
            return ReflectionHelper3.GetUnderlyingType(type);
        }
        return type;
    }

    /// <summary>
    /// Returns null for DBNull and returns every other value unchanged.
    /// </summary>
    internal static object NullIfDbNull(object value)
    {
        if (Convert.IsDBNull(value))
        {
            return null;
        }
        return value;
    }
}
