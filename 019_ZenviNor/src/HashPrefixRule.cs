/*
 * Reports its kind as the byte code of the '#' character.
 */
using System;


internal sealed class HashPrefixRule : HandleObject2
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override byte GetKind()
	{
		return Convert.ToByte('#');
	}
}
