/*
 * Reports this record's kind as the byte value of the character 'K'.
 */
using System;

internal sealed class MarkerProvider : OffsetRecord
{
	internal override byte GetKind()
	{
		return Convert.ToByte('K');
	}
}
