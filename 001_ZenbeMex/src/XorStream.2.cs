/*
 * Stream wrapper that XORs every byte with a mask derived from a seeded key and the byte's
 * position in the base stream. Writes mask the data before passing it down, and reads unmask it
 * after it comes up. Because XOR undoes itself, data read back at the same position it was written
 * at is restored. Length, Position, seeking and flushing all pass straight through to the base
 * stream.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class XorStream : amq
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int key;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Stream baseStream;

	public XorStream(Stream baseStream, int seed)
	{
		this.baseStream = baseStream;
		// The key combines the seed with a fixed constant, so different seeds give different
		// masks.
		this.key = seed ^ -559030707;
	}

	/// <summary>
	/// Always returns the base stream.
	/// </summary>
	public Stream GetBaseStream()
	{
		return baseStream;
	}

	public override bool CanRead
	{
		get
		{
			return GetBaseStream().CanRead;
		}
	}

	public override bool CanSeek
	{
		get
		{
			return GetBaseStream().CanSeek;
		}
	}

	public override bool CanWrite
	{
		get
		{
			return GetBaseStream().CanWrite;
		}
	}

	public override void Flush4()
	{
		GetBaseStream().Flush();
	}

	public override long Length
	{
		get
		{
			return GetBaseStream().Length;
		}
	}

	public override long Position
	{
		get
		{
			return GetBaseStream().Position;
		}
		set
		{
			GetBaseStream().Position = value;
		}
	}

	/// <summary>
	/// Only the low byte of key ^ position survives the cast, so the masks repeat every 256
	/// positions. For example, if the key's low byte is K, position 5 uses K ^ 5, and so does
	/// position 261.
	/// </summary>
	private byte ApplyMask(byte oldByte, uint position)
	{
		byte mask = (byte)(key ^ (int)position);
		return (byte)(oldByte ^ mask);
	}

	public override void WriteBytes(byte[] array, int offset, int count)
	{
		// The position is read before writing, which needs a base stream that supports Position.
		uint position = (uint)Position;
		// Masking into a new buffer leaves the caller's array unchanged.
		byte[] buff = new byte[count];
		for (uint i = 0; i < count; i++)
		{
			buff[i] = ApplyMask(array[i + offset], position + i);
		}

		GetBaseStream().Write(buff, 0, count);
	}

	public override int ReadBytes(byte[] array, int offset, int count)
	{
		// The start position is captured before the read, because reading advances it.
		uint position = (uint)Position;

		int readCount = GetBaseStream().Read(array, offset, count);

		// Only the readCount bytes actually read, starting at offset, are unmasked.
		for (int i = offset + readCount, j = offset; j < i; j++)
		{
			array[j] = ApplyMask(array[j], position++);
		}
		return readCount;
	}

	public override long Seek2(long offset, int loc)
	{
		SeekOrigin origin;
		switch (loc)
		{
			case 0:
				origin = SeekOrigin.Begin;
				break;
			case 1:
				origin = SeekOrigin.Current;
				break;
			case 2:
				origin = SeekOrigin.End;
				break;
			// Only 0, 1 and 2 are valid origins. Any other value throws.
			default:
				throw new ArgumentException();
		}
		return GetBaseStream().Seek(offset, origin);
	}

	public override void SetLength2(long value)
	{
		GetBaseStream().SetLength(value);
	}
}
