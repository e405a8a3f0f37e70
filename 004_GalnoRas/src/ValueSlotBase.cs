/*
 * An abstract base for ValueWrapper subclasses whose GetValue and SetValue both throw
 * InvalidOperationException; the constructor passes only the kind to the base.
 */
using System;

internal abstract class ValueSlotBase : ValueWrapper
{
    protected ValueSlotBase(int kind) : base(kind)
    {
    }

    public override object GetValue()
    {
        throw new InvalidOperationException();
    }

    public override void SetValue(object value)
    {
        throw new InvalidOperationException();
    }
}
