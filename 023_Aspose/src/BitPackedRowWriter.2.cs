/*
 * Packs one bit per pixel into bytes, most significant bit first. Each pixel passes through the
 * palette lookup, and only its low bit is kept. Each row starts at its own byte and bit offset,
 * and bits are ORed into bytes already in the destination.
 */
using System;

internal sealed class BitPackedRowWriter : ImageEncoderBase
{
	public BitPackedRowWriter(BitmapInfoHeader header, ByteSource source, ColorPalette3 palette)
		: base(header, source, palette)
	{
	}

	protected override void PackRows(byte[] destination, int[] pixels, ImageRegion region, EncodingLayout.FileHeaderStruct layout)
	{
		var height = region.t();
		var width = region.c();
		for (var y = 0; y < height; ++y)
		{
			var sourceIndex = width * y;
			var destinationIndex = layout.c * y;
			var bitOffset = (int)layout.t;
			var remaining = width;
			while (remaining > 0)
			{
				// This fills at most the rest of the current byte. For example, with bitOffset 5
				// and width 10, three pixels go into bits 2 to 0, and the other seven start a new
				// byte at bit 7.
				var count = Math.Min(remaining, 8 - bitOffset);
				var packed = destination[destinationIndex];
				for (var i = 0; i < count; ++i)
				{
					var bit = this.v().w0iFd(pixels[sourceIndex++]);
					bit = (bit & 1) << (7 - bitOffset);
					packed |= (byte)bit;
					bitOffset++;
				}
				remaining -= count;
				destination[destinationIndex++] = packed;
				bitOffset = 0;
			}
		}
	}
}
