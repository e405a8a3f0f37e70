internal sealed partial class ChunkEnumerator<T> : RingEnumerator<T>
{
	/// <summary>
	/// Starts on element length - 1, with its segment already loaded.
	/// </summary>
	public ChunkEnumerator(ChunkedBuffer<T> buffer, long length, bool bruteForce)
		: this(buffer, bruteForce)
	{
		SetIndex(length - 1);
		LoadSegment();
	}

	public override bool MoveNext()
	{
		if (GetIndex() >= ring.GetLength() - 1)
		{
			return false;
		}
		long currentIndex = GetIndex();
		SetIndex(currentIndex + 1);
		// C# division truncates (0 - 1) / ChunkSize to 0, so index 0 after Reset needs its own
		// test to load.
		if (GetIndex() == 0L || GetIndex() / ring.ChunkSize != (GetIndex() - 1) / ring.ChunkSize)
		{
			LoadSegment();
		}
		return true;
	}

	public override void Reset()
	{
		SetIndex(-1L);
		SetBuffer(null);
	}
}
