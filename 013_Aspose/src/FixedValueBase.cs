/*
 * A Copyable base whose value is fixed at construction; Clone and CopyFrom both throw
 * InvalidOperationException.
 */
using System;

internal abstract class FixedValueBase : Copyable
{
    public FixedValueBase( int value ) : base( value )
    {
    }
    public override object Clone()
    {
        throw new InvalidOperationException();
    }
    public override void CopyFrom( object source )
    {
        throw new InvalidOperationException();
    }
}
