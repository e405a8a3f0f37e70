/*
 * Attribute whose kind byte is the character code of 'o'.
 */
using System;

internal sealed class ByteMarker : AttributeBase
{
    internal override byte GetKind()
    {
        return Convert.ToByte('o');
    }
}
