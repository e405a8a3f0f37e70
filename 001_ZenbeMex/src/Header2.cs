/*
 * Reads a header of a signature, an entry count and three further 16-bit fields from a stream. It
 * writes back the signature, the count and three values derived from the count. IsValid accepts
 * exactly two signature values and a positive entry count.
 */
using System;

internal sealed class Header2
{
	public Header2()
	{
	}

	public static Header2 Read(EndianBinaryReader src)
	{
		Header2 metafileHeader = new Header2();
		// The fields are read in a fixed order: signature, entry count, checksum, version,
		// reserved.
		metafileHeader.Signature(src.ReadInt32());
		metafileHeader.EntryCount(src.ReadUInt16());
		metafileHeader.SetChecksum(src.ReadUInt16());
		metafileHeader.SetVersion(src.ReadUInt16());
		metafileHeader.SetReserved(src.ReadUInt16());

		return metafileHeader;
	}

	public void Write(RecordWriter5 dest)
	{
		dest.dtei(Signature());
		dest.dtek(EntryCount());
		// expo is the largest power of two not above the count. For 11 entries expo is 3, bounds1
		// is 8·16 = 128 and bounds2 is 176 − 128 = 48.
		int expo = (int)Math.Floor(Math.Log(EntryCount(), 2)); //exponent
		int bounds1 = (int)Math.Pow(2, expo) * 16;
		int bounds2 = EntryCount() * 16 - bounds1;
		// The derived values replace the checksum, version and reserved fields read by Read; those
		// three are not written.
		dest.dtek(bounds1);
		dest.dtek(expo);
		dest.dtek(bounds2);
	}

	public int Signature()
	{
		return signature;
	}

	public void Signature(int value)
	{
		signature = value;
	}

	public ushort EntryCount()
	{
		return entryCount;
	}

	public void EntryCount(ushort value)
	{
		entryCount = value;
	}

	public bool IsValid()
	{
		return (Signature() == 0x00010000 || Signature() == 0x4F54544F) &&
			EntryCount() > 0;
	}

	internal ushort Version()
	{
		return version;
	}

	private void SetVersion(ushort value)
	{
		version = value;
	}

	internal ushort Checksum()
	{
		return checksum;
	}

	private void SetChecksum(ushort value)
	{
		checksum = value;
	}

	internal ushort Reserved()
	{
		return reserved;
	}

	private void SetReserved(ushort value)
	{
		reserved = value;
	}

	int signature;
	ushort entryCount;
	ushort version;
	ushort checksum;
	ushort reserved;
}
