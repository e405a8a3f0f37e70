/*
 * Wraps a dictionary of TypedValue keys and values as a TypedValue, so it can sit on the reader's
 * value stack. Convert looks up a key, Connect inserts or overwrites one, and Visit merges in
 * every entry of another PropertyDictionary. GetTransform reports the entry count, and CompareTo
 * orders by it. OpenStream renders the entries as text into a rewound memory stream. Equality and
 * hashing go by the identity of the underlying dictionary, and Copy returns the same instance, so
 * every copy shares and mutates the same entries.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class PropertyDictionary : TypedValue, ITransformProvider, IConverter3, IConnector, IItemVisitor, IStreamOpener
{
	public PropertyDictionary()
	{
		this.entries = new Dictionary<TypedValue, TypedValue>(0);
	}

	internal PropertyDictionary(int capacity)
	{
		// The requested capacity is kept so GetMaxCount can report it. With capacity 10 and 3
		// entries it returns 10; with 12 entries it returns 12.
		this.capacity = capacity;
		this.entries = new Dictionary<TypedValue, TypedValue>(capacity);
	}

	internal PropertyDictionary(Dictionary<TypedValue, TypedValue> dict)
	{
		// The passed dictionary is stored as is, so later changes through either reference show up
		// in both, and capacity stays 0.
		this.entries = dict;
	}

	internal int GetMaxCount()
	{
		return Math.Max(this.capacity, this.GetEntries().Count);
	}

	public TypedValue GetTransform()
	{
		if (this.entries == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923439955));
		}
		return new NumericValue2(this.entries.Count);
	}

	public TypedValue Convert(TypedValue key)
	{
		if (this.entries == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923439955));
		}
		if (key == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923439972), ResourceStrings2.GetString(-923440042));
		}
		// A missing key throws KeyNotFoundException rather than returning null.
		if (!this.entries.ContainsKey(key))
		{
			throw new KeyNotFoundException(ResourceStrings2.GetString(-923440037));
		}
		return this.entries[key];
	}

	public void Connect(TypedValue key, TypedValue value)
	{
		if (this.entries == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923439955));
		}
		if (key == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923439972), ResourceStrings2.GetString(-923440106));
		}
		// An existing key keeps its place and gets the new value, so Connect never fails on a
		// duplicate key.
		if (this.entries.ContainsKey(key))
		{
			this.entries[key] = value;
			return;
		}
		this.entries.Add(key, value);
	}

	public void Visit(TypedValue other)
	{
		if (this.entries == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923439955));
		}
		PropertyDictionary dictionary = other as PropertyDictionary;
		if (dictionary == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923440101), ResourceStrings2.GetString(-923439661));
		}
		Dictionary<TypedValue, TypedValue> source;
		if ((source = dictionary.GetEntries()) == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923440101), ResourceStrings2.GetString(-923439656));
		}
		// Entries from the other dictionary overwrite equal keys here, and the other dictionary is
		// left unchanged.
		foreach (KeyValuePair<TypedValue, TypedValue> keyValuePair in source)
		{
			if (this.entries.ContainsKey(keyValuePair.Key))
			{
				this.entries[keyValuePair.Key] = keyValuePair.Value;
			}
			else
			{
				this.entries.Add(keyValuePair.Key, keyValuePair.Value);
			}
		}
	}

	public Stream OpenStream(StringKey key)
	{
		Dictionary<TypedValue, TypedValue> source;
		if ((source = this.GetEntries()) == null)
		{
			return null;
		}
		// The writer is flushed rather than disposed, since disposing a StreamWriter also closes
		// the memory stream that is returned.
		MemoryStream memoryStream = new MemoryStream();
		StreamWriter writer = new StreamWriter(memoryStream);
		foreach (KeyValuePair<TypedValue, TypedValue> keyValuePair in source)
		{
			// Each entry goes through a stored format string, with the key, the value and the
			// given key's text as its arguments.
			writer.Write(ResourceStrings2.GetString(-923439699), keyValuePair.Key, keyValuePair.Value, key.GetText());
		}
		writer.Write(ResourceStrings2.GetString(-923334665));
		writer.Flush();
		// The stream is rewound so the caller reads from the first byte written.
		memoryStream.Seek(0L, SeekOrigin.Begin);
		return memoryStream;
	}

	public override bool Equals(TypedValue other)
	{
		PropertyDictionary dictionary = other as PropertyDictionary;
		if (dictionary == null)
		{
			return false;
		}
		// Two wrappers are equal only when they share one dictionary object; equal contents in
		// separate dictionaries compare unequal.
		return (object)this.GetEntries() == (object)dictionary.GetEntries();
	}

	public override int CompareTo(TypedValue obj)
	{
		if (!(obj is PropertyDictionary))
		{
			throw new Exception(ResourceStrings2.GetString(-923439686));
		}
		// The order depends only on the entry counts wrapped as NumericValue2, never on the keys
		// or values.
		return this.GetTransform().CompareTo(((PropertyDictionary)obj).GetTransform());
	}

	public override int GetHashCode()
	{
		// The hash comes from the dictionary instance, which keeps it in step with the
		// reference-based Equals.
		return this.entries.GetHashCode();
	}

	internal Dictionary<TypedValue, TypedValue> GetEntries()
	{
		return this.entries;
	}

	internal override TypedValue Copy()
	{
		return this;
	}

	private readonly Dictionary<TypedValue, TypedValue> entries;

	private int capacity;
}
