/*
 * An immutable pair of a Type and a TypeCodeKind, set in the constructor and read through
 * GetTargetType and GetHandler.
 */
using System;

internal sealed class TypeBinding
{
    private readonly Type targetType;
    private readonly TypeCodeKind handler;

    public TypeBinding(Type type, TypeCodeKind processMode)
    {
        this.targetType = type;
        this.handler = processMode;
    }

    public Type GetTargetType()
    {
        return this.targetType;
    }

    public TypeCodeKind GetHandler()
    {
        return this.handler;
    }
}
