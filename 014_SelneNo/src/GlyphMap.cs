/*
 * Builds a lookup from 16-bit values to indices out of big-endian data through two reader handlers
 * given to the base dispatcher. One reads a count followed by that many values, each mapped to its
 * position. The other reads (start, end, first index) ranges.
 */
using System.Runtime.CompilerServices;

internal sealed class GlyphMap : MessageDispatcher
{
	internal GlyphMap(long offset, long end)
		: base(offset, end, StringTable.GetString(1522870801))
	{
		RegisterHandlers();
	}

	internal GlyphMap(long offset)
		: base(offset, StringTable.GetString(1522870801))
	{
		RegisterHandlers();
	}

	public int GetItemCount()
	{
		return itemCount;
	}

	[SpecialName]
	protected override string GetDisplayName()
	{
		return StringTable.GetString(1522870801);
	}

	public bool Contains(ValueObjectBase l)
	{
		return entries.ContainsKey(l);
	}

	public int IndexOf(ValueObjectBase l)
	{
		return FindIndex(l);
	}

	public int GetKeyCount()
	{
		return entries.Keys.Count;
	}

	private void RegisterHandlers()
	{
		SetFirstHandler(ReadIndexedEntries);
		SetSecondHandler(ReadRangeEntries);
	}

	private void ReadIndexedEntries(BigEndianReader5 a)
	{
		int num = a.ReadUInt16();
		for (int i = 0; i < num; i++)
		{
			ushort num2 = a.ReadUInt16();
			AddEntry(new UIntValue(num2), i);
		}
	}

	private void ReadRangeEntries(BigEndianReader5 a)
	{
		int num = a.ReadUInt16();
		for (int i = 0; i < num; i++)
		{
			uint num2 = a.ReadUInt16();
			uint num3 = a.ReadUInt16();
			uint num4 = a.ReadUInt16();
			for (uint num5 = num2; num5 < num3 + 1; num5++)
			{
				// End is inclusive: range 10..12 with first index 5 maps 10 to 5, 11 to 6 and 12
				// to 7.
				AddEntry(new UIntValue(num5), (int)(num4 + num5 - num2));
			}
		}
	}
}
