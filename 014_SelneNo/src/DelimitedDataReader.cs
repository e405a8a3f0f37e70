/*
 * Reads byte blocks from the base class's stream, guided by a delimiter string and a count that
 * Initialize pops from an ObjectStack, delimiter first. TryRead chooses a mode from these two
 * values. With a non-zero count it returns that many delimited blocks, one per call, or a single
 * fixed block of count bytes when there is no delimiter. With a zero count it either skips up to
 * the delimiter and returns false, or returns everything up to the end of the stream. Once
 * finished is set, every later call returns false with a null value.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class DelimitedDataReader : ByteReaderBase
{
	[JsonProperty]
	private string delimiter;

	/// <summary>
	/// In delimited mode this counts down once per block. In fixed mode it is the block size in
	/// bytes.
	/// </summary>
	[JsonProperty]
	private int remainingCount;

	[JsonProperty]
	private bool finished;

	public override bool TryRead(out byte[] value)
	{
		if (finished)
		{
			value = null;
			return false;
		}
		if (remainingCount == 0)
		{
			if (!string.IsNullOrEmpty(delimiter))
			{
				return SkipDelimitedBlock(out value);
			}
			return ReadRemaining(out value);
		}
		if (!string.IsNullOrEmpty(delimiter))
		{
			return ReadDelimitedBlock(out value);
		}
		return ReadFixedBlock(out value);
	}

	public override void Initialize(ObjectStack subBuffer)
	{
		if (subBuffer == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312944794));
		}
		delimiter = subBuffer.PopString();
		remainingCount = subBuffer.PopInt32();
	}

	private bool ReadRemaining(out byte[] value)
	{
		value = ReadAllBytes();
		finished = true;
		return true;
	}

	private bool SkipDelimitedBlock(out byte[] value)
	{
		ReadUntilDelimiter();
		value = new byte[0];
		finished = true;
		return false;
	}

	private bool ReadFixedBlock(out byte[] value)
	{
		finished = true;
		// Returns false when the stream ends early. The array still has its full size, with zero
		// bytes at the end.
		return TryReadBytes(remainingCount, out value);
	}

	private bool ReadDelimitedBlock(out byte[] value)
	{
		value = ReadUntilDelimiter();
		remainingCount--;
		if (remainingCount == 0)
		{
			finished = true;
		}
		return true;
	}

	private byte[] ReadAllBytes()
	{
		List<byte> list = new List<byte>(64);
		while (true)
		{
			int num = GetStream().ReadByte();
			if (num < 0)
			{
				break;
			}
			list.Add((byte)num);
		}
		return list.ToArray();
	}

	private bool TryReadBytes(int size, out byte[] value)
	{
		value = new byte[size];
		int num = 0;
		while (num < size)
		{
			int num2 = GetStream().ReadByte();
			if (num2 < 0)
			{
				break;
			}
			value[num] = (byte)num2;
			num++;
		}
		return num == size;
	}

	private byte[] ReadUntilDelimiter()
	{
		List<byte> list = new List<byte>(64);
		while (true)
		{
			int num = ReadNextByte();
			if (num < 0)
			{
				break;
			}
			list.Add((byte)num);
		}
		// Runs after the loop stops, even when it stopped at end of stream, and adds the delimiter
		// length to the position.
		GetStream().Position += delimiter.Length;
		return list.ToArray();
	}

	private int ReadNextByte()
	{
		int length = delimiter.Length;
		// A delimiter match returns -1, so ReadUntilDelimiter ends the block without adding those
		// bytes to it.
		if (GetStream().TryReadString(length, out var value) && value == delimiter)
		{
			return -1;
		}
		return GetStream().ReadByte();
	}
}
