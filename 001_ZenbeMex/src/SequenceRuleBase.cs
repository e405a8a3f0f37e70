/*
 * Computes the 1-based position of the first item among the items that Finder matches, counted
 * from the start or from the end. FindMatching builds a two-section query: any paragraph, then a
 * list item whose channel is derived from the item's numbering style. ToChannelKind maps the six
 * supported styles and throws for any other.
 */
using System;
using System.Collections.Generic;

internal abstract class SequenceRuleBase : SequenceBase
{
	protected SequenceRuleBase(FontMetrics2 metrics, ChildItem item, TableDataSet data) : base(metrics, item, data)
	{
	}

	protected int PositionOf(bool fromEnd)
	{
		IList<ChildItem> items = this.Items();
		if (items.Count == 0)
		{
			return 0;
		}
		ChildItem first = items[0];
		IList<ChildItem> matches = this.FindMatching(first);
		// Returns 0 when there are no items, no matches, or when first is not found among the
		// matches by reference.
		if (matches.Count == 0)
		{
			return 0;
		}
		for (int i = 0; i < matches.Count; i++)
		{
			if (object.ReferenceEquals(matches[i], first))
			{
				if (!fromEnd)
				{
					return i + 1;
				}
				// With 5 matches and first at index 1, the position is 2 counted from the start
				// and 4 counted from the end.
				return matches.Count - i;
			}
		}
		return 0;
	}

	private IList<ChildItem> FindMatching(ChildItem item)
	{
		TableDataSet data = new TableDataSet();
		data.SetSections(new CodeKind[]
		{
			CodeKind.Paragraph,
			CodeKind.ListItem
		});
		data.SetFlags(new bool[]
		{
			false,
			true
		});
		data.SetTables(new ChannelKind[]
		{
			ChannelKind.Any,
			ToChannelKind(item.Style())
		});
		data.SetCounts(new int[]
		{
			1,
			1
		});
		data.SetLengths(new int[]
		{
			1,
			1
		});
		data.SetOffsets(new int[2]);
		return this.Finder.FindAll(data, item);
	}

	private static ChannelKind ToChannelKind(StyleKind style)
	{
		switch (style)
		{
		case StyleKind.UpperLetter:
			return ChannelKind.UpperLetter;
		case StyleKind.LowerRoman:
			return ChannelKind.LowerRoman;
		case StyleKind.Ordinal:
			return ChannelKind.Ordinal;
		case StyleKind.LowerLetter:
			return ChannelKind.LowerLetter;
		case StyleKind.Arabic:
			return ChannelKind.Arabic;
		case StyleKind.UpperRoman:
			return ChannelKind.UpperRoman;
		default:
			throw new InvalidOperationException(StringTable.Get(1247161874));
		}
	}
}
