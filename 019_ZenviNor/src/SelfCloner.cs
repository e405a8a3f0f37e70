/*
 * Implements ICloneable by passing this instance to a constructor.
 */
using System;

internal sealed partial class SelfCloner : ICloneable
{
    public object Clone()
    {
        return new SelfCloner(this);
    }
}
