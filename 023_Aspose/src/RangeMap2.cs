/// <summary>
/// Maps codes to glyph numbers through ranges read from a DataReader, where each range has a start
/// code, an end code and a starting glyph. GetOffset looks up a single code. VisitFormula walks
/// every code of every range to build a FormulaResult.
/// </summary>
internal sealed class RangeMap2 : CellValue
{
	private RangeEntry[] ranges;

	internal RangeMap2(ushort majorType, ushort minorType, CellContext context)
		: base(majorType, minorType, context)
	{
	}

	internal override void VisitSheetRecord(DataReader reader)
	{
		// The first two values are read and discarded. The third is the range count, and count
		// triples follow it.
		reader.iaa();
		reader.iaa();
		uint count = reader.iaa();
		System.Collections.Generic.List<RangeEntry> entries = new System.Collections.Generic.List<RangeEntry>();
		for (uint i = 0; i < count; i++)
		{
			RangeEntry entry = new RangeEntry();
			entry.StartCode = reader.iaa();
			entry.EndCode = reader.iaa();
			entry.StartGlyph = reader.iaa();
			entries.Add(entry);
		}
		ranges = entries.ToArray();
		base.VisitSheetRecord(reader);
	}

	public override int GetOffset(int code)
	{
		for (int i = 0; i < ranges.Length; i++)
		{
			if (code >= ranges[i].StartCode && code <= ranges[i].EndCode)
			{
				// For a range 65..90 that starts at glyph 10, code 67 gives 10 + 67 - 65 = 12.
				return (int)((ulong)ranges[i].StartGlyph + (ulong)code - (ulong)ranges[i].StartCode);
			}
			// A range starting above the code ends the search, so ranges are taken to be ascending
			// and an unmatched code returns 0.
			if (code < ranges[i].EndCode && code < ranges[i].StartCode)
			{
				break;
			}
		}
		return 0;
	}

	internal override FormulaResult VisitFormula(FormulaRecord record)
	{
		int i;
		uint code;
		FormulaResult result = new FormulaResult(((CmapTable2)(object)GetContext()).HasSubtables());
		for (i = 0; i < ranges.Length; i++)
		{
			for (code = ranges[i].StartCode; code <= ranges[i].EndCode; code++)
			{
				int glyph = (int)(ranges[i].StartGlyph + code - ranges[i].StartCode);
				IndexedOffset offset = record.d(glyph);
				Bounds bounds = new Bounds((int)code, glyph, offset.Index, offset.Adjust);
				result.d(bounds);
				if (bounds.Top() == 0)
				{
					result.v(bounds);
				}
			}
		}
		return result;
	}

	private sealed class RangeEntry
	{
		public uint StartCode;

		public uint EndCode;

		public uint StartGlyph;
	}
}
