/*
 * Keeps LayoutMetrics items in two int-keyed indexes. Register files an item in the secondary
 * index under its GetOriginX value. Link then exposes that item in the primary index under another
 * key and records that key as the item's position if the position is still 0. Primary lookups fall
 * back to alternative keys gathered from the provider list, and the OrDefault variants fall back
 * to a settable default item.
 */
using System.Collections.Generic;

internal sealed class EntryIndex
{
	public EntryIndex()
	{
	}

	public LayoutMetrics FindItem(int key)
	{
		// A null entry counts as a miss and starts the alternative-key search.
		LayoutMetrics item = this.primaryIndex[key];
		LayoutMetrics result;
		if (item != null)
		{
			result = item;
		}
		else
		{
			// Alternatives from every provider are collected before any lookup, and the first
			// alternative with a non-null entry wins, so the order of providers decides which item
			// is returned.
			IndexList alternatives = this.CollectAlternatives(key);
			for (int i = 0; i < alternatives.vju(); i++)
			{
				item = this.primaryIndex[alternatives[i]];
				if (item != null)
				{
					return item;
				}
			}
			result = null;
		}
		return result;
	}

	public LayoutMetrics FindItemOrDefault(int key)
	{
		LayoutMetrics item = this.FindItem(key);
		if (item != null)
		{
			return item;
		}
		return this.GetDefaultItem();
	}

	public bool ContainsKey(int key)
	{
		// This check includes alternatives, so it can be true even when the primary index has no
		// entry under the key itself.
		return this.HasItem(key, true);
	}

	public bool HasItem(int key, bool searchAlternatives)
	{
		LayoutMetrics item;
		if (searchAlternatives)
		{
			item = this.FindItem(key);
		}
		else
		{
			item = this.primaryIndex[key];
		}
		return item != null;
	}

	private IndexList CollectAlternatives(int key)
	{
		IndexList alternatives = new IndexList();
		foreach (ActionBase provider in this.providers)
		{
			// Each provider appends to the same list, in the order of the providers list.
			provider.__n40602825abf2d0adeb184a80(key, alternatives);
		}
		return alternatives;
	}

	public LayoutMetrics FindSecondary(int key)
	{
		return this.secondaryIndex[key];
	}

	public LayoutMetrics FindSecondaryOrDefault(int key)
	{
		LayoutMetrics item = this.FindSecondary(key);
		if (item == null)
		{
			return this.GetDefaultItem();
		}
		return item;
	}

	public void Register(LayoutMetrics item)
	{
		// Items are keyed by GetOriginX, so registering a second item with the same value replaces
		// the first.
		this.secondaryIndex[item.GetOriginX()] = item;
	}

	public void Link(int key, int secondaryKey)
	{
		// Register must already have filed an item under secondaryKey; a null result here would
		// throw on GetPosition.
		LayoutMetrics item = this.secondaryIndex[secondaryKey];
		this.primaryIndex[key] = item;
		// Position 0 means unset, so only the first Link for an item records its key; e.g. Link(5,
		// 9) then Link(7, 9) leaves position 5 while both keys map to the item.
		if (item.GetPosition() == 0)
		{
			item.SetPosition(key);
		}
	}

	public LayoutMetrics GetDefaultItem()
	{
		return this.defaultItem;
	}

	public void SetDefaultItem(LayoutMetrics item)
	{
		this.defaultItem = item;
	}

	public IntKeyDictionary<LayoutMetrics> GetSecondaryIndex()
	{
		return this.secondaryIndex;
	}

	public IntKeyDictionary<LayoutMetrics> GetPrimaryIndex()
	{
		return this.primaryIndex;
	}

	internal List<ActionBase> GetProviders()
	{
		return this.providers;
	}

	internal void SetProviders(List<ActionBase> providers)
	{
		this.providers = providers;
	}

	private LayoutMetrics defaultItem;

	private readonly IntKeyDictionary<LayoutMetrics> primaryIndex = new IntKeyDictionary<LayoutMetrics>();

	private readonly IntKeyDictionary<LayoutMetrics> secondaryIndex = new IntKeyDictionary<LayoutMetrics>();

	/// <summary>
	/// SetProviders replaces this list outright, and GetProviders returns the live list, not a
	/// copy.
	/// </summary>
	private List<ActionBase> providers = new List<ActionBase>();
}
