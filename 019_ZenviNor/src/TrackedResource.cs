/*
 * Base for disposable resources identified by a Guid within a cache node, and disposal removes
 * that id from the node. Reading or setting the position checks disposal first.
 */
using System;
using ZenviNor;

internal abstract class TrackedResource : DisposableObject
{
	private readonly Guid id;

	private readonly CacheNode store;

	private long position;

	public abstract long GetMaxPosition();

	public abstract Rectangle GetBounds();

	protected abstract void OnPositionChanged(long oldLaySize, long newLaySize);

	protected TrackedResource(Guid guid, CacheNode cacheNode)
	{
		id = guid;
		store = cacheNode;
	}

	public Guid GetId()
	{
		return id;
	}

	public long GetPosition()
	{
		VerifyNotDisposed();
		return position;
	}

	public void SetPosition(long value)
	{
		VerifyNotDisposed();
		long num = position;
		long num2 = 0L;
		// Zero stays zero. Any other value is capped at GetMaxPosition unless that maximum is
		// negative, so with a maximum of 100, 150 becomes 100 and 40 stays 40.
		if (value != 0)
		{
			num2 = GetMaxPosition();
			if (num2 < 0 || value < num2)
			{
				num2 = value;
			}
		}
		position = num2;
		OnPositionChanged(num, num2);
	}

	protected CacheNode GetStore()
	{
		return store;
	}

	protected override void ReleaseUnmanagedResources()
	{
		base.ReleaseUnmanagedResources();
		store.RemoveItem(id);
	}
}
