/*
 * Holds one long value as a StyledElement record whose kind code is the character code of 'v'.
 */
using System;

internal sealed class LongValueRecord : StyledElement
{
    private long longValue;

    internal long GetLongValue()
    {
        return this.longValue;
    }

    internal void SetLongValue(long value)
    {
        this.longValue = value;
    }

    internal override byte GetKind()
    {
        return Convert.ToByte('v');
    }
}
