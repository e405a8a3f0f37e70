/*
 * Styled element holding two integer values with plain accessors. It reports its kind as the byte
 * for 'V'.
 */
using System;
using System.Runtime.CompilerServices;
internal sealed class IndexedRecord7 : StyledElement
{
    private int firstValue;
    private int secondValue;
    internal int GetFirstValue()
    {
        return this.firstValue;
    }
    internal void SetFirstValue(int value)
    {
        this.firstValue = value;
    }
    internal int GetSecondValue()
    {
        return this.secondValue;
    }
    internal void SetSecondValue(int value)
    {
        this.secondValue = value;
    }
    [SpecialName]
    internal override byte GetKind()
    {
        // Converting the char 'V' gives the byte 86.
        return Convert.ToByte('V');
    }
}
