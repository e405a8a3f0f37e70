/*
 * Tracks a position within a resource identified by a Guid in a BlockKind store. Subclasses supply
 * the length, the bounds and a hook that runs on every position change. Disposal removes the id
 * from the store.
 */
using System;
using Aspose.PSD;

internal abstract class StreamBackedResource : DisposableObject
{
    private readonly Guid id;
    private readonly BlockKind store;
    private long position;

    public abstract long GetLength();

    public abstract Rectangle GetBounds();

    protected abstract void OnPositionChanged( long oldPosition, long newPosition );

    protected StreamBackedResource( Guid resourceId, BlockKind resourceStore )
    {
        id = resourceId;
        store = resourceStore;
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

    /// <summary>
    /// A position of 0 skips GetLength. Other values are capped at the length unless the length is
    /// negative, so with a length of 100, 150 becomes 100 while 40 stays 40. OnPositionChanged
    /// fires even when the position doesn't change.
    /// </summary>
    public void SetPosition( long value )
    {
        VerifyNotDisposed();
        var oldOffset = position;

        var newOffset = 0L;
        if (value != 0)
        {
            var length = GetLength();
            newOffset = length;
            if (length < 0 || value < length)
            {
                newOffset = value;
            }
        }

        position = newOffset;
        OnPositionChanged( oldOffset, newOffset );
    }

    protected BlockKind GetStore()
    {
        return store;
    }

    protected override void ReleaseUnmanagedResources()
    {
        base.ReleaseUnmanagedResources();

        store.Remove( id );
    }
}
