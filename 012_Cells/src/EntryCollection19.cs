/*
 * Keeps an ordered list of NamePair2 entries keyed by two names, both compared without regard to
 * case. Each entry's position serves as its index.
 */
using System.Collections;

internal sealed class EntryCollection19 : CollectionBase
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public NamePair2 this[int index]
	{
		get
		{
			return (NamePair2)base.InnerList[index];
		}
	}

	/// <summary>
	/// A linear scan returns the index of an existing match. Otherwise the new pair is appended,
	/// and its index is Count - 1.
	/// </summary>
	internal int IndexOfOrAdd(string primary, string secondary)
	{
		for (int i = 0; i < base.Count; i++)
		{
			NamePair2 entry = (NamePair2)base.InnerList[i];
			if (string.Compare(primary, entry.GetPrimary(), ignoreCase: true) == 0 && string.Compare(secondary, entry.GetSecondary(), ignoreCase: true) == 0)
			{
				return i;
			}
		}
		NamePair2 value = new NamePair2(primary, secondary);
		base.InnerList.Add(value);
		return base.Count - 1;
	}

	/// <summary>
	/// On a match, the existing entry's Value stays as it was. The text is stored only on a newly
	/// added pair.
	/// </summary>
	internal int IndexOfOrAddWithValue(string primary, string secondary, string text)
	{
		for (int i = 0; i < base.Count; i++)
		{
			NamePair2 entry = (NamePair2)base.InnerList[i];
			if (string.Compare(primary, entry.GetPrimary(), ignoreCase: true) == 0 && string.Compare(secondary, entry.GetSecondary(), ignoreCase: true) == 0)
			{
				return i;
			}
		}
		NamePair2 value = new NamePair2(primary, secondary);
		value.Value = text;
		base.InnerList.Add(value);
		return base.Count - 1;
	}

	/// <summary>
	/// Rebuilds this list from new NamePair2 copies of the source's entries. Clear runs first, so
	/// passing this same collection leaves it empty.
	/// </summary>
	internal void CopyFrom(EntryCollection19 source)
	{
		Clear();
		int i = 0;
		while (i < source.Count)
		{
			NamePair2 entry = (NamePair2)source.InnerList[i];
			NamePair2 value = new NamePair2(entry.GetPrimary(), entry.GetSecondary(), entry.Value);
			base.InnerList.Add(value);
			i++;
		}
	}

	internal int IndexOfEntry(NamePair2 entry)
	{
		return base.InnerList.IndexOf(entry);
	}
}
