/*
 * Keeps the ushort values read through IndexReader: WriteValues passes fmj to the reader's d, then
 * replaces the list with IndexReader.d's result.
 */
using System.Collections.Generic;

internal sealed class ValueList : IndexReader
{
	private List<ushort> values = new List<ushort>();

	internal ValueList(long l, long l2)
		: base(l, l2)
	{
	}

	public int GetCount()
	{
		return values.Count;
	}

	public ushort[] ToUShortArray()
	{
		return values.ToArray();
	}

	internal override void WriteValues(DataReader dy)
	{
		dy.d(fmj);
		values = IndexReader.d(dy);
	}
}
