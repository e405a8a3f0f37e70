/*
 * Hands out image tiles as successive bands of rows of a backing store, tracking how far down the
 * bands have reached. Read-only partial slices are served from a private copy that is written back
 * on release.
 */
using SelneNo;

internal sealed class RasterTileSource<T> : LockingEnumerator<T>
{
    private int scanMax;
    private T[] dataCopy;

    public override void ReleaseResources()
    {
        this.scanMax = 0;
        base.ReleaseResources();
    }

    protected override ImageTile<T> CreateResult(ArraySlice3<T> wrapper)
    {
        var drawingRect = backingStore.BoundsRectangle;

        Rectangle originalRect;
        if (drawingRect.IsEmpty)
        {
            originalRect = Rectangle.Empty;
        }
        else
        {
            // Slice length divided by width gives the band height: 4000 elements at width 100 is
            // 40 rows, and the next tile starts 40 rows lower.
            var scanStep = (int)(wrapper.RealLength / drawingRect.Width);
            originalRect = new Rectangle(drawingRect.X, drawingRect.Y + this.scanMax, drawingRect.Width, scanStep);
            this.scanMax += scanStep;
        }

        if (!backingStore.ReadOnly || wrapper.IsWholeArray())
        {
            this.dataCopy = null;
            return new ImageTile<T>(wrapper.GetArray(), wrapper.Offset, wrapper.RealLength, originalRect);
        }

        this.dataCopy = new T[wrapper.RealLength];
        ArrayUtils.CopyArray(wrapper.GetArray(), wrapper.Offset, this.dataCopy, 0, wrapper.RealLength);
        return new ImageTile<T>(this.dataCopy, originalRect);
    }

    protected override void ReleaseItem(ArraySlice3<T> cachedPart)
    {
        if (this.dataCopy == null)
        {
            return;
        }

        // A store that keeps its data buffer gets no write-back; the copy is only dropped.
        if (!backingStore.KeepDataBuffer)
        {
            ArrayUtils.CopyArray(this.dataCopy, 0, cachedPart.GetArray(), cachedPart.Offset, cachedPart.RealLength);
        }
        this.dataCopy = null;
    }
}
