using System;
using System.IO;

/// <summary>
/// Reads values from a font stream
/// </summary>
internal sealed class TrueTypeReader
{
	private readonly Stream stream;
	private readonly ByteConverter converter;
	private readonly byte[] buffer2 = new byte[2];
	private readonly byte[] buffer4 = new byte[4];
	private readonly byte[] buffer8 = new byte[8];

	public TrueTypeReader(Stream stream)
	{
		this.stream = stream;
		converter = new ByteConverter(true);
	}

	/// <summary>
	/// Mac dates count seconds from this UTC epoch.
	/// </summary>
	private static DateTime epoch = new DateTime(1904, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Gets the position in the stream
	/// </summary>
	public long GetPosition()
	{
		return stream.Position;
	}

	/// <summary>
	/// Seeks to a specific place in the stream
	/// </summary>
	/// <param name="offset">offset position</param>
	public void SetPosition(long offset)
	{
		stream.Seek(offset, SeekOrigin.Begin);
	}

	/// <summary>
	/// Reads a arbitrary size chunk from the stream
	/// </summary>
	public byte[] ReadBytesAt(long offset, uint length)
	{
		stream.Seek(offset, SeekOrigin.Begin);
		// Checked before the array is allocated, so a length past the end throws without
		// allocating.
		EnsureAvailable(length);
		byte[] result = new byte[length];
		stream.Read(result, 0, result.Length);
		return result;
	}

	/// <summary>
	/// Reads a single byte from the stream
	/// </summary>
	public byte ReadUInt8()
	{
		// At end of stream ReadByte gives -1, which this cast turns into 255.
		return (byte) stream.ReadByte();
	}

	/// <summary>
	/// Reads a unsigned 16 bit integer from the stream
	/// </summary>
	public ushort ReadUInt16()
	{
		stream.Read(buffer2, 0, 2);
		return converter.ReadUInt16(buffer2);
	}

	/// <summary>
	/// Reads a signed 16 bit integer from the stream
	/// </summary>
	public short ReadInt16()
	{
		stream.Read(buffer2, 0, 2);
		return converter.ReadInt16(buffer2);
	}

	/// <summary>
	/// Reads a unsigned 32 bit integer from the stream
	/// </summary>
	public uint ReadUInt32()
	{
		stream.Read(buffer4, 0, 4);
		return converter.ReadUInt32(buffer4);
	}

	/// <summary>
	/// Reads a float from a stream
	/// </summary>
	/// <returns>A float</returns>
	public float ReadSingle()
	{
		stream.Read(buffer4, 0, 4);
		return converter.ReadInt32(buffer4) / 65536f;
	}

	/// <summary>
	/// Reads a LongDateTime as microsoft structures it
	/// </summary>
	/// <returns>A date and time</returns>
	public DateTime ReadMacDate()
	{
		stream.Read(buffer8, 0, 8);
		long ticks = converter.ReadInt64(buffer8);
		// The stored value is a count of seconds. A count beyond the DateTime range makes
		// AddSeconds throw ArgumentOutOfRangeException.
		return epoch.AddSeconds(ticks);
	}

	/// <summary>
	/// Reads a tag from a stream
	/// </summary>
	/// <returns>A string of four chars</returns>
	public string ReadTag()
	{
		char[] chars = new char[4];
		// Each byte becomes one char directly, with no text encoding, so the tag is always four
		// chars.
		chars[0] = (char) ReadUInt8();
		chars[1] = (char) ReadUInt8();
		chars[2] = (char) ReadUInt8();
		chars[3] = (char) ReadUInt8();
		return new string(chars);
	}

	/// <summary>
	/// Read count * 4 bytes from the file and returns them as a uint array
	/// </summary>
	/// <returns>uint array</returns>
	public uint[] ReadUInt32Array(uint count)
	{
		// The product is taken as long so a large count cannot wrap: 1,073,741,824 * 4 is
		// 4,294,967,296, which would be 0 as a uint.
		EnsureAvailable((long) count * 4);
		uint[] values = new uint[count];
		for (int i = 0; i < values.Length; ++i)
			values[i] = ReadUInt32();
		return values;
	}

	private void EnsureAvailable(long byteCount)
	{
		long remaining = stream.Length - stream.Position;
		// Remaining is negative when the position is past the end, and then any read is refused.
		if (remaining < 0 || byteCount > remaining)
			throw new EndOfStreamException();
	}
}
