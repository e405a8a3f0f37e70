/*
 * Exposes a caller-supplied dictionary as a read-only map from string keys to SerializableBase
 * values. Values are looked up by name or by the string an ObjectIdentifier returns from
 * GetIdentifier. The constructor checks every entry up front and throws ArgumentException at the
 * first key that is not a string or value that is not a SerializableBase, which is what lets the
 * lookups cast without checking.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

internal abstract class KeyedRegistry
{
	/// <summary>
	/// The dictionary is kept by reference, so entries added to it later are seen by the lookups
	/// but were never type-checked.
	/// </summary>
	protected internal KeyedRegistry(IDictionary a)
	{
		entries = a;
		foreach (DictionaryEntry entry in a)
		{
			if (!(entry.Key is string))
			{
				throw new ArgumentException(StringPool.Lookup(-188352745) + typeof(string).FullName, StringPool.Lookup(-188352516));
			}
			if (!(entry.Value is SerializableBase))
			{
				throw new ArgumentException(StringPool.Lookup(-188352575) + typeof(SerializableBase).FullName, StringPool.Lookup(-188352600));
			}
		}
	}

	public SerializableBase FindByKey(ObjectIdentifier a)
	{
		return (SerializableBase)entries[a.GetIdentifier()];
	}

	public SerializableBase FindByName(string a)
	{
		return (SerializableBase)entries[a];
	}

	public IEnumerator GetKeyEnumerator()
	{
		return entries.Keys.GetEnumerator();
	}

	public SerializableBase LookupByName(string a)
	{
		return (SerializableBase)entries[a];
	}

	public IEnumerable GetKeys()
	{
		return new EnumerableWrapper2(entries.Keys);
	}

	[IndexerName("Entry")]
	public SerializableBase this[ObjectIdentifier a]
	{
		get
		{
			return (SerializableBase)entries[a.GetIdentifier()];
		}
	}

	private readonly IDictionary entries;
}
