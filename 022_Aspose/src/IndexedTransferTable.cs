/*
 * Reads count pairs of one unsigned and one signed 16-bit value from data, alternating, and
 * returns them by index, clamping reads past the end to the last entry.
 */
using System;

internal sealed class IndexedTransferTable : StreamResourceBase
{
	public int Count;

	private ushort[] unsignedValues;

	private short[] signedValues;

	public IndexedTransferTable(int count, byte[] data)
		: base(FourCcTags.KnownTag05, data)
	{
		// A count below one is rejected, which guarantees a last entry exists for the clamping
		// readers.
		if (count <= 0)
		{
			throw new ArgumentException(StringTable.DecodeString(2109486309));
		}
		BigEndianReader5 reader = new BigEndianReader5(data);
		Count = count;
		unsignedValues = new ushort[count];
		signedValues = new short[count];
		for (int i = 0; i < count; i++)
		{
			unsignedValues[i] = reader.atyd();
			signedValues[i] = reader.atye();
		}
	}

	public ushort ReadUnsignedAt(int index)
	{
		// Index 7 in a 5-entry table returns entry 4; negative indexes are not clamped.
		if (index < Count)
		{
			return unsignedValues[index];
		}
		return unsignedValues[Count - 1];
	}

	public short ReadSignedAt(int index)
	{
		if (index < Count)
		{
			return signedValues[index];
		}
		return signedValues[Count - 1];
	}
}
