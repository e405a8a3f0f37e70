/*
 * Parses a big-endian record whose raw bytes are kept by the base class under a fixed
 * four-character code. The leading Int32 must be 20480 or 65536, and only 65536 is followed by
 * thirteen more 16-bit fields after Flags. The two checksum setters write through to those bytes,
 * so the fields and the data stay in step.
 */
using System;

internal sealed class ImageHeader7 : EntryWriter4
{
	public int Version;

	public ushort Flags;

	public ushort TableOffset;

	public ushort TableSize;

	public ushort RecordCount;

	public ushort RecordSize;

	public ushort GridColumns;

	public ushort GridRows;

	public ushort OriginX;

	public ushort OriginY;

	public ushort ScaleX;

	public ushort ScaleY;

	public ushort Trailer;

	private ushort _checksumLow;

	private ushort _checksumHigh;

	public ImageHeader7(byte[] data)
	: base(FourCharCodes.KnownFourCc06, data)
	{
		var reader = new BigEndianReader2(data);
		Version = reader.ReadInt32();
		if (Version != 20480 && Version != 65536)
		{
			throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923715384), Version, 20480, 65536));
		}

		Flags = reader.ReadUInt16();

		if (Version == 65536)
		{
			TableOffset = reader.ReadUInt16();
			TableSize = reader.ReadUInt16();
			RecordCount = reader.ReadUInt16(); 
			RecordSize = reader.ReadUInt16();
			GridColumns = reader.ReadUInt16();
			GridRows = reader.ReadUInt16();
			OriginX = reader.ReadUInt16();
			OriginY = reader.ReadUInt16();
			ScaleX = reader.ReadUInt16();
			ScaleY = reader.ReadUInt16();
			_checksumLow = reader.ReadUInt16();
			_checksumHigh = reader.ReadUInt16();
			Trailer = reader.ReadUInt16();
		}

		// The input must be consumed exactly: 6 bytes for version 20480 and 32 for version 65536
		// (4 + 2 + 13 × 2); any other length throws.
		if (data.Length != reader.GetPosition())
		{
			throw new InvalidOperationException(ResourceStrings2.GetString(-923715487));
		}
	}

	public ushort GetChecksumLow()
	{
		return _checksumLow;
	}

	public void SetChecksumLow(ushort value)
	{
		// Offset 26 is where the low checksum was read: 4 + 2 + 10 × 2.
		WriteWideRange(26, value);
		_checksumLow = value;
	}

	public ushort GetChecksumHigh()
	{
		return _checksumHigh;
	}

	public void SetChecksumHigh(ushort value)
	{
		WriteWideRange(28, value);
		_checksumHigh = value;
	}
}
