/*
 * Parses a header buffer. The version must be 20480 or 65536, and only 65536 is followed by
 * thirteen more ushort fields after Reserved. Afterwards the buffer length must equal
 * reader.afrw(), and any mismatch throws InvalidOperationException. The two extra-flag setters
 * also write their value back into the stored bytes.
 */
using System;
internal sealed class PsdHeader : StreamResourceBase
{
	public int Version;
	public ushort Reserved;
	public ushort Rows;
	public ushort Columns;
	public ushort Planes;
	public ushort Bits;
	public ushort Compression;
	public ushort Pitch;
	public ushort Alignment;
	public ushort Stride;
	public ushort Resolution;
	public ushort Scale;
	public ushort Extent;
	private ushort extraFlagsA;
	private ushort extraFlagsB;
	public PsdHeader(byte[] buf)
		: base(FourCcTags.KnownTag06, buf)
	{
		BigEndianReader5 reader = new BigEndianReader5(buf);
		Version = reader.afry();
		if (Version != 20480 && Version != 65536)
		{
			throw new InvalidOperationException(string.Format(StringTable.DecodeString(2109475743), Version, 20480, 65536));
		}
		Reserved = reader.atyd();
		if (Version == 65536)
		{
			Rows = reader.atyd();
			Columns = reader.atyd();
			Planes = reader.atyd();
			Bits = reader.atyd();
			Compression = reader.atyd();
			Pitch = reader.atyd();
			Alignment = reader.atyd();
			Stride = reader.atyd();
			Resolution = reader.atyd();
			Scale = reader.atyd();
			extraFlagsA = reader.atyd();
			extraFlagsB = reader.atyd();
			Extent = reader.atyd();
		}
		if (buf.Length != reader.afrw())
		{
			throw new InvalidOperationException(StringTable.DecodeString(2109475830));
		}
	}
	public ushort ExtraFlagsA()
	{
		return extraFlagsA;
	}
	public void ExtraFlagsA(ushort value)
	{
		// 26 and 28 are these fields' positions if Version takes four bytes and each earlier
		// ushort takes two: 4 + 2 + 10 × 2 = 26.
		WriteValues(26, value);
		extraFlagsA = value;
	}
	public ushort ExtraFlagsB()
	{
		return extraFlagsB;
	}
	public void ExtraFlagsB(ushort value)
	{
		WriteValues(28, value);
		extraFlagsB = value;
	}
}
