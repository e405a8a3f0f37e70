/*
 * Maps a ColorTransformKind to a name from StringTable; only the value 2 has one, and every other
 * value throws ArgumentOutOfRangeException.
 */
using System;

[InternalMarker]
internal static class ModeNames
{
	[InternalMarker]
	public static string GetModeName(ColorTransformKind mode)
	{
		ColorTransformKind val = mode;
		if (val == (ColorTransformKind)2)
		{
			return StringTable.DecodeString(2109668064);
		}
		throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109667844));
	}
}
