/*
 * Wraps a geometry region and exposes set operations, transforms, bounds and hit tests on it, each
 * delegating to one region method. Every public constructor reads FeatureFlags3 at that moment to
 * pick RegionGeometry or plain GeometryRegion, so handles made at different times can hold
 * different kinds. Method names differ from the region calls: Add unions, Remove intersects,
 * Insert xors, Attach excludes, Contains reports IsEmpty and Exists reports IsUnbounded. Overloads
 * that take another handle pass its inner region straight to the operation. Dispose releases the
 * wrapped region.
 */
using System;

internal sealed class StoreHandle : IDisposable
{
    /// <summary>
    /// Owned by this handle; Clone and the region-copy constructor produce a separate region rather
    /// than sharing this one.
    /// </summary>
    private GeometryRegion region;

    public StoreHandle()
    {
        region = (FeatureFlags3.GetEnabled()) ? (GeometryRegion)new RegionGeometry() : new GeometryRegion();
    }

    public StoreHandle(FloatRect rect)
    {
        region = (FeatureFlags3.GetEnabled()) ? (GeometryRegion)new RegionGeometry(rect) : new GeometryRegion(rect);
    }

    public StoreHandle(IntRectangle rect)
    {
        region = (FeatureFlags3.GetEnabled()) ? (GeometryRegion)new RegionGeometry(rect) : new GeometryRegion(rect);
    }

    public StoreHandle(PathBuilder5 path)
    {
        region = (FeatureFlags3.GetEnabled()) ? (GeometryRegion)new RegionGeometry(path) : new GeometryRegion(path);
    }

    public StoreHandle(ByteBuffer data)
    {
        region = (FeatureFlags3.GetEnabled()) ? (GeometryRegion)new RegionGeometry(data) : new GeometryRegion(data);
    }

    internal StoreHandle(Brush5 brush)
    {
        region = (FeatureFlags3.GetEnabled()) ? (GeometryRegion)new RegionGeometry(brush) : new GeometryRegion(brush);
    }

    internal StoreHandle(GeometryRegion source)
    {
        RegionGeometry geometry = source as RegionGeometry;
        // A RegionGeometry is duplicated with Copy, and any other region with Clone, so the new
        // handle keeps the source's kind whatever the feature flag currently says.
        region = (geometry == null) ? source.Clone() : geometry.Copy();
    }

    internal Brush5 GetNative()
    {
        // Exposes the underlying native object, which SameAs compares and IsValid inspects.
        return region.GetRegion();
    }

    public void Dispose()
    {
        region.Dispose();
    }

    public bool SameAs(StoreHandle other, RenderBridge bridge)
    {
        // A message is reported through ErrorReporter before the comparison; the bridge argument
        // is not used.
        ErrorReporter.emey(ResourceStrings2.GetString(-923559189));
        // Equality is whatever Equals on the native objects decides, not a comparison of the
        // handles.
        return region.GetRegion().Equals(other.GetNative());
    }

    public StoreHandle Clone()
    {
        // Passes the private region to the copy constructor, which duplicates it as described
        // there.
        return new StoreHandle(region);
    }

    public void Flush()
    {
        region.Reset();
    }

    public void Commit()
    {
        region.Refresh();
    }

    public void Add(FloatRect rect)
    {
        region.Union(rect);
    }

    public void Add(IntRectangle rect)
    {
        region.Union(rect);
    }

    public void Add(PathBuilder5 path)
    {
        region.Union(path);
    }

    public void Add(StoreHandle other)
    {
        region.Union(other.region);
    }

    public void Remove(FloatRect rect)
    {
        // Keeps only the area shared with the rectangle, so removing a rectangle that covers the
        // region leaves the region unchanged.
        region.Intersect(rect);
    }

    public void Remove(IntRectangle rect)
    {
        region.Intersect(rect);
    }

    public void Remove(PathBuilder5 path)
    {
        region.Intersect(path);
    }

    public void Remove(StoreHandle other)
    {
        // Uses the other handle's region directly; that handle stays usable afterwards.
        region.Intersect(other.region);
    }

    public ByteBuffer GetSource()
    {
        return region.ToPath();
    }

    public void Insert(FloatRect rect)
    {
        // Xor keeps the area covered by exactly one of the two shapes, so inserting the same
        // rectangle twice restores the original region.
        region.Xor(rect);
    }

