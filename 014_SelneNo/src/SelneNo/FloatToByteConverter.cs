using System;
using System.Runtime.CompilerServices;

namespace SelneNo;

internal sealed class FloatToByteConverter : PixelRowConverter3
{
	protected override void ConvertRow(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		// Source rows start TargetStride bytes apart from sourceOffset and destination rows
		// destinationStride bytes apart from destinationOffset; each row is read four bytes at a
		// time. The cast drops each float's fraction.
		for (int row = 0; row < height; row++)
		{
			int i = sourceOffset + TargetStride * row;
			int destinationIndex = row * destinationStride + destinationOffset;
			for (int column = 0; column < width; column++, i += 4)
			{
				destination[destinationIndex++] = (byte)BitConverter.ToSingle(source, i);
			}
		}
	}
}
