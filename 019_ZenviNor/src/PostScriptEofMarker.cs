/*
 * A styled element whose kind byte is the character code of 'Z'.
 */
using System;

internal sealed class PostScriptEofMarker : StyledElement
{
    internal override byte GetKind()
    {
        return Convert.ToByte('Z');
    }
}
