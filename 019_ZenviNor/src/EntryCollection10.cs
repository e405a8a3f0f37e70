/*
 * Keeps an ordered list of entries, each an integer key (a property index from the resolver), a
 * coded value and a flag, plus a map from key to list position. SetEntry appends a new key or
 * replaces an existing one in place, so order follows first insertion. Add and Insert parse text
 * through the resolver and merge the parsed entries by key. Lookup removes an entry and renumbers
 * the positions after it. GetDefault writes the entries back out in order, each ending with ';'.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class EntryCollection10 : IStringList, IEnumerable<string>, IEnumerable
{
	private sealed class EntryItem
	{
		public sealed class EntryNameEnumerator : IEnumerator<string>, IDisposable, IEnumerator
		{
			private IEnumerator<EntryItem> inner;

			public EntryNameEnumerator(IList<EntryItem> items)
			{
				inner = items.GetEnumerator();
			}

			object IEnumerator.Current => Current;

			/// <summary>
			/// Uses the value's ToString, whereas Find and the indexer use BuildName.
			/// </summary>
			public string Current => inner.Current.GetValue().ToString();

			public void Dispose()
			{
				inner.Dispose();
			}

			public bool MoveNext()
			{
				return inner.MoveNext();
			}

			public void Reset()
			{
				inner.Reset();
			}
		}

		private CodedValue value;

		private int key;

		private bool flagged;

		public CodedValue GetValue()
		{
			return value;
		}

		public void SetValue(CodedValue newValue)
		{
			value = newValue;
		}

		public int GetKey()
		{
			return key;
		}

		public void SetKey(int newKey)
		{
			key = newKey;
		}

		public bool IsFlagged()
		{
			return flagged;
		}

		public void SetFlagged(bool newFlagged)
		{
			flagged = newFlagged;
		}
	}

	private List<EntryItem> items;

	/// <summary>
	/// Maps a key to its index in items, giving -1 for an absent key; every add or removal in items
	/// must update it to match.
	/// </summary>
	private DefaultValueMap<int, int> indexByKey;

	private StyleResolver nameTable;

	protected EntryCollection10(StyleResolver resolver)
	{
		nameTable = resolver;
		// The property count only sizes the list's initial capacity; it does not limit how many
		// entries can be added.
		int num = resolver.GetPropertyCount();
		items = new List<EntryItem>(num);
		indexByKey = new DefaultValueMap<int, int>(-1);
	}

	public IEnumerator<string> GetEnumerator()
	{
		return new EntryItem.EntryNameEnumerator(items);
	}

	public string Find(string key)
	{
		int num = GetNameTable().GetPropertyIndexByName(key);
		// The name's property index is reused as the key into the position map.
		num = indexByKey.Get(num);
		if (num == -1)
		{
			return null;
		}
		return items[num].GetValue().BuildName();
	}

	public CodedValue FindValue(CssProperty property)
	{
		int num = GetNameTable().GetPropertyIndex(property);
		num = indexByKey.Get(num);
		if (num == -1)
		{
			return null;
		}
		return items[num].GetValue();
	}

	public CodedValue FindValue(string name)
	{
		int num = GetNameTable().GetPropertyIndexByName(name);
		num = indexByKey.Get(num);
		if (num == -1)
		{
			return null;
		}
		return items[num].GetValue();
	}

	/// <summary>
	/// Despite its name, this removes the entry it finds and returns that entry's built name, or
	/// null when the name is not stored.
	/// </summary>
	public virtual string Lookup(string name)
	{
		int num = GetNameTable().GetPropertyIndexByName(name);
		int num2 = indexByKey.Get(num);
		if (num2 == -1)
		{
			return null;
		}
		string result = items[num2].GetValue().BuildName();
		items.RemoveAt(num2);
		indexByKey.Remove(num);
		// Removing from the list shifts later items down by one, so their map positions are
		// rewritten. Example: keys [5, 9, 12] at positions 0 to 2; removing 9 at position 1 leaves
		// [5, 12], and key 12 is remapped from 2 to 1.
		for (int i = num2; i < items.Count; i++)
		{
			int shiftedKey = items[i].GetKey();
			indexByKey.Remove(shiftedKey);
			indexByKey.Set(shiftedKey, i);
		}
		return result;
	}

	/// <summary>
	/// Returns null for a name the resolver does not know, empty for a known name that is not
	/// stored or not flagged, and a resource string only for a flagged entry.
	/// </summary>
	public string Normalize(string name)
	{
		int num = GetNameTable().GetPropertyIndexByName(name);
		if (num == -1)
		{
			return null;
		}
		int num2 = indexByKey.Get(num);
		if (num2 == -1)
		{
			return string.Empty;
		}
		if (items[num2].IsFlagged())
		{
			return ResourceStrings2.GetString(-923509541);
		}
		return string.Empty;
	}

	public virtual void Insert(string name, string valueStr, string suffix)
	{
		// Does nothing for an unknown name or an empty value. Otherwise the name, value and suffix
		// (null becomes empty) are formatted into one text, parsed, and merged entry by entry.
		if (GetNameTable().GetPropertyIndexByName(name) != -1 && !string.IsNullOrEmpty(valueStr))
		{
			suffix = suffix ?? string.Empty;
			string valueStr2 = string.Format(ResourceStrings2.GetString(-923509589), name, valueStr, suffix);
			EntryCollection10 parsed = ParseNested(valueStr2);
			if (parsed.GetCount() != 0)
			{
				for (int i = 0; i < parsed.GetCount(); i++)
				{
					int key = parsed.GetKeyAt(i);
					SetEntry(key, parsed.GetValueAt(i), parsed.IsFlaggedAt(i));
				}
			}
		}
	}

	public CodedValue GetValueAt(int index)
	{
		return items[index].GetValue();
	}

	public int GetKeyAt(int index)
	{
		return items[index].GetKey();
	}

	public bool IsFlaggedAt(int index)
	{
		return items[index].IsFlagged();
	}

	public virtual void SetEntry(CssProperty property, CodedValue value, bool flagged)
	{
		SetEntry(GetNameTable().GetPropertyIndex(property), value, flagged);
	}

	/// <summary>
	/// Each call stores a new EntryItem. An existing key keeps its position. Example: adding keys 3
	/// then 7, then 3 again, leaves order [3, 7] with 3 holding the newer value.
	/// </summary>
	public virtual void SetEntry(int key, CodedValue value, bool flagged)
	{
		EntryItem entryItem = new EntryItem();
		entryItem.SetFlagged(flagged);
		entryItem.SetKey(key);
		entryItem.SetValue(value);
		// HasKey is checked rather than Get because Get would return the -1 default for a missing
		// key.
		if (!indexByKey.HasKey(key))
		{
			items.Add(entryItem);
			indexByKey.Set(key, items.Count - 1);
		}
		else
		{
			int index = indexByKey.Get(key);
			items[index] = entryItem;
		}
	}

	public void SetEntry(string name, CodedValue value, bool flagged)
	{
		SetEntry(GetNameTable().GetPropertyIndexByName(name), value, flagged);
	}

	public override string ToString()
	{
		return GetDefault();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	protected virtual EntryCollection10 ParseNested(string valueStr)
	{
		// The resolver's result is cast, so it must return an EntryCollection10 for the parsed
		// text.
		return (EntryCollection10)GetNameTable().ResolveEntry(valueStr, null);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual string GetDefault()
	{
		// An empty collection gives an empty string. The first entry uses one format and later
		// entries another, and a flagged entry gets extra resource text before its ';'.
		if (GetCount() == 0)
		{
			return string.Empty;
		}
		EntryItem entryItem = items[0];
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.AppendFormat(ResourceStrings2.GetString(-923314956), GetNameTable().GetPropertyName(entryItem.GetKey()), entryItem.GetValue());
		if (entryItem.IsFlagged())
		{
			stringBuilder.Append(ResourceStrings2.GetString(-923509576));
		}
		stringBuilder.Append(';');
		for (int i = 1; i < GetCount(); i++)
		{
			entryItem = items[i];
			stringBuilder.AppendFormat(ResourceStrings2.GetString(-923509610), GetNameTable().GetPropertyName(entryItem.GetKey()), entryItem.GetValue());
			if (entryItem.IsFlagged())
			{
				stringBuilder.Append(ResourceStrings2.GetString(-923509576));
			}
			stringBuilder.Append(';');
		}
		return stringBuilder.ToString();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual void Add(string valueStr)
	{
		// Null or empty text is ignored. Parsed entries overwrite existing keys in place and
		// append new ones after the current entries.
		if (!string.IsNullOrEmpty(valueStr))
		{
			EntryCollection10 parsed = ParseNested(valueStr);
			if (parsed.GetCount() != 0)
			{
				for (int i = 0; i < parsed.GetCount(); i++)
				{
					int key = parsed.GetKeyAt(i);
					SetEntry(key, parsed.GetValueAt(i), parsed.IsFlaggedAt(i));
				}
			}
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetCount()
	{
		return items.Count;
	}

	IStyleInfo IStringList.CreateCursor()
	{
		return CreateCursor();
	}

	public virtual ComponentBase CreateCursor()
	{
		// Returns null unless a subclass overrides it.
		return null;
	}

	protected StyleResolver GetNameTable()
	{
		return nameTable;
	}

	/// <summary>
	/// The indexer takes a key (property index), not a list position, and gives null when that key
	/// is absent.
	/// </summary>
	public string this[int key]
	{
		get
		{
			int num = indexByKey.Get(key);
			if (num == -1)
			{
				return null;
			}
			return items[num].GetValue().BuildName();
		}
	}
}
