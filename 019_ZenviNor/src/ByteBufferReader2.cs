/*
 * Reads big-endian numbers, raw bytes, one-byte strings and timestamps from a byte array. Every
 * read method takes an optional offset that ResolveOffset checks against the array length. A null
 * offset means the current position. After each read, the position moves past the bytes consumed,
 * so calls made with null offsets walk through the buffer in sequence, while an explicit offset
 * jumps there first.
 */
using System;

internal sealed class ByteBufferReader2
{
	private byte[] data;

	/// <summary>
	/// The next byte to read, always kept within the array length by ResolveOffset.
	/// </summary>
	private uint position;

	public ByteBufferReader2(byte[] data)
	{
		this.data = data;
		position = 0u;
	}

	public uint GetPosition()
	{
		return position;
	}

	public uint GetLength()
	{
		return (uint)data.Length;
	}

	public void SetPosition(uint offset)
	{
		position = ResolveOffset(offset, 0u);
	}

	public object ReadValue(FieldType type, uint offset, bool flag)
	{
		switch (type)
		{
		case FieldType.SByte:
			return ReadSByte(offset);
		case FieldType.Byte:
			return ReadByte(offset);
		case FieldType.Short:
			return ReadInt16(offset);
		case FieldType.UShort:
			return ReadUInt16(offset);
		case FieldType.UInt24:
			return ReadUInt24(offset);
		case FieldType.Integer:
			return ReadInt32(offset);
		case FieldType.UInteger:
			return ReadUInt32(offset);
		case FieldType.Fixed:
			return ReadFixed16(offset);
		case FieldType.Char:
			return ReadChar(offset);
		case FieldType.DateTime:
			return ReadDateTime(offset);
		default:
		{
			// For any other type, the value from GetBytesPerPixel is the number of raw bytes
			// copied out.
			uint num = PixelFormatConverter3.GetBytesPerPixel(type);
			position = ResolveOffset(offset, num);
			byte[] array = new byte[num];
			Array.Copy(data, position, array, 0L, num);
			position += num;
			return array;
		}
		}
	}

	public byte[] ReadBytes(uint offset, uint length)
	{
		// A zero length changes the meaning of the arguments: the first argument becomes the
		// length, read from the current position, so ReadBytes(4, 0) returns the next 4 bytes.
		if (length == 0)
		{
			length = offset;
			offset = position;
		}
		position = ResolveOffset(offset, length);
		byte[] array = new byte[length];
		Array.Copy(data, position, array, 0L, length);
		position += length;
		return array;
	}

	public byte ReadByte(uint? offset)
	{
		position = ResolveOffset(offset, 1u);
		byte result = data[position];
		position++;
		return result;
	}

	public ushort ReadUInt16(uint? offset)
	{
		position = ResolveOffset(offset, 2u);
		byte c = data[position];
		byte c2 = data[position + 1];
		// Most significant byte first, so bytes 0x12 0x34 give 0x1234.
		ushort result = (ushort)((c << 8) + c2);
		position += 2u;
		return result;
	}

	public uint ReadUInt24(uint? offset)
	{
		position = ResolveOffset(offset, 3u);
		byte c = data[position];
		byte c2 = data[position + 1];
		byte c3 = data[position + 2];
		uint result = (uint)((c << 16) + (c2 << 8) + c3);
		position += 3u;
		return result;
	}

	public uint ReadUInt32(uint? offset)
	{
		position = ResolveOffset(offset, 4u);
		byte c = data[position];
		byte c2 = data[position + 1];
		byte c3 = data[position + 2];
		byte c4 = data[position + 3];
		uint result = (uint)((c << 24) + (c2 << 16) + (c3 << 8) + c4);
		position += 4u;
		return result;
	}

	public ulong ReadUInt64(uint? offset)
	{
		position = ResolveOffset(offset, 8u);
		byte c = data[position];
		byte c2 = data[position + 1];
		byte c3 = data[position + 2];
		byte c4 = data[position + 3];
		byte c5 = data[position + 4];
		byte c6 = data[position + 5];
		byte c7 = data[position + 6];
		byte c8 = data[position + 7];
		ulong result = (ulong)(((long)c << 56) + ((long)c2 << 48) + ((long)c3 << 40) + ((long)c4 << 32) + ((long)c5 << 24) + (c6 << 16) + (c7 << 8) + c8);
		position += 8u;
		return result;
	}

	public sbyte ReadSByte(uint? offset)
	{
		return (sbyte)ReadByte(offset);
	}

	public short ReadInt16(uint? offset)
	{
		return (short)ReadUInt16(offset);
	}

	public int ReadInt24(uint? offset)
	{
		return (int)ReadUInt24(offset);
	}

	public int ReadInt32(uint? offset)
	{
		return (int)ReadUInt32(offset);
	}

	public long ReadInt64(uint? offset)
	{
		return (long)ReadUInt64(offset);
	}

	public double ReadFixed16(uint? offset)
	{
		// Signed 16.16 fixed point, divided by 65536 and rounded up to five decimals, so a raw
		// value of 98304 gives 1.5.
		return System.Math.Ceiling(ReadInt32(offset) / 65536.0 * 100000.0) / 100000.0;
	}

	public string ReadString(uint offset, uint length)
	{
		position = ResolveOffset(offset, length);
		string result = string.Empty;
		for (uint num = 0u; num < length; num++)
		{
			// Each byte becomes the char with the same numeric code, with no text decoding.
			result += System.Convert.ToChar(data[position + num]);
		}
		position += length;
		return result;
	}

	public char ReadChar(uint? offset)
	{
		return ReadString(ResolveOffset(offset, 0u), 1u)[0];
	}

	public System.DateTime ReadDateTime(uint? offset)
	{
		position = ResolveOffset(offset, 8u);
		// Only the last four of the eight checked bytes are read as seconds, and this call leaves
		// the position just past all eight bytes.
		uint durationInSeconds = ReadUInt32(position + 4);
		System.DateTime result = new System.DateTime(1970, 1, 1);
		// The seconds are turned into milliseconds and shifted by a fixed constant from the epoch
		// the code builds. The current local time-zone offset is then added to the result.
		System.DateTime timeInMinSec = result.AddMilliseconds((long)durationInSeconds * 1000L - 2077545600000L);
		return timeInMinSec.Add(System.TimeZone.CurrentTimeZone.GetUtcOffset(timeInMinSec));
	}

	/// <summary>
	/// Returns the given offset, or the current position when the offset is null, but only if
	/// length more bytes fit. A length of 0 lets the offset equal the array length.
	/// </summary>
	private uint ResolveOffset(uint? offset, uint length)
	{
		if (offset.HasValue)
		{
			uint? num = offset + length;
			if (num.GetValueOrDefault() <= data.Length && num.HasValue)
			{
				return offset.Value;
			}
		}
		else if (position + length <= data.Length)
		{
			return position;
		}
		throw new Exception(ResourceStrings2.GetString(-923528033));
	}
}
