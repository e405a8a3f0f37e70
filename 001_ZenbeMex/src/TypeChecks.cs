/*
 * Static helpers that answer simple reflection questions about a Type: whether it is void, whether
 * it is visible, and whether it is generic or a generic parameter.
 */
using System;

internal sealed class TypeChecks
{
    private TypeChecks()
    {
    }

    internal static bool IsVoidType(System.Type type)
    {
        return type == typeof(void);
    }

    internal static bool IsVisibleType(System.Type type)
    {
        return type.IsVisible;
    }

    internal static bool IsGenericOrParameter(System.Type type)
    {
        return type.IsGenericType || type.IsGenericParameter;
    }
}
