/// <summary>
/// Walks a BlockSource one index at a time, starting before the first item. It loads a block on the
/// first step and whenever the index crosses a blockSize boundary, so items in one block share a
/// single load.
/// </summary>
internal sealed class BlockEnumerator<T> : BlockEnumeratorBase<T>
{
	public BlockEnumerator(BlockSource<T> h, bool v)
		: base(h, v)
	{
		Reset();
	}

	public BlockEnumerator(BlockSource<T> h, long v, bool c)
		: this(h, c)
	{
		// Starts one before v and preloads that block, so the first MoveNext lands on v.
		SetIndex(v - 1);
		LoadBlock();
	}

	public override bool MoveNext()
	{
		if (GetIndex() >= source.GetCount() - 1)
		{
			return false;
		}
		long currentIndex = GetIndex();
		SetIndex(currentIndex + 1);

		// With blockSize 4, stepping from 3 to 4 loads, because 4/4 differs from 3/4.
		if (GetIndex() == 0 || GetIndex() / source.blockSize != (GetIndex() - 1) / source.blockSize)
		{
			LoadBlock();
		}

		return true;
	}

	public override void Reset()
	{
		SetIndex(-1);
		SetBlock((T[])null);
	}
}
