/*
 * Reports its kind as the byte value of '{', which is 123.
 */
using System;

internal sealed class OpenBraceMarker : NamedValueBase
{
	internal override byte GetKind()
	{
		return Convert.ToByte('{');
	}
}
