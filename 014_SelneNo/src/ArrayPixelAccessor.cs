/// <summary>
/// Presents an array slice as a BufferRegion. If PlatformFlags.CopyPartialSlices is off or the
/// slice spans its whole array, the region wraps the backing array at the slice offset. Otherwise
/// the region gets a fresh copy in buffer, which DisposeCurrent writes back unless
/// PlatformFlags.SkipCopyBack is set, and then clears.
/// </summary>
internal sealed class ArrayPixelAccessor<T> : LockingSequenceEnumerator<T>
{
	private T[] buffer;

	public ArrayPixelAccessor(BlockSource<T> source, BlockSink<T> sink) : base(source, sink)
	{
	}

	protected override BufferRegion<T> MakeCurrent(ArraySlice<T> slice)
	{
		if (!PlatformFlags.CopyPartialSlices || slice.CoversWhole())
		{
			this.buffer = null;
			return new BufferRegion<T>(slice.GetElements(), slice.Offset, slice.Length, SelneNo.Rectangle.Empty);
		}
		this.buffer = new T[slice.Length];
		ArrayCopier.Copy(slice.GetElements(), slice.Offset, this.buffer, 0L, slice.Length);
		return new BufferRegion<T>(this.buffer, SelneNo.Rectangle.Empty);
	}

	protected override void DisposeCurrent(ArraySlice<T> slice)
	{
		if (this.buffer != null)
		{
			if (!PlatformFlags.SkipCopyBack)
			{
				ArrayCopier.Copy(this.buffer, 0L, slice.GetElements(), slice.Offset, slice.Length);
			}
			this.buffer = null;
		}
	}
}
