/// <summary>
/// Enumerates the slices a ResizableBuffer yields for a region's start, count and direction. It
/// holds a Monitor lock on each current slice's AsObject() for as long as that slice is current.
/// Advance releases the previous item and lock, then locks the next slice and publishes the value
/// CreateValue builds from it. Restart and disposal release whatever is still held.
/// </summary>
internal abstract class LockedEnumerator<T> : ddh<T>
{
	private readonly System.Collections.Generic.IEnumerator<ArraySlice2<T>> sliceEnumerator;

	private readonly ResizableBuffer<T> source;

	private bool hasCurrent;

	private object lockedObject;

	protected abstract SourceRegion<T> CreateValue(ArraySlice2<T> slice);

	protected abstract void ReleaseItem(ArraySlice2<T> slice);

	protected LockedEnumerator(ResizableBuffer<T> buffer, RectangleSubsetEnumerator<T> region)
		: base(region)
	{
		source = buffer;
		sliceEnumerator = buffer.aikm(region.StartIndex, region.Count, region.isReversed).GetEnumerator();
	}

	public sealed override bool Advance()
	{
		if (hasCurrent)
		{
			ReleaseItem(sliceEnumerator.Current);
			ReleaseLock();
			if (!source.aikr())
			{
				System.GC.Collect(2, System.GCCollectionMode.Default);
			}
		}
		hasCurrent = sliceEnumerator.MoveNext();
		if (hasCurrent)
		{
			AcquireLock(sliceEnumerator.Current.AsObject());
			yhb.SetCurrent(CreateValue(sliceEnumerator.Current));
		}
		return hasCurrent;
	}

	public override void Restart()
	{
		if (hasCurrent)
		{
			ReleaseItem(sliceEnumerator.Current);
		}
		ReleaseLock();
		hasCurrent = false;
		yhb.SetCurrent(null);
		sliceEnumerator.Reset();
	}

	protected override void ReleaseManagedResources()
	{
		sliceEnumerator.Dispose();
		base.ReleaseManagedResources();
	}

	protected override void ReleaseUnmanagedResources()
	{
		ReleaseLock();
		base.ReleaseUnmanagedResources();
	}

	/// <summary>
	/// Monitor locks belong to the entering thread, so Advance, Restart and disposal must run on
	/// the thread that called Advance.
	/// </summary>
	private void AcquireLock(object target)
	{
		System.Threading.Monitor.Enter(target);
		lockedObject = target;
	}

	private void ReleaseLock()
	{
		object obj = lockedObject;
		if (obj != null)
		{
			System.Threading.Monitor.Exit(obj);
			lockedObject = null;
		}
	}
}
