/// <summary>
/// Keeps distinct nonzero int keys in an IndexedList2, each with a value of 0. Keys are readable by
/// position through the indexer and can be copied into an independent instance. AddKey silently
/// skips null, 0, int.MinValue and keys already present.
/// </summary>
internal sealed class IntCounter
{
	private readonly IndexedList2<object> keys = new IndexedList2<object>();

	internal void AddKey(object key)
	{
		// The key is unboxed as int, so a boxed value of another type throws InvalidCastException.
		if (key != null && (int)key != int.MinValue && (int)key != 0 && !keys.ContainsKey((int)key))
		{
			keys.Add((int)key, 0);
		}
	}

	internal int this[int index]
	{
		get
		{
			return (int)keys.GetKeyAt(index);
		}
	}

	internal int Count()
	{
		return keys.GetCount();
	}

	internal void Clear()
	{
		keys.Clear();
	}

	public IntCounter Copy()
	{
		IntCounter copy = new IntCounter();
		for (int i = 0; i < keys.GetCount(); i++)
		{
			copy.keys.Add(keys.GetKeyAt(i), 0);
		}
		return copy;
	}
}
