/*
 * Base for ValueAdapter kinds that carry only a code. Reading Payload or calling Assign always
 * throws InvalidOperationException.
 */
using System;

internal abstract class UnsupportedValueBase : ValueAdapter
{
    public UnsupportedValueBase(int code) : base(code)
    {
    }

    public override object Payload
    {
        get { throw new InvalidOperationException(); }
    }

    public override void Assign(object value)
    {
        throw new InvalidOperationException();
    }
}
