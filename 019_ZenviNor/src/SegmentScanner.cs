/*
 * Extractor that works only on ByteMatchingReader sources. For any other source it returns false
 * with a null result. Otherwise it passes itself to the reader's TryMatchByte, which produces the
 * result. The weights table lists comma and space with weight 1 and plus and minus with weight 0.
 */
using System;
using System.Collections.Generic;

internal sealed class SegmentScanner : ExtractorBase
{
	private readonly Dictionary<byte, int> weights = new Dictionary<byte, int>();

	internal SegmentScanner()
	{
		weights.Add(Convert.ToByte(','), 1);
		weights.Add(Convert.ToByte(' '), 1);
		weights.Add(Convert.ToByte('+'), 0);
		weights.Add(Convert.ToByte('-'), 0);
	}

	public override bool TryExtract(IHasFlag source, out DataChunk3 result)
	{
		ByteMatchingReader reader = source as ByteMatchingReader;
		if (reader == null)
		{
			result = null;
			return false;
		}
		return reader.TryMatchByte(this, out result);
	}

	internal bool IsDelimiter(byte value)
	{
		// True only for the four bytes in the table: comma, space, plus and minus.
		foreach (byte key in weights.Keys)
		{
			if (key == value)
			{
				return true;
			}
		}
		return false;
	}

	internal long GetWeight(byte value)
	{
		foreach (KeyValuePair<byte, int> item in weights)
		{
			if (item.Key == value)
			{
				return item.Value;
			}
		}
		// Bytes outside the table default to weight 1, the same as comma and space. A weight of 1
		// alone therefore does not mean the byte is a delimiter.
		return 1L;
	}

	internal DataChunk3 CreateResult(long position, byte[] data)
	{
		return new DefaultBlendOptions(position, data);
	}
}
