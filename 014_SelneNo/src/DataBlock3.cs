/*
 * Holds two byte arrays, an IndexedValue3 array, a uint array, a flag byte and a short count. Each
 * setter stores the reference or value as given, so callers share any array they pass in. Nothing
 * checks that count matches any array length.
 */
using SelneNo.FileFormats.Dds;
internal sealed class DataBlock3
{
	private byte[] primaryBytes;

	private byte[] secondaryBytes;

	private IndexedValue3[] items;

	private uint[] indices;

	private byte flag;

	private short count;

	public byte[] GetPrimaryBytes()
	{
		return primaryBytes;
	}

	public void SetPrimaryBytes(byte[] value)
	{
		primaryBytes = value;
	}

	public byte[] GetSecondaryBytes()
	{
		return secondaryBytes;
	}

	public void SetSecondaryBytes(byte[] value)
	{
		secondaryBytes = value;
	}

	public IndexedValue3[] GetItems()
	{
		return items;
	}

	public void SetItems(IndexedValue3[] value)
	{
		items = value;
	}

	public uint[] GetIndices()
	{
		return indices;
	}

	public void SetIndices(uint[] value)
	{
		indices = value;
	}

	public byte GetFlag()
	{
		return flag;
	}

	public void SetFlag(byte value)
	{
		flag = value;
	}

	public short GetCount()
	{
		return count;
	}

	public void SetCount(short value)
	{
		count = value;
	}
}
