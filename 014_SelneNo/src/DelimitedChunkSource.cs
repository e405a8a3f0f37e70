/*
 * Reads byte chunks from the stream returned by GetPalette, using a delimiter string and a count
 * that Initialize pops, so Initialize must run before TryReadBytes. TryReadBytes picks one of four
 * modes from those two values. With a non-zero count, a delimiter gives that many delimiter-ended
 * chunks, one per call, and no delimiter gives one block of count bytes. With a zero count, a
 * delimiter means skip past it, and no delimiter means return everything to end of stream. Once
 * the serialized finished flag is set, every call returns false with null data.
 */
using System;
using System.Collections.Generic;

[Configuration(FormatKind.Binary)]
internal sealed class DelimitedChunkSource : PixelDataSource
{
	[Serialized]
	private string delimiter;

	[Serialized]
	private int remainingCount;

	[Serialized]
	private bool finished;

	public DelimitedChunkSource()
	{
	}

	public override bool TryReadBytes(out byte[] chunkData)
	{
		if (this.finished)
		{
			chunkData = null;
			return false;
		}
		if (this.remainingCount == 0)
		{
			if (!string.IsNullOrEmpty(this.delimiter))
			{
				return this.SkipToDelimiter(out chunkData);
			}
			return this.ReadToEnd(out chunkData);
		}
		if (!string.IsNullOrEmpty(this.delimiter))
		{
			return this.ReadDelimitedChunk(out chunkData);
		}
		return this.ReadFixedLength(out chunkData);
	}

	public override void Initialize(MarkedStack dataCondition)
	{
		if (dataCondition == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522692386));
		}
		// Pop order matters: the delimiter string must be on top of the stack and the count
		// beneath it.
		this.delimiter = dataCondition.PopString();
		this.remainingCount = dataCondition.PopInt();
	}

	private bool ReadToEnd(out byte[] outData)
	{
		outData = this.ReadAllBytes();
		this.finished = true;
		return true;
	}

	private bool SkipToDelimiter(out byte[] chunkData)
	{
		this.ReadUntilDelimiter();
		chunkData = new byte[0];
		this.finished = true;
		return false;
	}

	private bool ReadFixedLength(out byte[] outData)
	{
		// The flag is set before reading, so even a short read ends the source. If the stream
		// holds 6 bytes and the count is 10, the caller gets a 10-byte array and false.
		this.finished = true;
		return this.ReadBytes(this.remainingCount, out outData);
	}

	private bool ReadDelimitedChunk(out byte[] chunkData)
	{
		chunkData = this.ReadUntilDelimiter();
		this.remainingCount--;
		if (this.remainingCount == 0)
		{
			this.finished = true;
		}
		return true;
	}

	private byte[] ReadAllBytes()
	{
		List<byte> list = new List<byte>(64);
		int num;
		while ((num = this.GetPalette().ReadByte()) >= 0)
		{
			list.Add((byte)num);
		}
		return list.ToArray();
	}

	private bool ReadBytes(int length, out byte[] resultData)
	{
		resultData = new byte[length];
		int num = 0;
		int num2;
		while (num < length && (num2 = this.GetPalette().ReadByte()) >= 0)
		{
			resultData[num] = (byte)num2;
			num++;
		}
		return num == length;
	}

	private byte[] ReadUntilDelimiter()
	{
		List<byte> list = new List<byte>(64);
		int num;
		while ((num = this.ReadNextByte()) >= 0)
		{
			list.Add((byte)num);
		}
		this.GetPalette().Position += this.delimiter.Length;
		return list.ToArray();
	}

	private int ReadNextByte()
	{
		int length = this.delimiter.Length;
		string text;
		if (this.GetPalette().TryPeekString(length, out text) && text == this.delimiter)
		{
			return -1;
		}
		return this.GetPalette().ReadByte();
	}
}
