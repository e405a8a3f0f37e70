/// <summary>
/// A tile that is also a region mapper wrapping another mapper, so wrappers can be chained.
/// MapRegion first validates its arguments. It then passes the indices to a writer from
/// ScanFactory, when one is returned, keyed on the source's hash XOR the hash of
/// ScanFactory.SyncRoot. Next it writes them through ValueWriter and finally hands the same call to
/// the innermost mapper. Nested BlockBase2 wrappers are skipped on the way in, so their own
/// MapRegion never runs.
/// </summary>
internal class BlockBase2 : TileBase, IRegionMapper {
    private readonly IRegionMapper inner;
    public BlockBase2(ImageSource2 source, ImageRegion region, IRegionMapper inner) : base(source, region) {
        this.inner = inner;
    }
    public IRegionMapper GetInner() {
        return inner;
    }
    /// <summary>
    /// Checks run in order: indices must be non-null, extent must equal region.GetLocation(), size must
    /// match region.b() and region.m(), and indices must hold at least region.c() * region.t()
    /// entries (4 x 3 needs 12).
    /// </summary>
    public virtual void MapRegion(ImageRegion region, int[] indices, Extent extent, Extent size) {
        if (indices == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405843685));
        }
        if (extent != region.GetLocation()) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings.GetString(-1405843666), ResourceStrings.GetString(-1405843659));
        }
        if (size != new Extent(region.b(), region.m())) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings.GetString(-1405845358), ResourceStrings.GetString(-1405845351));
        }
        int count = region.c() * region.t();
        if (indices.Length < count) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings.GetString(-1405845490), string.Concat(ResourceStrings.GetString(-1405845483), count.ToString(), ResourceStrings.GetString(-1405845399)));
        }
        ImageSource2 source = ((LayerBase)this).d();
        BlockWriter writer = ScanFactory.CreateScanResult((IPriorityHolder)source, source.GetHashCode() ^ ScanFactory.SyncRoot.GetHashCode());
        // A null writer is skipped, but ValueWriter below still runs and receives the null writer.
        writer?.d(((BindingSource)((LayerBase)this).d()).jFiFd(), indices, region);
        ValueWriter.Create(this).Write((IPriorityHolder)this, region, (System.Collections.Generic.IList<int>)indices, source.myu(), writer);
        IRegionMapper mapper = GetInner();
        // The walk stops at the first mapper that is not a BlockBase2. A null inner mapper also
        // ends it, and the call below then throws.
        while (mapper is BlockBase2 nested) {
            mapper = nested.GetInner();
        }
        mapper.MapRegion(region, indices, extent, size);
    }
}
