/*
 * Keeps property values in insertion order as entries holding a value, a name-table index and a
 * flag, with indexMap from name-table index to list position. Lookups by name or key ask the
 * StyleResolver for the index, then indexMap for the position. Setting an existing index replaces
 * in place, and removal re-indexes later entries. Push and Replace parse text into another
 * collection through CreateCollection and copy its entries in.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal abstract class NamedPropertyCollection : IStringList2, IEnumerable<string>
{
	private List<PropertyEntry> entries;

	/// <summary>
	/// For every entry at position p, indexMap holds entry.Index() mapped to p; Get returns -1 for
	/// an index with no entry.
	/// </summary>
	private DefaultedDictionary<int, int> indexMap;

	private StyleResolver nameTable;

	protected NamedPropertyCollection(StyleResolver nameTable)
	{
		this.nameTable = nameTable;
		// One slot per resolver property is enough, because SetValueAt replaces rather than adds
		// when an index is already present.
		int capacity = nameTable.GetPropertyCount();
		entries = new List<PropertyEntry>(capacity);
		indexMap = new DefaultedDictionary<int, int>(-1);
	}

	/// <summary>
	/// Yields each value's ToString in list order, whereas Find and the indexer return Serialize
	/// output.
	/// </summary>
	public IEnumerator<string> GetEnumerator()
	{
		return new PropertyEntry.PropertyEntryEnumerator(entries);
	}

	public string Find(string name)
	{
		int index = GetNameTable().GetIndexByName(name);
		// A property with no stored entry maps to -1 here, so the method returns null rather than
		// throwing.
		index = indexMap.Get(index);
		if (index == -1)
		{
			return null;
		}
		return entries[index].Value().Serialize();
	}

	public ValueCodeBase GetValue(CssProperty2 key)
	{
		int index = GetNameTable().GetIndexByKey(key);
		index = indexMap.Get(index);
		if (index == -1)
		{
			return null;
		}
		return entries[index].Value();
	}

	public ValueCodeBase GetValue(string name)
	{
		int index = GetNameTable().GetIndexByName(name);
		index = indexMap.Get(index);
		if (index == -1)
		{
			return null;
		}
		return entries[index].Value();
	}

	public virtual string Remove(string name)
	{
		int index = GetNameTable().GetIndexByName(name);
		int position = indexMap.Get(index);
		if (position == -1)
		{
			return null;
		}
		string removed = entries[position].Value().Serialize();
		// Removing shifts every later entry down by one, so indexMap is updated with their new
		// positions to keep it in line with the list.
		entries.RemoveAt(position);
		indexMap.Remove(index);
		// Example: removing position 1 from entries a, b, c leaves a, c, and c's index is remapped
		// from 2 to 1.
		for (int i = position; i < entries.Count; i += 1)
		{
			indexMap.Set(entries[i].Index(), i);
		}
		return removed;
	}

	/// <summary>
	/// Returns null for a name the resolver does not know, an empty string when the property is
	/// absent or unflagged, and "None" only when it is flagged.
	/// </summary>
	public string Normalize(string name)
	{
		int index = GetNameTable().GetIndexByName(name);
		if (index == -1)
		{
			return null;
		}
		int position = indexMap.Get(index);
		if (position == -1)
		{
			return string.Empty;
		}
		if (entries[position].IsFlagged() == false)
		{
			return string.Empty;
		}
		return "None";
	}

	public virtual void Replace(string name, string value, string qualifier)
	{
		if (GetNameTable().GetIndexByName(name) == -1)
		{
			return;
		}
		// An empty value leaves the collection unchanged; nothing is removed.
		if (string.IsNullOrEmpty(value))
		{
			return;
		}
		if (qualifier == null)
		{
			qualifier = string.Empty;
		}
		// The built text goes to CreateCollection for parsing, and every parsed entry is copied
		// with its own index and flag, so one call can set several properties.
		string text = string.Format("{0}\\{1}[{2}=\"1\"]", name, value, qualifier);
		NamedPropertyCollection parsed = CreateCollection(text);
		if (parsed.Count() > 0)
		{
			for (int i = 0; i < parsed.Count(); i += 1)
			{
				int index = parsed.GetIndexAt(i);
				SetValueAt(index, parsed.GetValueAt(i), parsed.IsFlaggedAt(i));
			}
		}
	}

	/// <summary>
	/// GetValueAt, GetIndexAt and IsFlaggedAt take list positions from 0 to Count() - 1, not
	/// name-table indexes.
	/// </summary>
	public ValueCodeBase GetValueAt(int position)
	{
		return entries[position].Value();
	}

	public int GetIndexAt(int position)
	{
		return entries[position].Index();
	}

	public bool IsFlaggedAt(int position)
	{
		return entries[position].IsFlagged();
	}

	public virtual void SetValue(CssProperty2 key, ValueCodeBase value, bool flagged)
	{
		SetValueAt(nameTable.GetIndexByKey(key), value, flagged);
	}

	/// <summary>
	/// A fresh entry is built on each call; an existing index keeps its position, so order reflects
	/// first insertion.
	/// </summary>
	public virtual void SetValueAt(int index, ValueCodeBase value, bool flagged)
	{
		PropertyEntry entry = new PropertyEntry();
		entry.SetFlagged(flagged);
		entry.SetIndex(index);
		entry.SetValue(value);
		if (indexMap.HasKey(index) == false)
		{
			entries.Add(entry);
			indexMap.Set(index, entries.Count - 1);
		}
		else
		{
			int position = indexMap.Get(index);
			entries[position] = entry;
		}
	}

	public void SetValue(string name, ValueCodeBase value, bool flagged)
	{
		SetValueAt(GetNameTable().GetIndexByName(name), value, flagged);
	}

	public override string ToString()
	{
		return Peek();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	protected virtual NamedPropertyCollection CreateCollection(string text)
	{
		return (NamedPropertyCollection)GetNameTable().Resolve(text, null);
	}

	/// <summary>
	/// The first entry opens with '[', later ones are joined with " and ", a flagged entry gets "
	/// ?&gt;" and each ends with ';'. Values are formatted through ToString, not Serialize.
	/// </summary>
	public virtual string Peek()
	{
		if (Count() == 0)
		{
			return string.Empty;
		}
		PropertyEntry entry = entries[0];
		StringBuilder builder = new StringBuilder();
		builder.AppendFormat("[{0}=\"{1}\"", GetNameTable().GetNameByIndex(entry.Index()), entry.Value());
		if (entry.IsFlagged())
		{
			builder.Append(" ?>");
		}
		builder.Append(';');
		for (int i = 1; i < Count(); i += 1)
		{
			entry = entries[i];
			builder.AppendFormat(" and {0}=\"{1}\"", GetNameTable().GetNameByIndex(entry.Index()), entry.Value());
			if (entry.IsFlagged())
			{
				builder.Append(" ?>");
			}
			builder.Append(';');
		}
		return builder.ToString();
	}

	/// <summary>
	/// Null or empty text is ignored; parsed entries overwrite ones with the same index and append
	/// new ones.
	/// </summary>
	public virtual void Push(string text)
	{
		if (string.IsNullOrEmpty(text) == false)
		{
			NamedPropertyCollection parsed = CreateCollection(text);
			if (parsed.Count() > 0)
			{
				for (int i = 0; i < parsed.Count(); i += 1)
				{
					int index = parsed.GetIndexAt(i);
					SetValueAt(index, parsed.GetValueAt(i), parsed.IsFlaggedAt(i));
				}
			}
		}
	}

	public int Count()
	{
		return entries.Count;
	}

	/// <summary>
	/// The argument is a name-table index, looked up through indexMap, unlike GetValueAt, which
	/// takes a list position.
	/// </summary>
	public string this[int index]
	{
		get
		{
			int position = indexMap.Get(index);
			if (position == -1)
			{
				return null;
			}
			return entries[position].Value().Serialize();
		}
	}

	IPacket IStringList2.CreateCursor()
	{
		return CreateCursor();
	}

	/// <summary>
	/// Returns null unless a subclass overrides it; the explicit IStringList2 method forwards here.
	/// </summary>
	public virtual EntityBase CreateCursor()
	{
		return null;
	}

	protected StyleResolver GetNameTable()
	{
		return nameTable;
	}

	/// <summary>
	/// One stored property: its value, its index in the resolver's name table, and the flag that
	/// Peek and Normalize report.
	/// </summary>
	private sealed class PropertyEntry
	{
		private ValueCodeBase value;

		private int index;

		private bool flagged;

		public ValueCodeBase Value()
		{
			return value;
		}

		public void SetValue(ValueCodeBase value)
		{
			this.value = value;
		}

		public int Index()
		{
			return index;
		}

		public void SetIndex(int index)
		{
			this.index = index;
		}

		public bool IsFlagged()
		{
			return flagged;
		}

		public void SetFlagged(bool flagged)
		{
			this.flagged = flagged;
		}

		/// <summary>
		/// Wraps the list's own enumerator, so changing the collection during enumeration
		/// invalidates it as with any List&lt;T&gt;.
		/// </summary>
		public sealed class PropertyEntryEnumerator : IEnumerator<string>
		{
			private IEnumerator<PropertyEntry> source;

			public PropertyEntryEnumerator(IList<PropertyEntry> entries)
			{
				source = entries.GetEnumerator();
			}

			public void Dispose()
			{
				source.Dispose();
			}

			public bool MoveNext()
			{
				return source.MoveNext();
			}

			public void Reset()
			{
				source.Reset();
			}

			public string Current
			{
				get
				{
					return source.Current.Value().ToString();
				}
			}

			object IEnumerator.Current
			{
				get
				{
					return Current;
				}
			}
		}
	}
}
