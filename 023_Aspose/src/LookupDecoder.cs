/*
 * Decodes packed samples by using their first two bytes as a 16-bit key into a color table, in the
 * byte order chosen at construction. Wide output writes one long per sample, with each 8-bit ARGB
 * channel of the table entry widened to 16 bits. Otherwise the table's int color is written, and
 * its alpha is replaced by the sample's last byte when samples are wider than two bytes and that
 * byte is below 255.
 */
using System.Collections.Generic;

internal sealed class LookupDecoder : PackedBitmapReader
{
	private readonly int[][] lookup;

	private readonly bool littleEndian;

	private readonly bool wideOutput;

	public LookupDecoder(int width, int height, int bitDepth, int[][] table, ImageRegion region, ByteOrder byteOrder, bool wide)
		: base(width, height, bitDepth, region)
	{
		this.lookup = table;
		this.littleEndian = byteOrder == ByteOrder.LittleEndian;
		this.wideOutput = wide;
	}

	protected override void UnpackSamples(object destination, ref int index, IList<byte> source, int offset, int row, int count)
	{
		int[][] table = this.lookup;
		bool little = this.littleEndian;
		if (this.wideOutput)
		{
			long[] wideValues = (long[])destination;
			for (int i = 0; i < count; i++)
			{
				ushort key;
				if (little)
				{
					key = (ushort)(source[offset] | (source[offset + 1] << 8));
				}
				else
				{
					key = (ushort)((source[offset] << 8) | source[offset + 1]);
				}
				// The key ranges from 0 to 65535, so the table needs an entry for every key the
				// data can hold; only element 0 of each entry is read.
				int[] entry = table[key];
				int alpha = (entry[0] >> 24) & 0xFF;
				int red = (entry[0] >> 16) & 0xFF;
				int green = (entry[0] >> 8) & 0xFF;
				int blue = entry[0] & 0xFF;
				// Repeating the byte in both halves maps 0..255 exactly onto 0..65535, for example
				// 0xAB to 0xABAB and 0xFF to 0xFFFF.
				long alpha16 = (alpha << 8) | alpha;
				long red16 = (red << 8) | red;
				long green16 = (green << 8) | green;
				long blue16 = (blue << 8) | blue;
				wideValues[index++] = (alpha16 << 48) | (red16 << 32) | (green16 << 16) | blue16;
				// The step comes from the bit depth, while the key always reads two bytes from the
				// start of the sample.
				offset += GetBitDepth() / 8;
			}
			return;
		}
		int[] values = (int[])destination;
		int bytesPerSample = GetBitDepth() / 8;
		bool hasAlpha = bytesPerSample > 2;
		for (int j = 0; j < count; j++)
		{
			ushort sampleKey;
			if (little)
			{
				sampleKey = (ushort)(source[offset] | (source[offset + 1] << 8));
			}
			else
			{
				sampleKey = (ushort)((source[offset] << 8) | source[offset + 1]);
			}
			int color = table[sampleKey][0];
			if (hasAlpha)
			{
				byte sampleAlpha = source[offset + (bytesPerSample - 1)];
				// An opaque sample keeps the table color, including its own alpha. For example, a
				// 4-byte sample ending in 0x80 turns 0xFF112233 into 0x80112233.
				if (sampleAlpha < byte.MaxValue)
				{
					int colorRed = (color >> 16) & 0xFF;
					int colorGreen = (color >> 8) & 0xFF;
					int colorBlue = color & 0xFF;
					color = (sampleAlpha << 24) | (colorRed << 16) | (colorGreen << 8) | colorBlue;
				}
			}
			values[index++] = color;
			offset += bytesPerSample;
		}
	}
}
