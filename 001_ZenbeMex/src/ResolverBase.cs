/*
 * Base for repositories that build items of type T on demand from a NamedItemCollection's sources.
 * GetItem caches results by name. Resolve shares one item among names whose source is the same
 * Border2 key. MergeFrom copies entries from another repository without overwriting names already
 * known here.
 */
using System.Collections.Generic;

internal abstract class ResolverBase<T> : IRepository<T> where T : IColorMap
{
	private readonly NamedItemCollection context;

	private readonly DocumentLoader settings;

	private readonly Dictionary<string, T> byName;

	private readonly Dictionary<Border2, T> byKey;

	protected abstract T CreateItem(BitmapSourceBase sz, string name);

	internal ResolverBase(NamedItemCollection owner, DocumentLoader system)
	{
		context = owner;
		settings = system;
		byName = new Dictionary<string, T>();
		byKey = new Dictionary<Border2, T>();
	}

	protected NamedItemCollection GetContext()
	{
		return context;
	}

	protected DocumentLoader GetSettings()
	{
		return settings;
	}

	protected Dictionary<string, T> GetByName()
	{
		return byName;
	}

	protected Dictionary<Border2, T> GetByKey()
	{
		return byKey;
	}

	public virtual void MergeFrom(IRepository<T> fromSystem)
	{
		if (fromSystem == null)
		{
			return;
		}
		// From another ResolverBase, the name cache, the key cache and the collection entries are
		// all copied. A name is skipped if this collection or this cache already has it.
		if (fromSystem is ResolverBase<T> other)
		{
			foreach (string key in other.GetByName().Keys)
			{
				if (!GetContext().Items().ContainsKey(key) && !GetByName().ContainsKey(key))
				{
					// Names this cache already holds are kept.
					GetByName().Add(key, other.GetByName()[key]);
				}
			}
			foreach (Border2 key2 in other.GetByKey().Keys)
			{
				if (!GetByKey().ContainsKey(key2))
				{
					GetByKey().Add(key2, other.GetByKey()[key2]);
				}
			}
			foreach (string key3 in other.GetContext().Items().Keys)
			{
				if (!GetByName().ContainsKey(key3) && !GetContext().Items().ContainsKey(key3))
				{
					GetContext().Items().Add(key3, other.GetContext().Items()[key3]);
				}
			}
			return;
		}
		// Any other repository is asked for each of its names through its own GetItem.
		foreach (string item in fromSystem.GetNames())
		{
			if (!GetContext().Items().ContainsKey(item) && !GetByName().ContainsKey(item))
			{
				GetByName().Add(item, fromSystem.GetItem(item));
			}
		}
	}

	public IEnumerable<string> GetNames()
	{
		return GetContext().Items().Keys;
	}

	/// <summary>
	/// Caches every result, including default(T) for an unknown name. A name added to the
	/// collection afterwards therefore still returns the cached default.
	/// </summary>
	public virtual T GetItem(string name)
	{
		T val;
		if (GetByName().ContainsKey(name))
		{
			val = GetByName()[name];
		}
		else
		{
			val = Resolve(name);
			GetByName()[name] = val;
		}
		return val;
	}

	private T Resolve(string name)
	{
		if (!GetContext().Items().ContainsKey(name))
		{
			return default(T);
		}
		BitmapSourceBase source = GetContext().Items()[name];
		// Border2 sources are shared: names mapping to an equal Border2 get the same item, while
		// other sources get a new item per name.
		Border2 key = source as Border2;
		T val;
		if (key != null)
		{
			if (GetByKey().ContainsKey(key))
			{
				val = GetByKey()[key];
			}
			else
			{
				val = CreateItem(source, name);
				GetByKey()[key] = val;
			}
		}
		else
		{
			val = CreateItem(source, name);
		}
		return val;
	}
}
