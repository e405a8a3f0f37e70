/*
 * Holds two Int16 values, read and written through get and set methods, and passes its parent
 * RecordBase4 to the base constructor. Both values stay zero until set.
 */
using System;

internal sealed class ShortPairRecord2 : RecordBase4
{
    private Int16 firstValue;
    private Int16 secondValue;

    internal ShortPairRecord2(RecordBase4 parent)
        : base(parent)
    {
    }

    internal Int16 GetFirstValue()
    {
        return this.firstValue;
    }

    internal void SetFirstValue(Int16 value)
    {
        this.firstValue = value;
    }

    internal Int16 GetSecondValue()
    {
        return this.secondValue;
    }

    internal void SetSecondValue(Int16 value)
    {
        this.secondValue = value;
    }
}
