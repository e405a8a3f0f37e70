/*
 * Stores frame parameters behind getters and setters that accept any value. WriteTo writes them to
 * a stream in one fixed big-endian order.
 */
using System;

[Tag]
internal sealed class FrameHeader2
{
	/// <summary>
	/// Height and width are 16-bit signed, so neither can hold a value above 32767.
	/// </summary>
	private short height;

	private short width;

	private int precision;

	private int lineCount;

	private int interval;

	private int componentCount;

	private int restartInterval;

	private bool progressive;

	private bool hierarchical;

	public short GetHeight()
	{
		return height;
	}

	public void SetHeight(short value)
	{
		height = value;
	}

	public short GetWidth()
	{
		return width;
	}

	public void SetWidth(short value)
	{
		width = value;
	}

	public int GetPrecision()
	{
		return precision;
	}

	public void SetPrecision(int value)
	{
		precision = value;
	}

	public int GetLineCount()
	{
		return lineCount;
	}

	public void SetLineCount(int value)
	{
		lineCount = value;
	}

	public int GetInterval()
	{
		return interval;
	}

	public void SetInterval(int value)
	{
		interval = value;
	}

	public int GetComponentCount()
	{
		return componentCount;
	}

	public void SetComponentCount(int value)
	{
		componentCount = value;
	}

	public int GetRestartInterval()
	{
		return restartInterval;
	}

	public void SetRestartInterval(int value)
	{
		restartInterval = value;
	}

	public bool GetProgressive()
	{
		return progressive;
	}

	public void SetProgressive(bool value)
	{
		progressive = value;
	}

	public bool GetHierarchical()
	{
		return hierarchical;
	}

	public void SetHierarchical(bool value)
	{
		hierarchical = value;
	}

	/// <summary>
	/// Writes 26 bytes: height and width as 2-byte big-endian values, then five 4-byte big-endian
	/// ints, then one byte per flag. A reader must take the fields back in exactly this order.
	/// </summary>
	public void WriteTo(SelneNo.StreamContainer stream, int offset)
	{
		// A null stream is rejected before anything is written, so no partial header is produced.
		if (stream == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312891004));
		}
		stream.Write(ByteOrderConverter.Int16ToBigEndianBytes((short)GetHeight()));
		stream.Write(ByteOrderConverter.Int16ToBigEndianBytes((short)GetWidth()));
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetPrecision()));
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetLineCount()));
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetInterval()));
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetComponentCount()));
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetRestartInterval()));
		// Each flag takes a single byte, 1 for true and 0 for false.
		stream.WriteByte((byte)(GetProgressive() ? 1 : 0));
		stream.WriteByte((byte)(GetHierarchical() ? 1 : 0));
	}
}
