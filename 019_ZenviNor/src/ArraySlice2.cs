/// <summary>
/// Slice of a cached chunk of elements
/// </summary>
internal sealed partial class ArraySlice2<T> : IndexedItemBase<T>
{
	public override T[] ToArray()
	{
		// Marks the chunk used before reading it; a chunk without items falls back to the source's
		// cached array.
		ChunkBuffer<T> chunk = source.Source.Chunks[index];
		source.Source.Chunks.MarkUsed(chunk, index);
		if (chunk.Items == null)
		{
			return source.GetCachedArray();
		}
		return chunk.Items;
	}

	public override BufferSlice<T> Advance(long count)
	{
		// The start moves forward by count and the length shrinks by count.
		return new ArraySlice2<T>(source, index, StartOffset + count, ElementCount - count);
	}

	public override BufferSlice<T> Retreat(long count)
	{
		return new ArraySlice2<T>(source, index, StartOffset, count);
	}
}
