/*
 * Serves names and lookup records from two lists treated as one index range: indexes below the
 * entry-index count go to the entry indexes, and the rest go to the spans, offset by that count.
 * Count returns the combined length. Records from entry indexes start at offset 0, while span
 * records are shifted by the caller's edge.
 */
using System.Collections.Generic;

internal sealed class FontNameSource : NameProvider2
{
	private readonly List<EntryIndex> entryIndexes;

	private readonly List<TextSpan> spans;

	internal FontNameSource(List<EntryIndex> indexes, List<TextSpan> spanList)
	{
		entryIndexes = indexes;
		spans = spanList;
	}

	protected override string GetName(int index)
	{
		if (index < entryIndexes.Count)
		{
			return entryIndexes[index].GetName();
		}
		// With 3 entry indexes, index 5 reads spans[2].
		return spans[index - entryIndexes.Count].GetName();
	}

	protected override NameLookupResult FindRecord(int index, string fileName, int edge, int position, string startText)
	{
		if (index < entryIndexes.Count)
		{
			TextSpan span = entryIndexes[index].FindEntry(fileName);
			return new NameLookupResult(span.GetSize(), span.GetCount(), 0, position, startText);
		}
		TextSpan span2 = spans[index - entryIndexes.Count];
		// A span's size is added to edge, and edge is also passed as the record's start.
		return new NameLookupResult(edge + span2.GetSize(), span2.GetCount(), edge, position, startText);
	}

	protected override NameLookupResult GetFirstRecord(SettingsRecord settings, int index)
	{
		// There is no span fallback here, so index must be below the entry-index count.
		EntryIndex entryIndex = entryIndexes[index];
		if (entryIndex.GetEntries().Count == 0)
		{
			// An entry index with no entries yields null rather than a record.
			return null;
		}
		TextSpan span = entryIndex.GetEntries()[0];
		return new NameLookupResult(span.GetSize(), span.GetCount(), 0, settings.Version, settings.Author);
	}

	protected override int Count()
	{
		return entryIndexes.Count + spans.Count;
	}
}
