/*
 * Hands out one shared array per requested length. The first Rent of a length allocates the array,
 * copies the start of a template into it when an item factory exists, and caches it. Later Rents
 * of that length return that same instance until Clear empties the cache and drops the template.
 */
using System;
using System.Collections.Generic;

internal sealed class CachedArrayFactory<T> : ArrayPoolBase<T>
{
	private readonly Dictionary<int, T[]> cache;

	private T[] template;

	public CachedArrayFactory(Provider<T> provider) : base(provider)
	{
		this.cache = new Dictionary<int, T[]>();
	}

	public override T[] Rent(int length)
	{
		if (this.cache.ContainsKey(length))
		{
			return this.cache[length];
		}
		T[] array = new T[length];
		if (this.itemFactory != null)
		{
			this.EnsureLength(ref this.template, length);
			Array.Copy(this.template, array, length);
		}
		this.cache.Add(length, array);
		return array;
	}

	public override void Clear()
	{
		this.cache.Clear();
		this.template = null;
	}
}
