/*
 * Expands single-channel float samples into RGBA bytes. Each source row starts TargetStride bytes
 * apart. Each 4-byte float is read, truncated to a byte and repeated into three bytes, followed by
 * 255.
 */
using System;
using System.Runtime.CompilerServices;

namespace SelneNo;

internal sealed class FloatToRgbaConverter : PixelRowConverter3
{
	protected override void ConvertRow(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int destinationIndex = default(int);
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + TargetStride * row;
			int rowDestination = row * destinationStride + destinationOffset;
			destinationIndex = rowDestination;
			int sourceIndex = rowStart;
			for (int column = 0; column < width; column++)
			{
				// The cast drops the fraction, so 12.7f becomes byte 12.
				byte value = (byte)BitConverter.ToSingle(source, sourceIndex);
				destination[destinationIndex++] = value;
				destination[destinationIndex++] = value;
				destination[destinationIndex++] = value;
				destination[destinationIndex++] = byte.MaxValue;
				sourceIndex += 4;
			}
		}
	}
}
