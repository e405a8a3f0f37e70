/// <summary>
/// Allocates arrays with plain new; WidenLength returns its byte count unchanged.
/// </summary>
internal sealed class MemoryAllocator : MemoryAllocatorBase
{
	public MemoryAllocator()
	{
	}

	public long WidenLength<T>(long sizeInBytes)
	{
		return sizeInBytes;
	}

	public T[] AllocateArray<T>(long length)
	{
		return new T[length];
	}
}
