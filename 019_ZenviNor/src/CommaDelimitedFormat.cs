/*
 * Reports its element kind as the byte value of the comma character.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class CommaDelimitedFormat : StyledElement
{
	[SpecialName]
	internal override byte GetKind()
	{
		return Convert.ToByte(',');
	}
}
