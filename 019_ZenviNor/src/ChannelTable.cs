using System;

[StringValue]
internal sealed class ChannelTable : BinaryBlockRecord {
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ChannelTable"/> class.
	/// </summary>
	public ChannelTable() {
		// Layout is 4 header bytes then four 10-byte entries: 4 + 4 × 10 = 44.
		byte[] buff = new byte[44];
		SetData(buff);
		// Each default entry puts 100 at a different byte, offset 1, 3, 5 and 7 for entries 0 to
		// 3.
		SetEntry(0, new byte[] {
			0,
			100,
			0,
			0,
			0,
			0,
			0,
			0,
			0,
			0
		});
		SetEntry(1, new byte[] {
			0,
			0,
			0,
			100,
			0,
			0,
			0,
			0,
			0,
			0
		});
		SetEntry(2, new byte[] {
			0,
			0,
			0,
			0,
			0,
			100,
			0,
			0,
			0,
			0
		});
		SetEntry(3, new byte[] {
			0,
			0,
			0,
			0,
			0,
			0,
			0,
			100,
			0,
			0
		});
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ChannelTable"/> class.
	/// </summary>
	public ChannelTable(byte[] buffer) {
		SetData(buffer);
	}
	
	public override int GetSize()
	{
		return 1835628658;
	}

	/// <summary>
	/// Returns the data length, or 0 when no data is set.
	/// </summary>
	public override int GetCrc()
	{
		int length = 0;
		if (GetData() != null) {
			length += GetData().Length;
		}
		return length;
	}

	public override int GetFlags()
	{
		return 4;
	}

	/// <summary>
	/// Gets the 16-bit value at the start of the data.
	/// </summary>
	/// <returns>The leading value.</returns>
	public short GetShort() {
		return BigEndianConverter.ReadInt16BigEndian(GetData(), 0);
	}
	
	/// <summary>
	/// Sets the 16-bit value at the start of the data.
	/// </summary>
	/// <param name="value">The leading value.</param>
	public void SetShort(short value) {
		BigEndianConverter.Int16ToBigEndianBytes(value).CopyTo(GetData(), 0);
	}
	
	/// <summary>
	/// Gets the flag stored after the leading value.
	/// </summary>
	/// <returns>True if the flag is set, otherwise false.</returns>
	public bool GetFlag() {
		return Convert.ToBoolean(BigEndianConverter.ReadInt16BigEndian(GetData(), 2));
	}
	
	/// <summary>
	/// Sets the flag stored after the leading value.
	/// </summary>
	/// <param name="value">True to set the flag, otherwise false.</param>
	public void SetFlag(bool value) {
		BigEndianConverter.Int16ToBigEndianBytes(Convert.ToInt16(value)).CopyTo(GetData(), 2);
	}
	
	/// <summary>
	/// Gets the value of the speicified channel.
	/// </summary>
	/// <param name="index">The channel's index.</param>
	/// <returns>The channel's value.</returns>
	public byte[] GetEntry(int index) {
		ValidateIndex(index);
		byte[] item = new byte[10];
		// Entry index i starts at byte 4 + 10 × i, e.g. entry 3 spans bytes 34 to 43.
		Array.Copy(GetData(), 4 + 10 * index, item, 0, 10);
		return item;
	}
	
	/// <summary>
	/// Sets the value of the speicified channel.
	/// </summary>
	/// <param name="index">The channel's index.</param>
	/// <param name="value">The channel's value.</param>
	public void SetEntry(int index, byte[] value) {
		ValidateIndex(index);
		Array.Copy(value, 0, GetData(), 4 + 10 * index, 10);
	}
	
	/// <summary>
	/// Only the upper bound is checked; the maximum valid index is 3.
	/// </summary>
	private static void ValidateIndex(int value) {
		if (value > 3)
			throw new FormatException("Argument can't be more than 4.");
	}
}
