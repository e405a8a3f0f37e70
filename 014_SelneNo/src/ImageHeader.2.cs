/*
 * Parses a big-endian binary header record and keeps both its decoded fields and the raw bytes in
 * the base writer. Two layouts are accepted: version 20480 holds only the version and flags, while
 * version 65536 adds thirteen more 16-bit fields. Two of those fields have setters that write the
 * new value back at its byte offset before updating the cached copy.
 */
using System;

internal sealed class ImageHeader : ResourceEntryWriter
{
	public int Version;

	public ushort Flags;

	public ushort Columns;

	public ushort Rows;

	public ushort LeftBound;

	public ushort TopBound;

	public ushort RightBound;

	public ushort BottomBound;

	public ushort Unit;

	public ushort Depth;

	public ushort Resolution;

	public ushort Compression;

	public ushort Extra;

	private ushort firstSetting;

	private ushort secondSetting;

	public ImageHeader(byte[] data)
		: base(FourCharCode.Tag06, data)
	{
		BigEndianReader4 reader = new BigEndianReader4(data);
		Version = reader.ReadInt32();
		// Any other version is rejected before reading further.
		if (Version != 20480 && Version != 65536)
		{
			throw new InvalidOperationException(string.Format(StringTable.GetString(1523052321), Version, 20480, 65536));
		}
		Flags = reader.ReadUInt16();
		// Layout for 65536: version at offset 0, flags at 4, then thirteen ushorts at 6 through
		// 30, so the record is 32 bytes.
		if (Version == 65536)
		{
			Columns = reader.ReadUInt16();
			Rows = reader.ReadUInt16();
			LeftBound = reader.ReadUInt16();
			TopBound = reader.ReadUInt16();
			RightBound = reader.ReadUInt16();
			BottomBound = reader.ReadUInt16();
			Unit = reader.ReadUInt16();
			Depth = reader.ReadUInt16();
			Resolution = reader.ReadUInt16();
			Compression = reader.ReadUInt16();
			firstSetting = reader.ReadUInt16();
			secondSetting = reader.ReadUInt16();
			Extra = reader.ReadUInt16();
		}
		// The whole array must be consumed: exactly 6 bytes for version 20480 and 32 for 65536;
		// trailing or short data throws.
		if (data.Length != reader.GetPosition())
		{
			throw new InvalidOperationException(StringTable.GetString(1523052510));
		}
	}

	public ushort GetFirstSetting()
	{
		return firstSetting;
	}

	public void SetFirstSetting(ushort value)
	{
		// Offset 26 is where the constructor read this field in the 65536 layout.
		WriteUShortField(26, value);
		firstSetting = value;
	}

	public ushort GetSecondSetting()
	{
		return secondSetting;
	}

	public void SetSecondSetting(ushort value)
	{
		// Offset 28 follows the first setting's two bytes.
		WriteUShortField(28, value);
		secondSetting = value;
	}
}
