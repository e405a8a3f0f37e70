/*
 * Wraps a dictionary from CacheKey4 to object. The indexer setter adds a missing key or replaces
 * an existing one, while Add throws on a duplicate key as Dictionary.Add does.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal class PropertyBag3
{
	private readonly Dictionary<CacheKey4, object> entries = new Dictionary<CacheKey4, object>();

	public int Count()
	{
		return entries.Count;
	}

	public IEnumerable<CacheKey4> Keys()
	{
		return entries.Keys;
	}

	[IndexerName("Value")]
	public object this[CacheKey4 d]
	{
		get
		{
			// Reading a missing key throws KeyNotFoundException; TryGet avoids that.
			return entries[d];
		}
		set
		{
			if (Contains(d))
			{
				entries[d] = value;
			}
			else
			{
				Add(d, value);
			}
		}
	}

	public void Add(CacheKey4 d, object e)
	{
		entries.Add(d, e);
	}

	public bool Contains(CacheKey4 d)
	{
		return entries.ContainsKey(d);
	}

	public bool TryGet<T>(CacheKey4 d, out T e)
	{
		if (entries.TryGetValue(d, out object value))
		{
			// The value is cast to T, so a stored value of another type throws
			// InvalidCastException.
			e = (T)value;
			return true;
		}
		e = default(T);
		return false;
	}

	/// <summary>
	/// The copy is shallow: the new bag has its own dictionary, but the values are the same
	/// objects.
	/// </summary>
	public PropertyBag3 Clone()
	{
		PropertyBag3 propertyBag = new PropertyBag3();
		foreach (KeyValuePair<CacheKey4, object> item in entries)
		{
			propertyBag.entries.Add(item.Key, item.Value);
		}
		return propertyBag;
	}
}
