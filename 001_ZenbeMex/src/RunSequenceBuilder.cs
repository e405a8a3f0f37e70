/*
 * Collects numeric entries of three kinds (single values, start–end ranges and a secondary kind),
 * each optionally wrapped with an offset, and renders them as Runs. Adding goes through AddItem,
 * which drops an item equal to the last one and can fold a single value into a following range, so
 * the list is already compacted before BuildRuns. Rendering writes item separators, range
 * separators and offset prefixes through RunCollector. The three static FontProperties set afgc,
 * afgd or both, and GetMarker chooses among them from the two flags.
 */
using ZenbeMex;
using System;
using System.Collections.Generic;

internal sealed partial class RunSequenceBuilder
{
	private sealed partial class DualFormatEntry : RunEntry
	{
		private readonly int bphq;

		private readonly int bphr;

		private bool bphs;

		private bool bpht;

		private readonly bool bphu;

		private readonly bool bphv;

		internal DualFormatEntry(bool first, bool second, int start, int end)
		{
			// The flags go to bphw and bphx here and are also kept in the read-only bphu and bphv.
			// TryMerge later calls bphw and bphx again with a single entry's flags.
			bphw(first);
			bphx(second);
			bphu = first;
			bphv = second;
			bphq = start;
			bphr = end;
		}
	}

	private sealed partial class OffsetEntry : IRunItem
	{
		private readonly int bpic;

		private readonly RunEntry bpid;

		internal OffsetEntry(int offset, RunEntry entry)
		{
			bpic = offset;
			bpid = entry;
		}

		/// <summary>
		/// Mixes the offset from bpie() with the wrapped entry's hash, multiplied by 397, so equal
		/// entries with different offsets hash differently.
		/// </summary>
		public override int GetHashCode()
		{
			return bpie() * 397 ^ bpid.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (this == obj)
			{
				return true;
			}
			// Requires the exact OffsetEntry type before the comparison through bpie.
			if (obj.GetType() != typeof(OffsetEntry))
			{
				return false;
			}
			return bpie((OffsetEntry)obj);
		}
	}

	private abstract partial class RunEntry : IRunItem
	{
	}

	private interface IRunItem
	{
		/// <summary>
		/// Gives the underlying entry whether the item is a bare entry or an OffsetEntry, so entry
		/// comparisons ignore offsets.
		/// </summary>
		RunEntry aaoe();
	}

	private sealed partial class RunCollector
	{
		private readonly DocumentBase bpif;

		private readonly List<Run> bpig = new List<Run>();

		internal RunCollector(DocumentBase document)
		{
			bpif = document;
		}
	}

	private sealed partial class SecondaryFormatEntry : RunEntry
	{
		private readonly int bpii;

		private readonly bool bpij;

		private readonly bool bpik;

		internal SecondaryFormatEntry(bool first, bool second, int value)
		{
			bpij = first;
			bpik = second;
			bpii = value;
		}

		public override int GetHashCode()
		{
			return bpil();
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (this == obj)
			{
				return true;
			}
			if (obj.GetType() != GetType())
			{
				return false;
			}
			return bpil((SecondaryFormatEntry)obj);
		}
	}

	private sealed partial class PrimaryFormatEntry : RunEntry
	{
		private readonly int bpio;

		private readonly bool bpip;

		private readonly bool bpiq;

		internal PrimaryFormatEntry(bool first, bool second, int value)
		{
			bpip = first;
			bpiq = second;
			bpio = value;
		}

		public override int GetHashCode()
		{
			return bpir();
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (this == obj)
			{
				return true;
			}
			if (obj.GetType() != GetType())
			{
				return false;
			}
			return bpir((PrimaryFormatEntry)obj);
		}
	}

	private readonly NodeRange range;

	private readonly List<IRunItem> items = new List<IRunItem>();

	private readonly DocumentBase document;

	private static readonly FontProperties firstFormat;

	private static readonly FontProperties secondFormat;

	private static readonly FontProperties bothFormat;

