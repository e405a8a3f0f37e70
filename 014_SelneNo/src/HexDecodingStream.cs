/*
 * Turns hexadecimal text into bytes, two digits per byte, skipping whitespace and NUL and stopping
 * at '>'. ReadByte pulls nibbles through ReadNibble, which sets isEnded at '>' or end of input so
 * that later reads return -1. In strict mode, running out of input before '>' or meeting any other
 * character throws; lenient mode skips bad characters.
 */
using System;
using System.IO;

internal sealed class HexDecodingStream : SeekableStreamWrapper
{
	private readonly bool isLenient;

	private bool isEnded;

	private int lastSkipped=-1;

	public HexDecodingStream(Stream stream, bool isLenient = false)
		: base(stream)
	{
		this.isLenient = isLenient;
	}

	public override int ReadByte()
	{
		if (isEnded)
		{
			return -1;
		}
		int high=ReadNibble();
		if (high == -1)
		{
			return -1;
		}
		// A lone final digit gets a zero low nibble, so "A>" yields 0xA0.
		int low=ReadNibble();
		if (low == -1)
		{
			low=0;
		}
		return ((high << 4) | low) & 0xFF;
	}

	private int ReadNibble()
	{
		while (true)
		{
			int value=base.ReadByte();
			if (value == -1)
			{
				isEnded = true;
				if (!isLenient)
				{
					throw new ArgumentException(StringDecoder.DecodeString(312944327));
				}
				return -1;
			}
			if (value >= '0' && value <= '9')
			{
				return value - '0';
			}
			if (value >= 'A' && value <= 'F')
			{
				return value - 'A' + 10;
			}
			if (value >= 'a' && value <= 'f')
			{
				return value - 'a' + 10;
			}
			if (value == '>')
			{
				isEnded = true;
				return -1;
			}
			if (value == 0 || value == 9 || value == 10 || value == 12 || value == 13 || value == 32)
			{
				lastSkipped = value;
				continue;
			}
			if (!isLenient)
			{
				throw new ArgumentException(StringDecoder.DecodeString(312944376) + value.ToString() + StringDecoder.DecodeString(312944260));
			}
			lastSkipped = value;
		}
	}
}
