/*
 * Abstract base that passes a size to ValueNode2 and rejects value access: GetValue and ApplyValue
 * throw InvalidOperationException unless a subclass overrides them.
 */
using System;
using System.Runtime.CompilerServices;

internal abstract class SizedItem : ValueNode2
{
    public SizedItem(int size) : base(size)
    {
    }

    [SpecialName]
    public override object GetValue()
    {
        throw new InvalidOperationException();
    }

    [SpecialName]
    public override void ApplyValue(object value)
    {
        throw new InvalidOperationException();
    }
}