	internal RunSequenceBuilder(NodeRange range)
	{
		this.range = range;
		document = range.GetDocument();
	}

	static RunSequenceBuilder()
	{
		FontProperties first = new FontProperties();
		first.afgc(BoolValueWrapper.dhmb);
		firstFormat = first;
		FontProperties second = new FontProperties();
		second.afgd(BoolValueWrapper.dhmb);
		secondFormat = second;
		FontProperties both = new FontProperties();
		both.afgc(BoolValueWrapper.dhmb);
		both.afgd(BoolValueWrapper.dhmb);
		bothFormat = both;
	}

	internal NodeRange GetOwner()
	{
		return range;
	}

	/// <summary>
	/// Note the parameter order: this method takes offset then range separator, while AppendItems
	/// takes range then offset; the call below maps them by name.
	/// </summary>
	internal IList<Run> BuildRuns(DocumentBase document, bool allowPlaceholder, string itemSeparator, string offsetSeparator, string rangeSeparator)
	{
		if (allowPlaceholder && HasManyDistinctItems())
		{
			return CreatePlaceholderRuns(document);
		}
		RunCollector collector = new RunCollector(document);
		AppendItems(collector, items, itemSeparator, rangeSeparator, offsetSeparator);
		return collector.bpih();
	}

	/// <summary>
	/// Fewer than five items never count as many. Otherwise the method counts adjacent pairs that
	/// are equal or that pair a single value with a secondary entry of the same number, in either
	/// order. It returns true when items minus those matches is at least 5. For example, 6 items
	/// with 2 matching pairs give 4, which is false.
	/// </summary>
	private bool HasManyDistinctItems()
	{
		if (items.Count < 5)
		{
			return false;
		}
		RunEntry previous = items[0].aaoe();
		int similar = 0;
		for (int i = 1; i < items.Count; i++)
		{
			RunEntry current = items[i].aaoe();
			if (current.Equals(previous) || IsMatchingPair(current, previous) || IsMatchingPair(previous, current))
			{
				similar++;
			}
			previous = current;
		}
		return items.Count - similar >= 5;
	}

	private static bool IsMatchingPair(RunEntry first, RunEntry second)
	{
		PrimaryFormatEntry primary = first as PrimaryFormatEntry;
		SecondaryFormatEntry secondary = second as SecondaryFormatEntry;
		if (primary == null || secondary == null)
		{
			return false;
		}
		return primary.bpir() == secondary.bpil();
	}

	private static IList<Run> CreatePlaceholderRuns(DocumentBase document)
	{
		return new List<Run> { new Run(document, StringTable2.Lookup(-2077226063)) };
	}

	/// <summary>
	/// Every item but the first is preceded by itemSeparator. A range writes start, rangeSeparator,
	/// end, and both numbers get the same offset prefix. A secondary entry is preceded by a fixed
	/// text in firstFormat. An entry of any other type writes only the separator.
	/// </summary>
	private static void AppendItems(RunCollector collector, IList<IRunItem> entries, string itemSeparator, string rangeSeparator, string offsetSeparator)
	{
		for (int i = 0; i < entries.Count; i++)
		{
			IRunItem item = entries[i];
			OffsetEntry offsetEntry = item as OffsetEntry;
			RunEntry entry = item.aaoe();
			if (i != 0)
			{
				collector.bpih(itemSeparator);
			}
			PrimaryFormatEntry primary = entry as PrimaryFormatEntry;
			if (primary != null)
			{
				AppendNumber(collector, offsetEntry, offsetSeparator, primary.bpir(), primary.bpis(), primary.bpit());
				continue;
			}
			DualFormatEntry dual = entry as DualFormatEntry;
			if (dual != null)
			{
				AppendNumber(collector, offsetEntry, offsetSeparator, dual.bphw(), dual.bphy(), dual.bphz());
				collector.bpih(rangeSeparator);
				AppendNumber(collector, offsetEntry, offsetSeparator, dual.bphx(), dual.bpia(), dual.bpib());
				continue;
			}
			SecondaryFormatEntry secondary = entry as SecondaryFormatEntry;
			if (secondary != null)
			{
				collector.bpih(StringTable2.Lookup(-2076806091), firstFormat);
				AppendNumber(collector, offsetEntry, offsetSeparator, secondary.bpil(), secondary.bpim(), secondary.bpin());
			}
		}
	}

