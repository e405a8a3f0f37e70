using System;
using System.Runtime.CompilerServices;

namespace SelneNo;

internal sealed class FloatToByteConverter : PixelRowConverter3
{
	protected override void ConvertRow(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int destinationIndex = 0;
		// Walks the whole source array four bytes at a time and ignores offsets and strides. The
		// cast drops each float's fraction.
		for (int i = 0; i < source.Length; i += 4)
		{
			byte[] target = destination;
			int current = destinationIndex;
			int next = destinationIndex + 1;
			target[current] = (byte)BitConverter.ToSingle(source, i);
			destinationIndex = next;
		}
	}
}
