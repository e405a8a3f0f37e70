/*
 * An element whose kind code is the byte 127.
 */
using System;

internal sealed class DeleteCode : StyledElement
{
    internal override byte GetKind()
    {
        return Convert.ToByte(127);
    }
}
