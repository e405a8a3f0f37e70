/*
 * Runs one editing pass over an image region through the Interceptors singleton, passing itself in
 * as the IRegionMapper. The constructor builds a target region from the extent and region.iwa(),
 * and creates a block at the origin. Execute tracks and invokes the source, then calls
 * ReplaceSurface(null, null). The block is disposed when Execute ends.
 */
using System;

internal sealed class SessionHandle : IRegionMapper, IDisposable
{
    private readonly ImageSource2 source;
    private readonly ImageRegion region;
    private readonly GridPoint origin;
    private readonly ImageRegion targetRegion;
    private readonly ImageBlock block;

    public SessionHandle(PixelEditor editor, ImageRegion region, GridPoint origin, Extent extent)
    {
        source = editor;
        this.region = region;
        this.origin = origin;
        this.targetRegion = new ImageRegion(extent, region.iwa());
        this.block = BlockFactory5.Create(editor, origin.GetX(), origin.GetY());
    }

    public void Execute()
    {
        using (block)
        {
            ImageSource2 current = source;
            Interceptors interceptors = Interceptors.GetInstance();
            // The tracking value is the XOR of both objects' hash codes.
            interceptors.Track(current, interceptors.GetHashCode() ^ current.GetHashCode());
            interceptors.Invoke(current, region, this);
            current.ReplaceSurface(null, null);
        }
    }

    public void Dispose()
    {
        block.Dispose();
    }

    /// <summary>
    /// Updates target from the mapped region's location and clips it to that region, then hands the
    /// target's location and bottom-right corner to the block.
    /// </summary>
    public void MapRegion(ImageRegion target, int[] values, Extent sourceExtent, Extent targetExtent)
    {
        var mapped = this.targetRegion;
        target.d(mapped.GetLocation());
        target.Intersect(mapped);
        block.MapRegion(target, values, target.GetLocation(), target.GetBottomRight());
    }
}
