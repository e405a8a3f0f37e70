/*
 * Extends the base bitmap header with eight more fields read from bytes 40 to 63. When the data is
 * shorter than 64 bytes, all eight stay zero.
 */
using System;

internal sealed class HeaderInfo : BitmapInfoHeader
{
	private int flags;

	private int totalLength;

	private int colorsUsed;

	private int colorsImportant;

	private int pitch;

	private int offset;

	private int length;

	private int checksum;

	internal HeaderInfo(byte[] data) : base(data)
	{
		bool flag = data.Length >= 64;
		if (flag)
		{
			// BitConverter uses the machine's byte order. Flags is read as unsigned, but the total
			// length and the color counts are signed 16-bit, so values above 32767 come back
			// negative.
			this.SetFlags((int)BitConverter.ToUInt16(data, 40));
			this.SetTotalLength((int)BitConverter.ToInt16(data, 42));
			this.SetColorsUsed((int)BitConverter.ToInt16(data, 44));
			this.SetColorsImportant((int)BitConverter.ToInt16(data, 46));
			this.SetPitch(BitConverter.ToInt32(data, 48));
			this.SetOffset(BitConverter.ToInt32(data, 52));
			this.SetLength(BitConverter.ToInt32(data, 56));
			this.SetChecksum(BitConverter.ToInt32(data, 60));
		}
	}

	public int GetFlags()
	{
		return this.flags;
	}

	private void SetFlags(int value)
	{
		this.flags = value;
	}

	/// <summary>
	/// Returns the 16-bit total length from byte 42, not the 32-bit value that Length returns from
	/// byte 56.
	/// </summary>
	public int GetLength()
	{
		return this.totalLength;
	}

	private void SetTotalLength(int value)
	{
		this.totalLength = value;
	}

	public int ColorsUsed()
	{
		return this.colorsUsed;
	}

	private void SetColorsUsed(int value)
	{
		this.colorsUsed = value;
	}

	public int ColorsImportant()
	{
		return this.colorsImportant;
	}

	private void SetColorsImportant(int value)
	{
		this.colorsImportant = value;
	}

	public int Pitch()
	{
		return this.pitch;
	}

	private void SetPitch(int value)
	{
		this.pitch = value;
	}

	public int Offset()
	{
		return this.offset;
	}

	private void SetOffset(int value)
	{
		this.offset = value;
	}

	public int Length()
	{
		return this.length;
	}

	private void SetLength(int value)
	{
		this.length = value;
	}

	public int Checksum()
	{
		return this.checksum;
	}

	private void SetChecksum(int value)
	{
		this.checksum = value;
	}
}
