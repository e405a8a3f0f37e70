/// <summary>
/// Holds a list of names next to a list of resource locators. Add appends a locator and its name to
/// both lists, while AddUnique appends only a name and skips duplicates. The two lists can
/// therefore differ in length and in order, and an index into one need not match the other. Both
/// indexers return null when out of range instead of throwing. Enumeration yields names or
/// locators, depending on the interface it is called through.
/// </summary>
internal sealed class NameEntryCollection : IStringList2, System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerable<IResourceLocator>
{
	private System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();

	private System.Collections.Generic.List<IResourceLocator> locators = new System.Collections.Generic.List<IResourceLocator>();

	public NameEntryCollection()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetLeadItem()
	{
		// Joins all names in order with the resource separator between them: three names give
		// name0, separator, name1, separator, name2.
		if (GetLength() == 0L)
		{
			return string.Empty;
		}
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.Append(names[0]);
		for (int i = 1; i < GetLength(); i++)
		{
			stringBuilder.Append(ResourceStrings2.GetString(-923333588));
			stringBuilder.Append(names[i]);
		}
		return stringBuilder.ToString();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public long GetLength()
	{
		return names.Count;
	}

	string IStringList2.this[int index]
	{
		get
		{
			if (index < 0 || index > names.Count - 1)
			{
				return null;
			}
			return names[index];
		}
	}

	[System.Runtime.CompilerServices.IndexerName("Locator")]
	public IResourceLocator this[int index]
	{
		get
		{
			if (index < 0 || index > locators.Count - 1)
			{
				return null;
			}
			return locators[index];
		}
	}

	public void AddItem(string name)
	{
		// Removes the first equal name and then the first locator whose GetName equals it. An
		// absent name changes nothing.
		int position = names.IndexOf(name);
		if (position != -1)
		{
			names.RemoveAt(position);
			int locatorPosition = locators.FindIndex(l => l.GetName() == name);
			if (locatorPosition != -1)
			{
				locators.RemoveAt(locatorPosition);
			}
		}
	}

	public void AddUnique(string name)
	{
		if (names.IndexOf(name) == -1)
		{
			names.Add(name);
		}
	}

	public void Add(IResourceLocator locator)
	{
		locators.Add(locator);
		names.Add(locator.GetName());
	}

	public bool ContainsMatch(RenderOptions4 options)
	{
		// Returns true at the first matching locator, and false for an empty list.
		foreach (IResourceLocator locator in locators)
		{
			if (locator.Matches(options))
			{
				return true;
			}
		}
		return false;
	}

	public System.Collections.Generic.IEnumerator<string> GetEnumerator()
	{
		return (System.Collections.Generic.IEnumerator<string>)names.GetEnumerator();
	}

	System.Collections.Generic.IEnumerator<IResourceLocator> System.Collections.Generic.IEnumerable<IResourceLocator>.GetEnumerator()
	{
		return (System.Collections.Generic.IEnumerator<IResourceLocator>)locators.GetEnumerator();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
