/*
 * Wraps a Type, checked by ArgumentGuard.NotNull at construction, and returns it unchanged.
 */
using System;

internal sealed class TypeHolder
{
    private readonly Type targetType;

    public TypeHolder(Type type)
    {
        ArgumentGuard.NotNull(type, StringTable.GetString(1247136171));
        targetType = type;
    }

    public Type GetTargetType()
    {
        return targetType;
    }
}
