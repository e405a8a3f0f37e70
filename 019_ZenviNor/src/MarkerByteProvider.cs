/*
 * Reports the kind byte 71, the character code of 'G'.
 */
using System;

internal sealed class MarkerByteProvider : SampleBuffer6
{
	internal override byte GetKind()
	{
		return Convert.ToByte('G');
	}
}
