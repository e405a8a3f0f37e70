/// <summary>
/// Hands out one array per requested length and caches it, so repeated requests for that length
/// return the same instance until Release clears the cache and drops the shared buffer.
/// </summary>
internal sealed class FixedArrayFactory<T0> : ArrayFactory3<T0>
{
	private readonly System.Collections.Generic.Dictionary<int, T0[]> cache;

	private T0[] buffer;

	public FixedArrayFactory(ResultFactory2<T0> factory)
		: base(factory)
	{
		cache = new System.Collections.Generic.Dictionary<int, T0[]>();
	}

	public override T0[] ReadArray(int length)
	{
		if (cache.ContainsKey(length))
		{
			return cache[length];
		}
		T0[] array = new T0[length];
		if (epto != null)
		{
			EnsureCapacity(ref buffer, length);
			System.Array.Copy(buffer, array, length);
		}
		cache.Add(length, array);
		return array;
	}

	public override void Release()
	{
		cache.Clear();
		buffer = null;
	}
}
