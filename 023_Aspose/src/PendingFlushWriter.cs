/*
 * Adapts a TileSource built from a provider to IRegionMapper. Pixels passed to MapRegion go to the
 * tiles. Every IndexEntry the tiles hand back, from CopyRegion or finally from ToEntries during
 * Dispose, is forwarded to the source through AFiFd.
 */
using System;

internal sealed class PendingFlushWriter : IRegionMapper, IDisposable
{
    private readonly ImageSource2 source;
    private readonly TileSource tiles;

    public PendingFlushWriter(ImageSource2 source, ImageRegion region, ProviderBase provider)
    {
        this.source = source;
        this.tiles = (TileSource)CodecBase2.CreateFromSource(provider);
        this.tiles.Filter(source.nbd());
        ((CodecBase2)this.tiles).Options(region);
        // The source's AaiFd runs only when tiles.Options() returns true.
        if (this.tiles.Options())
            ((DocumentBase)source).AaiFd();
    }

    /// <summary>
    /// The start and end extents are not used, and a null entry list means there is nothing to
    /// forward.
    /// </summary>
    public void MapRegion(ImageRegion region, int[] pixels, Extent start, Extent end)
    {
        System.Collections.Generic.IEnumerable<IndexEntry> entries = this.tiles.CopyRegion(region, pixels);
        if (entries == null)
            return;
        foreach (IndexEntry entry in entries)
            this.source.AFiFd(entry.d(), entry.lvf());
    }

    public void Dispose()
    {
        System.Collections.Generic.IEnumerable<IndexEntry> entries = this.tiles.ToEntries();
        if (entries != null)
        {
            foreach (IndexEntry entry in entries)
                this.source.AFiFd(entry.d(), entry.lvf());
        }
        this.tiles.Dispose();
    }
}
