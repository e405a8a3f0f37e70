/// <summary>
/// Collects page resources in one SortedList per kind, keyed by each item's cached name, and later
/// writes them out. Every Add overload goes through AddEntry into the list that GetList picks.
/// AddAll then writes the non-empty lists in a fixed order of kinds, each as a named group of
/// name-to-id entries.
/// </summary>
internal sealed class ResourceRegistry
{
	private System.Collections.SortedList fonts = new System.Collections.SortedList();

	private System.Collections.SortedList patterns = new System.Collections.SortedList();

	private System.Collections.SortedList extGStates = new System.Collections.SortedList();

	private System.Collections.SortedList xObjects = new System.Collections.SortedList();

	private System.Collections.SortedList shadings = new System.Collections.SortedList();

	internal ResourceRegistry()
	{
	}

	[ToggleAttribute(true)]
	private System.Collections.SortedList GetList(Kind3 sourceType)
	{
		switch (sourceType)
		{
		case Kind3.Font:
			return fonts;
		case Kind3.Pattern:
			return patterns;
		case Kind3.ExtGState:
			return extGStates;
		case Kind3.XObject:
			return xObjects;
		case Kind3.Shading:
			return shadings;
		default:
			// A Kind3 value that has no list of its own raises an InvalidData error instead of
			// returning null.
			throw ErrorFactory.bwjh(ErrorKind.InvalidData, StringPool.Lookup(-187833982));
		}
	}

	internal void Add(FontResource a)
	{
		AddEntry(a, Kind3.Font);
	}

	internal void Add(BrushPatternBase a)
	{
		AddEntry(a, Kind3.Pattern);
	}

	internal void Add(TransparencyState a)
	{
		AddEntry(a, Kind3.ExtGState);
	}

	internal void Add(XObjectResource a)
	{
		AddEntry(a, Kind3.XObject);
	}

	internal void Add(ShadingPart a)
	{
		AddEntry(a, Kind3.Shading);
	}

	private void AddEntry(IdentifiedItem a, Kind3 b)
	{
		System.Collections.SortedList sortedList = GetList(b);
		// If the name is already present, the first item stays and a later item with the same
		// cached name is dropped without notice. SortedList.Add would throw on the duplicate key.
		if (!sortedList.Contains(a.GetCachedName()))
		{
			sortedList.Add(a.GetCachedName(), a);
		}
	}

	internal void AddAll(ITableWriter a)
	{
		WriteEntries(Kind3.Font, a);
		WriteEntries(Kind3.Shading, a);
		WriteEntries(Kind3.Pattern, a);
		WriteEntries(Kind3.ExtGState, a);
		WriteEntries(Kind3.XObject, a);
	}

	private void WriteEntries(Kind3 a, ITableWriter b)
	{
		System.Collections.SortedList sortedList = GetList(a);
		// A kind with no items writes nothing, not even its group header or the boew and boex
		// calls.
		if (sortedList.Count == 0)
		{
			return;
		}
		b.boet(StringPool.Lookup(-187744852) + ResourceRegistry2.GetResourceName(a));
		b.boew();
		// SortedList enumerates in key order, so entries come out sorted by cached name whatever
		// order they were added in.
		System.Collections.IEnumerator enumerator = sortedList.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				System.Collections.DictionaryEntry dictionaryEntry = (System.Collections.DictionaryEntry)enumerator.Current;
				IdentifiedItem item = (IdentifiedItem)dictionaryEntry.Value;
				b.boet(StringPool.Lookup(-187744852) + item.GetCachedName(), item.GetIdText());
			}
		}
		finally
		{
			System.IDisposable disposable;
			if ((disposable = enumerator as System.IDisposable) != null)
			{
				disposable.Dispose();
			}
		}
		b.boex();
	}
}
