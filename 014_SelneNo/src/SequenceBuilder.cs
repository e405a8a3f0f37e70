/*
 * Parses an OptionList into entries split at Separator items. Each entry holds up to four lengths
 * in order, a tag built from a DataFormula item and a flag set by FlagKeyword. Create is the only
 * way to build one, and GetEntries exposes the parsed list.
 */
using System.Collections.Generic;

internal sealed class SequenceBuilder : ValueNodeBase
{
	private bool isTerminated;
	private IList<SequenceBuilder.SequenceEntry> entries = new List<SequenceBuilder.SequenceEntry>();

	private SequenceBuilder(ValueBase value) : base(value)
	{
		OptionList values = (OptionList)(object)value;
		SequenceEntry entry = new SequenceEntry();
		int position = 0;
		foreach (ValueBase item in values)
		{
			// A Terminator stops parsing at once: isTerminated is set and the entry in progress is
			// not added.
			if (ReferenceEquals(item, ValueCatalog.StandardProperties.Terminator))
			{
				isTerminated = true;
				return;
			}
			if (ReferenceEquals(item, ValueCatalog.StandardProperties.Separator))
			{
				// A Separator closes the current entry and restarts slot counting, so "a b, c"
				// gives entries (a, b) and (c).
				GetEntries().Add(entry);
				entry = new SequenceEntry();
				position = 0;
			}
			else if (ReferenceEquals(item, ValueCatalog.StandardProperties.FlagKeyword))
			{
				entry.SetHasFlag(true);
			}
			else if (item is DataFormula)
			{
				entry.SetTag(ColorOwner.Create(item));
			}
			else
			{
				// Plain values fill slots by position; a fifth or later value only advances
				// position and is dropped, so "1 2 3 4 5" keeps four.
				if (position == 0)
				{
					entry.SetFirstValue(CssLength.FromCssValueOrKeyword(item));
				}
				else if (position == 1)
				{
					entry.SetSecondValue(CssLength.FromCssValueOrKeyword(item));
				}
				else if (position == 2)
				{
					entry.SetThirdValue(CssLength.FromCssValueOrKeyword(item));
				}
				else if (position == 3)
				{
					entry.SetFourthValue(CssLength.FromCssValueOrKeyword(item));
				}
				position++;
			}
		}
		// The last entry is added even when empty, so an empty list yields one entry.
		GetEntries().Add(entry);
	}

	internal static SequenceBuilder Create(ValueBase value)
	{
		return new SequenceBuilder(value);
	}

	public bool IsTerminated()
	{
		return isTerminated;
	}

	public IList<SequenceBuilder.SequenceEntry> GetEntries()
	{
		return entries;
	}

	public sealed class SequenceEntry
	{
		private SizedStyleKey firstValue;
		private SizedStyleKey secondValue;
		private SizedStyleKey thirdValue;
		private SizedStyleKey fourthValue;
		private ColorOwner tag;
		private bool hasFlag;

		public SizedStyleKey GetFirstValue()
		{
			return firstValue;
		}

		internal void SetFirstValue(SizedStyleKey value)
		{
			firstValue = value;
		}

		public SizedStyleKey GetSecondValue()
		{
			return secondValue;
		}

		internal void SetSecondValue(SizedStyleKey value)
		{
			secondValue = value;
		}

		public SizedStyleKey GetThirdValue()
		{
			return thirdValue;
		}

		internal void SetThirdValue(SizedStyleKey value)
		{
			thirdValue = value;
		}

		public SizedStyleKey GetFourthValue()
		{
			return fourthValue;
		}

		internal void SetFourthValue(SizedStyleKey value)
		{
			fourthValue = value;
		}

		public ColorOwner GetTag()
		{
			return tag;
		}

		internal void SetTag(ColorOwner value)
		{
			tag = value;
		}

		public bool GetHasFlag()
		{
			return hasFlag;
		}

		internal void SetHasFlag(bool value)
		{
			hasFlag = value;
		}
	}
}
