/*
 * Builds a byte sequence in a growing ByteBuffer9: each Write overload extends the buffer by the
 * bytes it needs and fills them at the old end, with multi-byte values placed by
 * ByteConverter2.dvat or dvav. A bit section is opened with BeginBits, filled through WriteBits by
 * a BitSink that writes straight into the reserved bytes, and closed with EndBits. EndBits trims
 * the unused reserved bytes and can put a varint byte count in front. reservedBytes is the shared
 * state: above zero it marks bit mode, and EndBits uses it to find where the section started.
 */
using System;

internal sealed class BitWriter9
{
	private BitSink bitSink;

	private ByteBuffer9 buffer = new ByteBuffer9();

	/// <summary>
	/// Size of the bit section still held at the buffer end. It is zero outside bit mode, and
	/// EndBits derives the section start from it.
	/// </summary>
	private long reservedBytes;

	private bool lengthPrefixed;

	public void Write(ushort value)
	{
		int position = buffer.Length();
		buffer.SetLength(buffer.Length() + 2);
		ByteConverter2.dvat(buffer.GetBuffer(), position, value);
	}

	/// <summary>
	/// Returns true in every case, and the varint writers test this result.
	/// </summary>
	public bool Write(byte value)
	{
		int position = buffer.Length();
		buffer.SetLength(buffer.Length() + 1);
		buffer[position] = value;
		return true;
	}

	public void Write(uint value)
	{
		int position = buffer.Length();
		buffer.SetLength(buffer.Length() + 4);
		ByteConverter2.dvav(buffer.GetBuffer(), position, value);
	}

	public void Write(float value)
	{
		int position = buffer.Length();
		buffer.SetLength(buffer.Length() + 4);
		ByteConverter2.dvav(buffer.GetBuffer(), position, ByteConverter2.SingleToUInt32Bits(value));
	}

	public void Write(float[] values)
	{
		int position = buffer.Length();
		buffer.SetLength(buffer.Length() + 4 * values.Length);
		for (int i = 0; i < values.Length; i++)
		{
			ByteConverter2.dvav(buffer.GetBuffer(), position, ByteConverter2.SingleToUInt32Bits(values[i]));
			position += 4;
		}
	}

	public void Write(IntView values)
	{
		int position = buffer.Length();
		buffer.SetLength(buffer.Length() + 4 * values.GetLength());
		for (int i = 0; i < values.GetLength(); i++)
		{
			ByteConverter2.dvav(buffer.GetBuffer(), position, (uint)values[i]);
			position += 4;
		}
	}

	public void Write(IntStack values)
	{
		Write(values.bwvz, values.bwwa());
	}

	public void Write(int[] values)
	{
		Write(values, values.Length);
	}

	public void Write(int[] values, int count)
	{
		int position = buffer.Length();
		buffer.SetLength(buffer.Length() + 4 * count);
		for (int i = 0; i < count; i++)
		{
			ByteConverter2.dvav(buffer.GetBuffer(), position, (uint)values[i]);
			position += 4;
		}
	}

	public void Write(int value)
	{
		Write((uint)value);
	}

	public void Write(byte[] bytes, int count)
	{
		Write(bytes.AsSpan(), 0, count);
	}

	/// <summary>
	/// The buffer array is fetched only after SetLength, so the slice at position has room for
	/// count bytes.
	/// </summary>
	public void Write(Span<byte> bytes, int start, int count)
	{
		int position = buffer.Length();
		buffer.SetLength(buffer.Length() + count);
		Span<byte> span = bytes.Slice(start, count);
		Span<byte> span2 = buffer.GetBuffer().AsSpan();
		span.CopyTo(span2.Slice(position));
	}

	public void Reset()
	{
		buffer.Clear();
		reservedBytes = 0L;
	}

	public void SetLength(int length)
	{
		buffer.SetLength(length);
	}

	/// <summary>
	/// Returns false if a section is already open or bitCapacity is not positive. Capacity rounds
	/// up to whole bytes, so 20 bits reserve 3. With a length prefix, 8 placeholder bytes go before
	/// the data so the varint can be written later.
	/// </summary>
	public bool BeginBits(int bitCapacity, bool withLengthPrefix)
	{
		if (IsBitMode())
		{
			return false;
		}
		if (bitCapacity <= 0)
		{
			return false;
		}
		lengthPrefixed = withLengthPrefix;
		int byteCapacity = (bitCapacity + 7) / 8;
		reservedBytes = byteCapacity;
		int start = buffer.Length();
		if (withLengthPrefix)
		{
			start += 8;
		}
		buffer.SetLength(start + byteCapacity);
		ByteCursor cursor = new ByteCursor(GetBuffer(), start);
		bitSink = new BitSink(cursor);
		return true;
	}

	public void EndBits()
	{
		if (!IsBitMode())
		{
			return;
		}
		// Rounds the sink's dvng value up to whole bytes, as (n + 7) / 8.
		long byteCount = (bitSink.dvng() + 7L) / 8L;
		if (lengthPrefixed)
		{
			// Example: length 10 before BeginBits(20, true) gives data start 18 and length 21.
			// With 2 bytes used, start is 21 - 11 = 10 and the one-byte varint goes at 10. The
			// data moves from 18 to 11, reservedBytes grows by 7 to 10, and the length ends at 21
			// - 10 + 2 = 13.
			int start = (int)(GetLength() - (reservedBytes + 8));
			BitWriter9 prefix = new BitWriter9();
			ResidualCoder.WriteVarint((ulong)byteCount, prefix);
			int prefixLength = prefix.GetLength();
			int destinationIndex = start + prefixLength;
			int dataStart = start + 8;
			System.Array.Copy(GetBuffer(), dataStart, GetBuffer(), destinationIndex, byteCount);
			System.Array.Copy(prefix.buffer.GetBuffer(), 0, GetBuffer(), start, prefixLength);
			reservedBytes += 8 - prefixLength;
		}
		buffer.SetLength((int)(buffer.Length() - reservedBytes + byteCount));
		reservedBytes = 0L;
	}

	public bool WriteBits(int bitCount, uint value)
	{
		if (!IsBitMode())
		{
			return false;
		}
		bitSink.dvnf(value, bitCount);
		return true;
	}

	public bool IsBitMode()
	{
		return reservedBytes > 0;
	}

	/// <summary>
	/// Buffer.BlockCopy counts in bytes, so start and count are byte offsets into values.data, not
	/// element indexes.
	/// </summary>
	internal void Write(IntView values, int start, int count)
	{
		int position = buffer.Length();
		buffer.SetLength(buffer.Length() + count);
		Buffer.BlockCopy(values.data, start, buffer.GetBuffer(), position, count);
	}

	internal void Write(IntView values, int count)
	{
		Write(values, 0, count);
	}

	public BitSink GetBitSink()
	{
		return bitSink;
	}

	public int GetLength()
	{
		return buffer.Length();
	}

	public byte[] GetBuffer()
	{
		return buffer.GetBuffer();
	}
}