	private static void AppendNumber(RunCollector collector, OffsetEntry offset, string separator, int value, bool first, bool second)
	{
		string text = FormatNumber(offset, separator, value);
		collector.bpih(text, first, second);
	}

	/// <summary>
	/// With offset 3, separator ":" and value 12 the result is "3:12"; without an offset it is
	/// "12".
	/// </summary>
	private static string FormatNumber(OffsetEntry offset, string separator, int value)
	{
		if (offset == null)
		{
			return value.ToString();
		}
		return offset.bpie().ToString() + separator + value.ToString();
	}

	internal void AddPrimary(bool first, bool second, int value, int offset)
	{
		AddEntry(new PrimaryFormatEntry(first, second, value), offset);
	}

	internal void AddRange(bool first, bool second, int start, int end, int offset)
	{
		AddEntry(new DualFormatEntry(first, second, start, end), offset);
	}

	internal void AddSecondary(bool first, bool second, int value, int offset)
	{
		AddEntry(new SecondaryFormatEntry(first, second, value), offset);
	}

	/// <summary>
	/// int.MinValue means no offset, so that value can never be recorded as a real offset.
	/// </summary>
	private void AddEntry(RunEntry entry, int offset)
	{
		if (offset == int.MinValue)
		{
			AddItem(entry);
			return;
		}
		AddItem(new OffsetEntry(offset, entry));
	}

	/// <summary>
	/// Items are re-added as the same instances, through AddItem, so the first of them can be
	/// dropped or merged against this builder's last item.
	/// </summary>
	internal void AddAll(RunSequenceBuilder other)
	{
		foreach (IRunItem item in other.items)
		{
			AddItem(item);
		}
	}

	private void AddItem(IRunItem item)
	{
		IRunItem last = items.Count == 0 ? null : items[items.Count - 1];
		if (last != null)
		{
			if (last.Equals(item))
			{
				return;
			}
			if (TryMerge(last, item))
			{
				return;
			}
		}
		items.Add(item);
	}

	/// <summary>
	/// Folds a single value into the range that follows when the value equals the range's bphw().
	/// Offsets block the merge only when both items carry offsets that differ. For example, a
	/// single 4 followed by a range 4–9 leaves just the range, carrying the single entry's flags.
	/// The range takes the last slot together with its own offset wrapper, if it has one.
	/// </summary>
	private bool TryMerge(IRunItem previous, IRunItem next)
	{
		PrimaryFormatEntry primary = previous.aaoe() as PrimaryFormatEntry;
		if (primary == null)
		{
			return false;
		}
		DualFormatEntry dual = next.aaoe() as DualFormatEntry;
		if (dual == null)
		{
			return false;
		}
		if (primary.bpir() != dual.bphw())
		{
			return false;
		}
		OffsetEntry previousOffset = previous as OffsetEntry;
		OffsetEntry nextOffset = next as OffsetEntry;
		if (previousOffset != null && nextOffset != null && previousOffset.bpie() != nextOffset.bpie())
		{
			return false;
		}
		dual.bphw(primary.bpis());
		dual.bphx(primary.bpit());
		items[items.Count - 1] = next;
		return true;
	}

	/// <summary>
	/// Uses non-short-circuit &amp; on the flags and returns null when neither flag is set.
	/// </summary>
	protected static FontProperties GetMarker(bool first, bool second)
	{
		if (first & second)
		{
			return bothFormat;
		}
		if (first)
		{
			return firstFormat;
		}
		if (second)
		{
			return secondFormat;
		}
		return null;
	}
}
