/*
 * Element holding a settable integer code; its kind byte is the character 's', which is 115.
 */
using System;

internal sealed class TypeCodeRecord : StyledElement
{
    private int code;

    internal int GetCode()
    {
        return code;
    }

    internal void SetCode(int value)
    {
        code = value;
    }

    internal override byte GetKind()
    {
        return Convert.ToByte('s');
    }
}
