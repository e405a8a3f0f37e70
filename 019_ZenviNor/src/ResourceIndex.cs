/*
 * Locates a resource context by type key during construction and lazily builds a cached
 * name-to-SampleTable map.
 */
using System;
using System.Collections.Generic;

internal sealed class ResourceIndex : ObjectDescriptor
{
	private Dictionary<string, SampleTable> resourceMap;

	private ResourceContext foundItem;

	private string foundKey;

	public ResourceIndex(ResourceContext a, string b)
		: base(a, b)
	{
		// Stops at the first entry whose type key matches one of three strings; if none matches,
		// foundItem and foundKey stay null.
		foreach (TaggedValue c in GetContext().bxwq())
		{
			var text = c.dokl.GetTypeKey();
			if (text == ResourceStrings2.GetString(-923325973) || text == ResourceStrings2.GetString(-923363736) || text == ResourceStrings2.GetString(-923363772))
			{
				SetFoundItem(c.dokl);
				SetFoundKey(c.dokk);
			}
			if (GetFoundItem() != null)
			{
				break;
			}
		}
		// The formatter is initialized whether or not a match was found.
		InitializeFormatter(ResourceStrings2.GetString(-923363755));
	}

	public ResourceContext GetFoundItem()
	{
		return foundItem;
	}

	private void SetFoundItem(ResourceContext value)
	{
		foundItem = value;
	}

	public string GetFoundKey()
	{
		return foundKey;
	}

	private void SetFoundKey(string value)
	{
		foundKey = value;
	}

	public Dictionary<string, SampleTable> BuildResourceMap()
	{
		// The map is built once; later calls return the same dictionary, including an empty one
		// when no entries matched.
		if (resourceMap != null)
		{
			return resourceMap;
		}
		List<TaggedValue> source = GetContext().bxws();
		Predicate<TaggedValue> predicate = g => g.dokl.GetTypeKey() == ResourceStrings2.GetString(-923363683);
		List<TaggedValue> list = source.FindAll(predicate);
		resourceMap = new Dictionary<string, SampleTable>(list.Count);
		foreach (TaggedValue item in list)
		{
			// A duplicate key makes Dictionary.Add throw ArgumentException, and a resolver that is
			// not a SampleTable throws InvalidCastException.
			resourceMap.Add(item.dokk, (SampleTable)item.dokl.GetResolver());
		}
		return resourceMap;
	}
}
