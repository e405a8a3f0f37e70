/*
 * Abstract value node whose kind is fixed at construction; subclasses decide how values are
 * assigned and how two nodes merge.
 */
using System;

internal abstract class ValueNodeBase
{
    private readonly int kind;
    private Type valueType;

    public abstract void AssignValue(object value);

    public abstract ValueNodeBase Merge(ValueNodeBase other);

    protected ValueNodeBase(int kind)
    {
        this.kind = kind;
    }
}
