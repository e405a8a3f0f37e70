/// <summary>
/// Wraps an array as a single segment for a range enumerator. The first TryInitialize publishes one
/// segment to the range's Current: a copy of EndIndex elements starting at ceog when ceok is false
/// and Wrap is true, otherwise a view over sourceArray itself. The next call finds a current
/// segment, copies any copy back into sourceArray when the range is not Ascending, releases it and
/// returns false, and later calls return false.
/// </summary>
internal sealed class ArrayTileEnumerator<T0> : ResourceHandleBase<T0>
{
	private readonly T0[] sourceArray;

	private T0[] frozenCopy;

	private bool finished;

	public ArrayTileEnumerator(T0[] sourceArray, RangeEnumerator<T0> range)
		: base(range)
	{
		this.sourceArray = sourceArray;
	}

	public override bool TryInitialize()
	{
		if (finished)
		{
			return false;
		}
		if (base.Source.Current != null)
		{
			if (frozenCopy != null && !base.Source.Ascending)
			{
				MemoryUtility.CopyArrayRange(frozenCopy, 0L, sourceArray, base.Source.ceog, base.Source.EndIndex);
			}
			ReleaseHandle();
			finished = true;
			return false;
		}
		if (!base.Source.ceok && base.Source.Wrap)
		{
			frozenCopy = new T0[base.Source.EndIndex];
			MemoryUtility.CopyArrayRange(sourceArray, base.Source.ceog, frozenCopy, 0L, base.Source.EndIndex);
			base.Source.SetCurrent(new BufferSegment3<T0>(frozenCopy, base.Source.ceof));
		}
		else
		{
			base.Source.SetCurrent(new BufferSegment3<T0>(sourceArray, base.Source.ceog, base.Source.EndIndex, base.Source.ceof));
		}
		return true;
	}

	public override void ReleaseHandle()
	{
		base.Source.SetCurrent(default(BufferSegment3<T0>));
		finished = false;
		frozenCopy = null;
	}
}
