/*
 * Builds clamping lookup tables whose origin is the offset passed to SetVersion. The byte table
 * maps to 0–255 and the short table to 0–4095.
 */
using System;

internal static class TableFactory
{
	public static PixelBuffer4 CreateByteTable()
	{
		int offset = 256;
		PixelBuffer4 result = default(PixelBuffer4);
		byte[] table = new byte[1408];
		result.SetVersion(offset);
		for (int i = 0; i <= 255; i++)
		{
			// Indexing at 256 + v gives 0 for v from -256 to -1, v itself for 0–255, and 255 for
			// 256–639. For example, v = 300 reads entry 556, which holds 255.
			table[offset + i] = (byte)i;
		}
		offset += 128;
		for (int j = 128; j < 512; j++)
		{
			table[offset + j] = byte.MaxValue;
		}
		Array.Clear(table, offset + 512, 384);
		result.SetPayload(table);
		result.SetSamples(null);
		return result;
	}

	public static PixelBuffer4 CreateShortTable()
	{
		int offset = 4096;
		PixelBuffer4 result = default(PixelBuffer4);
		result.SetVersion(offset);
		short[] table = new short[22528];
		for (int i = 0; i <= 4095; i++)
		{
			table[offset + i] = (short)i;
		}
		offset += 2048;
		for (int j = 2048; j < 8192; j++)
		{
			table[offset + j] = 4095;
		}
		Array.Clear(table, offset + 8192, 6144);
		result.SetPayload(null);
		result.SetSamples(table);
		return result;
	}
}
