/*
 * Reflection predicates: a void check, visibility by Type.IsVisible (which also needs every
 * enclosing type public), and a generic type or parameter check.
 */
using System;

[MetadataAttribute("Manual porting by design. See <dev> comments for internal member implementation details on Java.")]
internal sealed class TypeHelpers
{
    internal static bool IsVoidType(Type type)
    {
        return type == typeof(void);
    }

    internal static bool IsPublicType(Type type)
    {
        return type.IsVisible;
    }

    internal static bool IsGenericTypeOrParameter(Type type)
    {
        return type.IsGenericType || type.IsGenericParameter;
    }
}
