/*
 * Builds a Guid from ByteTransform.Transform of the input, which must yield 16 bytes for the Guid
 * constructor.
 */
using System;

internal sealed class GuidConverter
{
	[ToggleAttribute(true)]
	internal static Guid ToGuid(byte[] bytes)
	{
		return new Guid(ByteTransform.Transform(bytes));
	}
}
