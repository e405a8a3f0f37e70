/// <summary>
/// Wraps a buffer rented from the shared BufferPool3 together with a stream over its first length
/// elements. A length of 0 rents nothing and uses Array.Empty and eiei() instead, which is how
/// Empty is built. Dispose returns the buffer through clyb only when it is non-empty.
/// </summary>
internal readonly struct PooledArray<T0> : IDisposableStore<T0>, System.IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly T0[] buffer;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly IStream<T0> stream;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly PooledArray<T0> Empty = new PooledArray<T0>(0);

	private PooledArray(int length)
	{
		if (length == 0)
		{
			buffer = System.Array.Empty<T0>();
			stream = IStream<T0>.eiei();
			return;
		}
		buffer = BufferPool3<T0>.Shared().clya(length);
		stream = new IStream<T0>(GetBuffer(), 0, length);
	}

	public T0[] GetBuffer()
	{
		return buffer;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IStream<T0> Open()
	{
		return stream;
	}

	public static PooledArray<T0> Rent(int length)
	{
		return new PooledArray<T0>(length);
	}

	public void Dispose()
	{
		if (GetBuffer().Length != 0)
		{
			BufferPool3<T0>.Shared().clyb(GetBuffer(), false);
		}
	}
}
