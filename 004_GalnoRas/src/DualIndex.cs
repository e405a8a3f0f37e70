/// <summary>
/// Keeps two integer maps, key to value and value to key, which Link and the indexer keep in step.
/// Lookups return int.MinValue for a missing entry or an int.MinValue key, and the overloads with a
/// default pass that result through DefaultValueHelper.CoalesceOrDefault.
/// </summary>
internal sealed class DualIndex
{
	private readonly IntDictionary forward = new IntDictionary();

	private readonly IntDictionary reverse = new IntDictionary();

	public void Link(int key, int value)
	{
		forward.Add(key, value);
		reverse.Add(value, key);
	}

	public int this[int key]
	{
		get
		{
			return GetForward(key);
		}
		set
		{
			// Before overwriting, clears the old value's reverse entry, but only if it still
			// points back at this key. For example, moving key 3 from 5 to 7 sets reverse entry 5
			// to int.MinValue.
			int oldValue = FindForward(key);
			if (oldValue != int.MinValue && FindReverse(oldValue) == key)
			{
				reverse[oldValue] = int.MinValue;
			}
			forward[key] = value;
			reverse[value] = key;
		}
	}

	public int FindForward(int key)
	{
		return Lookup(forward, key, int.MinValue);
	}

	public int GetForwardAt(int key, int defaultValue)
	{
		return Lookup(forward, key, defaultValue);
	}

	public int GetForward(int key)
	{
		return Lookup(forward, key);
	}

	public int FindReverse(int key)
	{
		return Lookup(reverse, key, int.MinValue);
	}

	public int GetReverseAt(int key, int defaultValue)
	{
		return Lookup(reverse, key, defaultValue);
	}

	public int GetReverse(int key)
	{
		return Lookup(reverse, key);
	}

	private static int Lookup(IntDictionary map, int key, int defaultValue)
	{
		return DefaultValueHelper.CoalesceOrDefault(Lookup(map, key), defaultValue);
	}

	private static int Lookup(IntDictionary map, int key)
	{
		if (key == int.MinValue)
		{
			return int.MinValue;
		}
		int num = map[key];
		if (!IntDictionary.IsMissingValue(num))
		{
			return num;
		}
		return int.MinValue;
	}
}
