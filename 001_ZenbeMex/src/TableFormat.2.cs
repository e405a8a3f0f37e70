/*
 * Reads and writes a binary table that starts with a zero UInt16, a record count, and one 8-byte
 * header per record pointing at a body by its offset from the table start. Read parses the
 * headers, then CreateFormat picks one record by a fixed priority and builds the matching
 * subclass. WriteTo emits the same layout from BuildRecords. BuildGlyphMap turns the shared
 * indexMap of code and index pairs into a StyleMap over a given glyph count.
 */
using System;
using System.Collections.Generic;

internal abstract class TableFormat : ByteSerializer2
{
	/// <summary>
	/// In BuildGlyphMap, afnv gives the code and afnu the glyph index of each pair. The field is
	/// public and can be replaced through SetIndexMap.
	/// </summary>
	public IndexedList2<int> indexMap;

	protected readonly int mbrRow;

	protected abstract TabStop2[] BuildRecords();

	public abstract bool IsValid();

	protected TableFormat(IndexedList2<int> similarDepth, int mbrRow)
	{
		indexMap = similarDepth;
		this.mbrRow = mbrRow;
	}

	public static TableFormat Read(EndianBinaryReader input)
	{
		// Any leading value other than zero stops reading with InvalidOperationException.
		if (input.ReadUInt16() != 0)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076915333));
		}
		int arg = input.ReadUInt16();
		VersionInfo[] mbrRows = ReadRecordHeaders(input, arg);
		return CreateFormat(input, mbrRows);
	}

	private static VersionInfo[] ReadRecordHeaders(EndianBinaryReader input, int cbtRecords)
	{
		// Offsets are relative to the table start, which is four bytes back from here after the
		// two UInt16 values. A table at 100 with an offset of 20 gives a target of 120.
		long position = input.BaseStream.Position - 4;
		VersionInfo[] array = new VersionInfo[cbtRecords];
		for (int i = 0; i < cbtRecords; i++)
		{
			int eqvCol = input.ReadUInt16();
			int arg = input.ReadUInt16();
			int num = input.ReadInt32();
			long position2 = input.BaseStream.Position;
			long target = position + num;
			// Peeks at the first UInt16 of the body, then restores the position so the next header
			// reads correctly. That value is passed third to VersionInfo.
			input.BaseStream.Position = target;
			int eqvMask = input.ReadUInt16();
			input.BaseStream.Position = position2;
			array[i] = new VersionInfo(eqvCol, arg, eqvMask, target);
		}
		return array;
	}

	private static TableFormat CreateFormat(EndianBinaryReader source, VersionInfo[] mbrRows)
	{
		// Records are tried in a fixed order and the first match wins: major 3, minor 10 and
		// revision 12; then 3/0/4; then 3/1/4; then major 0 with revision 4 and any minor; then
		// major 3 with revision 2 and any minor. If none matches, InvalidOperationException is
		// thrown.
		VersionInfo record = FindRecord(mbrRows, 3, 10, 12);
		if (record != null)
		{
			clh clh = clh.asme(source, record);
			return new fya(clh.falb(), clh.fala());
		}
		record = FindRecord(mbrRows, 3, 0, 4);
		if (record != null)
		{
			CaseEntry entry = CaseEntry.cgsn(source, record);
			return new ConditionalCase(entry.falb(), entry.fala(), record.GetMajor(), record.GetMinor());
		}
		record = FindRecord(mbrRows, 3, 1, 4);
		if (record != null)
		{
			CaseEntry entry2 = CaseEntry.cgsn(source, record);
			return new ConditionalCase(entry2.falb(), entry2.fala(), record.GetMajor(), record.GetMinor());
		}
		record = FindRecord(mbrRows, 0, 4);
		if (record != null)
		{
			CaseEntry entry3 = CaseEntry.cgsn(source, record);
			// The last two cases pass a fixed 3 and 1 instead of the record's own major and minor.
			return new ConditionalCase(entry3.falb(), entry3.fala(), 3, 1);
		}
		record = FindRecord(mbrRows, 3, 2);
		if (record != null)
		{
			qol qol = qol.dqnd(source, record);
			return new ConditionalCase(qol.falb(), qol.fala(), 3, 1);
		}
		throw new InvalidOperationException(StringTable2.Lookup(-2076915298));
	}

	private static VersionInfo FindRecord(VersionInfo[] mbrRows, int eqvType, int filterType, int eqvSubtype)
	{
		foreach (VersionInfo record in mbrRows)
		{
			if (record.GetMajor() == eqvType && record.GetMinor() == filterType && record.GetRevision() == eqvSubtype)
			{
				return record;
			}
		}
		return null;
	}

	/// <summary>
	/// Ignores the minor value and matches on major and revision only.
	/// </summary>
	private static VersionInfo FindRecord(VersionInfo[] mbrRows, int matchType, int filterType)
	{
		foreach (VersionInfo record in mbrRows)
		{
			if (record.GetMajor() == matchType && record.GetRevision() == filterType)
			{
				return record;
			}
		}
		return null;
	}

	public StyleMap BuildGlyphMap(GlyphMetrics2 refersTo, HybridSlots origBoundaries, int refersToCount)
	{
		// Registers one entry per glyph. With origBoundaries, the slot's two values fill the last
		// two arguments; otherwise the metrics' two values fill both pairs.
		StyleMap styleMap = new StyleMap(refersToCount);
		for (int i = 0; i < refersToCount; i++)
		{
			isg metrics = refersTo.cvmv(i);
			GlyphEntry entry;
			if (origBoundaries != null)
			{
				Slot slot = origBoundaries.GetSlot(i);
				entry = new GlyphEntry(i, metrics.cbvw(), metrics.cbvx(), slot.esxe, slot.esxf);
			}
			else
			{
				entry = new GlyphEntry(i, metrics.cbvw(), metrics.cbvx(), metrics.cbvw(), metrics.cbvx());
			}
			styleMap.Register(entry);
		}
		// Entry 0 becomes the default, and code 65535 is aliased to glyph 0.
		styleMap.SetDefault(styleMap.GetByIndex(0));
		styleMap.Alias(65535, 0);
		for (int j = 0; j < indexMap.afoc(); j++)
		{
			int code = indexMap.afnv(j);
			int glyphIndex = indexMap.afnu(j);
			// Pairs whose glyph index falls outside 0 to refersToCount - 1 are skipped rather than
			// aliased.
			if (glyphIndex >= 0 && glyphIndex < refersToCount)
			{
				styleMap.Alias(code, glyphIndex);
			}
		}
		return styleMap;
	}

	public void SetIndexMap(IndexedList2<int> similarDepth)
	{
		indexMap = similarDepth;
	}

	internal override void WriteTo(RecordWriter5 writer)
	{
		// Bodies are serialized first so their lengths are known before the header offsets are
		// written.
		TabStop2[] array = BuildRecords();
		List<byte[]> list = new List<byte[]>();
		for (int i = 0; i < array.Length; i++)
		{
			list.Add(array[i].fakx());
		}
		writer.dtej(0);
		writer.dtej(array.Length);
		// The first body starts after the 4-byte table header and 8 bytes per record. Two records
		// with bodies of 10 and 30 bytes get offsets 20 and 30.
		int num = 4 + 8 * array.Length;
		for (int j = 0; j < array.Length; j++)
		{
			writer.dtej(array[j].fakz());
			writer.dtej(array[j].faky());
			writer.dtei((uint)num);
			num += list[j].Length;
		}
		for (int k = 0; k < array.Length; k++)
		{
			writer.dtei(list[k]);
		}
	}

	internal static VersionInfo[] ReadTableRecords(EndianBinaryReader input)
	{
		// Makes the same header check as Read, but returns the parsed headers without choosing a
		// format.
		if (input.ReadUInt16() != 0)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076915333));
		}
		int arg = input.ReadUInt16();
		return ReadRecordHeaders(input, arg);
	}
}
