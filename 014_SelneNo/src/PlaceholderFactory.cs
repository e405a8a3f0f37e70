/// <summary>
/// Returns a long unchanged and allocates typed arrays of a given length.
/// </summary>
internal sealed class PlaceholderFactory : ArrayFactoryBase
{
	public long PassThrough<T>(long value)
	{
		return value;
	}

	public T[] CreateArray<T>(long length)
	{
		return new T[length];
	}
}
