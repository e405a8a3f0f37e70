/*
 * Adds only the kind byte 43, the code of '+'.
 */
using System;

internal sealed class PlusSymbolRecord : TimedStyleBase
{
    internal override byte GetKind()
    {
        return Convert.ToByte('+');
    }
}
