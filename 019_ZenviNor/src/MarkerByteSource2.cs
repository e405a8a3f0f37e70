/*
 * Reports this offset record's kind as the byte value of the character 'k'.
 */
using System;

internal sealed class MarkerByteSource2 : OffsetRecord
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind()
    {
        return Convert.ToByte('k');
    }
}