    public void Insert(IntRectangle rect)
    {
        region.Xor(rect);
    }

    public void Insert(PathBuilder5 path)
    {
        region.Xor(path);
    }

    public void Insert(StoreHandle other)
    {
        region.Xor(other.region);
    }

    public void Set(FloatRect rect)
    {
        region.__nc6278686d89ddffe750bb3a2(rect);
    }

    public void Set(IntRectangle rect)
    {
        region.__nc6278686d89ddffe750bb3a2(rect);
    }

    public void Set(PathBuilder5 path)
    {
        region.__nc6278686d89ddffe750bb3a2(path);
    }

    public void Set(StoreHandle other)
    {
        region.__nc6278686d89ddffe750bb3a2(other.region);
    }

    public void Attach(FloatRect rect)
    {
        // Exclude subtracts the rectangle from the region despite the method name.
        region.Exclude(rect);
    }

    public void Attach(IntRectangle rect)
    {
        region.Exclude(rect);
    }

    public void Attach(PathBuilder5 path)
    {
        region.Exclude(path);
    }

    public void Attach(StoreHandle other)
    {
        region.Exclude(other.region);
    }

    public void Translate(float dx, float dy)
    {
        // Offsets the region by dx and dy, so dx 5 and dy -3 move every point 5 right and 3 up.
        region.MoveTo(dx, dy);
    }

    public void Translate(int dx, int dy)
    {
        region.MoveTo(dx, dy);
    }

    public void Apply(AffineMatrix8 matrix)
    {
        region.ApplyTransform(matrix);
    }

    public FloatRect Find(RenderBridge bridge)
    {
        return region.GetBounds(bridge);
    }

    public FloatRect[] FindAll(AffineMatrix8 matrix)
    {
        // The matrix is handed to the region, which returns the rectangles that make it up under
        // that transform.
        return region.GetRectangles(matrix);
    }

    public bool Contains(RenderBridge bridge)
    {
        // True when the region is empty for the given bridge.
        return region.IsEmpty(bridge);
    }

    public bool Exists(RenderBridge bridge)
    {
        // True when the region is unbounded for the given bridge.
        return region.IsUnbounded(bridge);
    }

    public bool Intersects(float x, float y)
    {
        // Point and rectangle tests without a bridge go to the bridge-less Contains overloads; the
        // rest pass the bridge on.
        return region.Contains(x, y);
    }

    public bool Intersects(Offset2D point)
    {
        return region.Contains(point);
    }

    public bool Intersects(float x, float y, RenderBridge bridge)
    {
        return region.Contains(x, y, bridge);
    }

    public bool Intersects(Offset2D point, RenderBridge bridge)
    {
        return region.Contains(point, bridge);
    }

    public bool Intersects(float x, float y, float width, float height)
    {
        return region.Contains(x, y, width, height);
    }

    public bool Intersects(FloatRect rect)
    {
        return region.Contains(rect);
    }

    public bool Intersects(float x, float y, float width, float height, RenderBridge bridge)
    {
        return region.Contains(x, y, width, height, bridge);
    }

    public bool Intersects(FloatRect rect, RenderBridge bridge)
    {
        return region.Contains(rect, bridge);
    }

    public bool Intersects(int x, int y, RenderBridge bridge)
    {
        return region.Contains(x, y, bridge);
    }

    public bool Intersects(IntPoint point)
    {
        return region.Contains(point);
    }

    public bool Intersects(IntPoint point, RenderBridge bridge)
    {
        return region.Contains(point, bridge);
    }

    public bool Intersects(int x, int y, int width, int height)
    {
        return region.Contains(x, y, width, height);
    }

    public bool Intersects(IntRectangle rect)
    {
        return region.Contains(rect);
    }

    public bool Intersects(int x, int y, int width, int height, RenderBridge bridge)
    {
        return region.Contains(x, y, width, height, bridge);
    }

    public bool Intersects(IntRectangle rect, RenderBridge bridge)
    {
        return region.Contains(rect, bridge);
    }

    internal PathGeometry2 GetLayout()
    {
        return region.ToRegionData();
    }

    internal void Validate()
    {
        region.Invalidate();
    }

    internal static bool IsValid(Brush5 brush)
    {
        // Static check on a native object, true when GeometryRegion.IsMaxRegion recognizes it as
        // the maximal region.
        return GeometryRegion.IsMaxRegion(brush);
    }
}
