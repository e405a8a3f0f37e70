/*
 * Token extractor for separators: semicolon, line feed (10) and carriage return (13) count as
 * separator bytes, and matching is passed to a byte-matching reader.
 */
using System;
using System.Collections.Generic;

internal sealed class SeparatorScanner : ExtractorBase
{
	private readonly List<byte> separators = new List<byte>();

	public SeparatorScanner()
	{
		separators.Add(Convert.ToByte(';'));
		separators.Add(10);
		separators.Add(13);
	}

	public override bool TryExtract(IHasFlag source, out DataChunk3 item)
	{
		// Sources of any other type, including null, fail with a null item.
		ByteMatchingReader reader = source as ByteMatchingReader;
		if (reader == null)
		{
			item = null;
			return false;
		}
		if (reader.TryMatchWord(this, out item))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Linear scan over the three separator bytes.
	/// </summary>
	internal bool IsSeparator(byte c)
	{
		foreach (byte item in separators)
		{
			if (item == c)
			{
				return true;
			}
		}
		return false;
	}

	internal DataChunk3 CreateToken(long beginPosition, byte[] delimiters)
	{
		return new KindProvider(beginPosition, delimiters);
	}
}
