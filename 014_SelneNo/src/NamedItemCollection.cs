using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A list, not a map: duplicate names are allowed and lookups scan it, returning the first match.
/// </summary>
internal sealed class NamedItemCollection : ICollection, IEnumerable
{
	List<NamedItemCollection.NamedItem> _xmpExtendedHeaders = new List<NamedItemCollection.NamedItem>();

	/// <summary>
	/// Adds an item with the given name and value
	/// </summary>
	/// <param name="key">Item name</param>
	/// <param name="part">Item value</param>
	public void Add(string key, FontFlags part)
	{
		// Does not check for an existing name; use the indexer to replace.
		Add(new NamedItem(key, part));
	}

	/// <summary>
	/// Removes the item with the given name
	/// </summary>
	/// <param name="key">Item name</param>
	public void Remove(string key)
	{
		// Removes only the first item with that name.
		var header = FindItem(key);
		if (header != null)
			_xmpExtendedHeaders.Remove(header);
	}

	/// <summary>
	/// Returns true if an item with the given name exists
	/// </summary>
	/// <param name="key">Item name</param>
	public bool Contains(string key)
	{
		return FindItem(key) != null;
	}

	/// <summary>
	/// Adds an item to the list
	/// </summary>
	private void Add(NamedItemCollection.NamedItem part)
	{
		this._xmpExtendedHeaders.Add(part);
	}

	/// <summary>
	/// Sets a new value for the given name 
	/// </summary>
	/// <param name="key">Item name</param>
	/// <param name="part">New Value</param>
	private void SetItem(string key, FontFlags part)
	{
		NamedItemCollection.NamedItem header = FindItem(key);
		if (header == null)
			Add(key, part);
		else
			header.SetValue(part);
	}

	private NamedItemCollection.NamedItem FindItem(string key)
	{
		NamedItemCollection.NamedItem partHeader = default(NamedItemCollection.NamedItem);

		foreach (var part in _xmpExtendedHeaders)
		{
			partHeader = part;
			if (partHeader.MatchesName(key))
				return partHeader;
		}

		return null;
	}

	/// <summary>
	/// Gets/ sets the value by name
	/// </summary>
	public FontFlags this[string key]
	{
		get
		{
			// A missing name makes this throw NullReferenceException; the setter adds or replaces
			// instead.
			return FindItem(key).GetValue();
		}
		set { SetItem(key, value); }
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		// Enumerates NamedItem objects, not values.
		return (IEnumerator)_xmpExtendedHeaders.GetEnumerator();
	}

	void ICollection.CopyTo(Array array, int index)
	{
		((ICollection)_xmpExtendedHeaders).CopyTo(array, index);
	}

	/// <summary>
	/// Returns an amount of the Collection items
	/// </summary>
	public int Count
	{
		get { return _xmpExtendedHeaders.Count; }
	}

	object ICollection.SyncRoot
	{
		get { return ((ICollection)_xmpExtendedHeaders).SyncRoot; }
	}

	bool ICollection.IsSynchronized
	{
		get { return ((ICollection)_xmpExtendedHeaders).IsSynchronized; }
	}

	sealed class NamedItem
	{
		//The item value
		private FontFlags _partition;
		//The item name
		private readonly string _partitionName;
		//The Hash Code value
		private int _hashCode = -1;

		public NamedItem(string name, FontFlags part)
		{
			SetValue(part);
			_partitionName = name;
		}

		public string GetName()
		{
			return _partitionName;
		}

		public FontFlags GetValue()
		{
			return _partition;
		}

		public void SetValue(FontFlags value)
		{
			_partition = value;
		}

		/// Returns True if the given key matches the name, ignoring case
		public bool MatchesName(string key)
		{
			// Names match when their upper-cased forms are equal; a null key throws.
			return string.Equals(GetName().ToUpper(), key.ToUpper(), StringComparison.Ordinal);
		}

		public override bool Equals(object obj)
		{
			NamedItemCollection.NamedItem item = default(NamedItemCollection.NamedItem);
			NamedItemCollection.NamedItem other = obj as NamedItemCollection.NamedItem;
			if (other == null)
				return false;
			else
				item = other;
			if (this == item)
				return true;
			return MatchesName(item.GetName());
		}

		public override int GetHashCode()
		{
			// -1 marks not yet computed; caching holds because the name is readonly.
			if (_hashCode == -1)
				_hashCode = GetName().ToUpper().GetHashCode();
			return _hashCode;
		}
	}
}
