/*
 * Forward-only, read-only Stream base. Seeking and writing are reported as unsupported, and Write
 * and SetLength throw. Helpers check or count the bytes left between Position and Length, or drain
 * them. Subclasses supply the position and name lookups.
 */
using System.IO;
using System.Collections.Generic;
using System;
#nullable disable

internal abstract class ReadOnlyStream : Stream, IStreamReader, IIndexReader
{
	public override bool CanRead => true;
	public override bool CanSeek => false;
	public override bool CanWrite => false;
	/// <summary>
	/// A negative count throws. An empty stream gives false even for count zero. Otherwise the
	/// result is true if count more bytes fit before Length: with Position 8 and Length 10, count 2
	/// is true and count 3 is false.
	/// </summary>
	public virtual bool HasBytes(int count)
	{
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312943723));
		}

		long num = Length;
		return num != 0L && (Position + count <= num);
	}

	/// <summary>
	/// A positive limit caps the result, so 100 bytes left with limit 16 gives 16. A zero or
	/// negative limit returns everything that remains.
	/// </summary>
	public virtual int CountRemaining(int limit = 0)
	{
		int num = (int)(Length - Position);
		if (limit > 0)
		{
			return Math.Min(limit, num);
		}

		return num;
	}

	/// <summary>
	/// Negative counts are treated as zero, so this never moves Position forward.
	/// </summary>
	public virtual long Rewind(int count)
	{
		long result = Position - Math.Max(0, count);
		Position = result;
		return result;
	}

	public override void Flush()
	{
	}

	/// <summary>
	/// Reads one byte at a time from the current position to end of stream. The result is empty if
	/// the stream is already at its end.
	/// </summary>
	public byte[] GetBuffer()
	{
		int item;
		List<byte> list = new List<byte>(16);
		while ((item = ReadByte()) != -1)
		{
			list.Add((byte)item);
		}

		return list.ToArray();
	}

	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException();
	}

	public abstract int GetPosition();

	public abstract bool TryGetName(int index, out string name);
}
