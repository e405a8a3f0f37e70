/*
 * Token element whose kind byte is the code of ')', which is 41.
 */
using System;

internal sealed class CloseParenToken : StyledElement
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind()
	{
        return Convert.ToByte(')');
	}
}
