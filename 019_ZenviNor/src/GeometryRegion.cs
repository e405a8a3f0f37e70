/*
 * Wraps a Brush5 integer region and offers union, intersect, xor, complement and exclude against
 * float rectangles, integer rectangles, paths or other regions. Float inputs are rounded to an
 * IntRectangle and paths become a GeometryRegion; then a single overload calls Brush5.Combine with
 * the matching AppendMode. The MaxBounds rectangle stands for an unbounded region: the
 * parameterless constructor and Reset build it, IsMaxRegion detects it, and ApplyTransform leaves
 * it alone. Transforms, hit tests and rectangle listing either use a single-rectangle shortcut or
 * fall back to the region's path or run data.
 */
using System;

internal class GeometryRegion : IDisposable
{
    /// <summary>
    /// Protected, so subclasses read and replace it directly; all operations act on whatever Brush5
    /// it holds at the time.
    /// </summary>
    protected Brush5 Region;

    public GeometryRegion()
    {
        // Starts as the MaxBounds rectangle, cast to FloatRect and converted back to integer
        // bounds through GeometryConverters2 and ShapeSerializer8.
        Region = new Brush5(ShapeSerializer8.ExtractPayload(GeometryConverters2.ToIntRect((FloatRect)MaxBounds)));
    }

    public GeometryRegion(IntRectangle rect)
    {
        var bounds = default(IntRect);
        bounds.SetBounds(rect.GetX(), rect.GetY(), rect.GetRight(), rect.GetBottom());
        Region = new Brush5(bounds);
    }

    public GeometryRegion(PathBuilder5 path)
    {
        Region = new Brush5();
        // SetPath gets the path's own integer bounds as its clip region.
        var clip = new Brush5(ShapeSerializer8.ExtractPayload(path.GetPath().GetBounds()));
        Region.SetPath(path.GetPath(), clip);
    }

    public GeometryRegion(ByteBuffer data)
    {
        // Reads the region through ShapeSerializer8.DeserializeBrush; ToPath writes one out
        // through SerializeBrush.
        Region = ShapeSerializer8.DeserializeBrush(data);
    }

    internal GeometryRegion(Brush5 region)
    {
        Region = region;
    }

    /// <summary>
    /// Static and not readonly, so every instance and every IsMaxRegion check share this one
    /// rectangle.
    /// </summary>
    protected static IntRectangle MaxBounds = new IntRectangle(-4194304, -4194304, 8388608, 8388608);

    public static IntRectangle GetMaxBounds()
    {
        return MaxBounds;
    }

    internal virtual Brush5 GetRegion()
    {
        return Region;
    }

    public virtual void Dispose()
    {
    }

    public virtual bool Equals(GeometryRegion region, RenderBridge bridge)
    {
        // Only the wrapped regions are compared, and the argument must be non-null because
        // GetRegion is called on it.
        return Region.Equals(region.GetRegion());
    }

    public GeometryRegion Clone()
    {
        // The max-bounds region built by the parameterless constructor is replaced at once, so the
        // clone ends up with its own Brush5 built from this one.
        var clone = new GeometryRegion();
        clone.Region = new Brush5(Region);
        return clone;
    }

    public virtual void Reset()
    {
        Region = new Brush5();
        // Returns to the same MaxBounds rectangle the parameterless constructor builds.
        Region.SetRect(MaxBounds.GetX(), MaxBounds.GetY(), MaxBounds.GetRight(), MaxBounds.GetBottom());
    }

    public virtual void Refresh()
    {
        Region.Optimize();
    }

    public virtual void Union(FloatRect rect)
    {
        // Rounding in ToIntRectangle can shrink or empty a float rectangle before it is combined.
        Union(ToIntRectangle(rect));
    }

    public virtual void Union(IntRectangle rect)
    {
        // ToBounds orders the edges first, so a rectangle with negative width or height combines
        // as the area it spans.
        Region.Combine(ToBounds(rect), AppendMode.Union);
    }

    public virtual void Union(PathBuilder5 path)
    {
        // The path becomes a region clipped to its own bounds and is then combined like any other
        // region.
        Union(new GeometryRegion(path));
    }

    public virtual void Union(GeometryRegion region)
    {
        Region.Combine(region.Region, AppendMode.Union);
    }

    public virtual void Intersect(FloatRect rect)
    {
        Intersect(ToIntRectangle(rect));
    }

    public virtual void Intersect(IntRectangle rect)
    {
        Region.Combine(ToBounds(rect), AppendMode.Intersect);
    }

    public virtual void Intersect(PathBuilder5 path)
    {
        Intersect(new GeometryRegion(path));
    }

    public virtual void Intersect(GeometryRegion region)
    {
        Region.Combine(region.GetRegion(), AppendMode.Intersect);
    }

    public virtual ByteBuffer ToPath()
    {
        return new ByteBuffer(ShapeSerializer8.SerializeBrush(Region));
    }

    public virtual void Xor(FloatRect rect)
    {
        Xor(ToIntRectangle(rect));
    }

    public virtual void Xor(IntRectangle rect)
    {
        Region.Combine(ToBounds(rect), AppendMode.Xor);
    }

    public virtual void Xor(PathBuilder5 path)
    {
        Xor(new GeometryRegion(path));
    }

    public virtual void Xor(GeometryRegion region)
    {
        Region.Combine(region.GetRegion(), AppendMode.Xor);
    }

    public virtual void Complement(FloatRect rect)
    {
        Complement(ToIntRectangle(rect));
    }

    public virtual void Complement(IntRectangle rect)
    {
        Region.Combine(ToBounds(rect), AppendMode.Complement);
    }

    public virtual void Complement(PathBuilder5 path)
    {
        Complement(new GeometryRegion(path));
    }

    public virtual void Complement(GeometryRegion region)
    {
        Region.Combine(region.GetRegion(), AppendMode.Complement);
    }

    public virtual void Exclude(FloatRect rect)
    {
        Exclude(ToIntRectangle(rect));
    }

    public virtual void Exclude(IntRectangle rect)
    {
        Region.Combine(ToBounds(rect), AppendMode.Exclude);
    }

    public virtual void Exclude(PathBuilder5 path)
    {
        Exclude(new GeometryRegion(path));
    }

    public virtual void Exclude(GeometryRegion region)
    {
        Region.Combine(region.GetRegion(), AppendMode.Exclude);
    }

    public virtual void MoveTo(float dx, float dy)
    {
        // Math.Round rounds ties to even, so 2.5 moves by 2 and 3.5 by 4; deltas below 0.5 move
        // nothing.
        MoveTo((int)Math.Round(dx), (int)Math.Round(dy));
    }

    public virtual void MoveTo(int dx, int dy)
    {
        Region.Translate(dx, dy);
    }

    public virtual void ApplyTransform(AffineMatrix8 matrix)
    {
        if (matrix == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923559225));
        }

        // Identity needs no work, and the MaxBounds rectangle is left as is so it is still
        // recognised as unbounded.
        if (matrix.IsIdentity() || IsUnbounded())
        {
            return;
        }

        // A lone rectangle under an axis-preserving transform stays a rectangle, so only two
        // opposite corners need transforming.
        if (Region.IsRectangle() && matrix.GetMatrix().PreservesAxisAlignment())
        {
            IntRect bounds = Region.GetBounds();
            var corners = new[] { new IntPoint(bounds.Left, bounds.Top), new IntPoint(bounds.Right, bounds.Bottom) };
            matrix.TransformPoints(corners);
            var transformed = default(IntRect);
            transformed.SetBounds(corners[0].GetX(), corners[0].GetY(), corners[1].GetX(), corners[1].GetY());
            // A negative scale can swap corners: scaling x by -1 maps left 2 and right 5 to -2 and
            // -5, leaving left greater than right before Normalize.
            transformed.Normalize();
            Region = new Brush5(transformed);
            return;
        }

        var source = new PathGeometry2();
        // General case: the region is taken as a path, transformed and rebuilt clipped to the new
        // path's bounds; if TryGetPath returns false the region stays unchanged.
        if (Region.TryGetPath(ref source))
        {
            var target = new PathGeometry2();
            source.Transform(matrix.GetMatrix(), target);
            IntRect clip = ShapeSerializer8.ExtractPayload(target.GetBounds());
            Region = new Brush5();
            Region.SetPath(target, new Brush5(clip));
        }
    }

    public virtual FloatRect GetBounds(RenderBridge bridge)
    {
        IntRect bounds = Region.GetBounds();
        return new FloatRect(bounds.Left, bounds.Top, bounds.GetWidth(), bounds.GetHeight());
    }

    public virtual FloatRect[] GetRectangles(AffineMatrix8 matrix)
    {
        if (matrix == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923559220));
        }

        // Checked before IsRectangle so an empty region yields an empty array.
        if (Region.IsEmpty())
        {
            return new FloatRect[0];
        }

        if (Region.IsRectangle())
        {
            IntRect bounds = Region.GetBounds();
            var rect = new FloatRect(bounds.Left, bounds.Top, bounds.GetWidth(), bounds.GetHeight());
            return new[] { TransformRect(rect, matrix) };
        }

        // Run data is read as a header of five skipped ints, then band count, total rectangle
        // count and the first band's top, then the bands. Example from index 5: 2, 3, 0 | 10, 1,
        // 0, 5, x | 20, 2, 0, 3, 7, 9, x gives (0,0)-(5,10), (0,10)-(3,20) and (7,10)-(9,20).
        int[] data = Region.GetRunData();
        int index = 5;
        int bandCount = data[index++];
        int rectCount = data[index++];
        int top = data[index++];
        // rectCount sizes the array, so it must equal the sum of every band's span count.
        var result = new FloatRect[rectCount];
        int count = 0;
        for (int band = 0; band < bandCount; band++)
        {
            // Each band gives its bottom, its span count and that many left/right pairs; its top
            // is the previous band's bottom.
            int bottom = data[index++];
            int spanCount = data[index++];
            for (int span = 0; span < spanCount; span++)
            {
                int left = data[index++];
                int right = data[index++];
                result[count++] = TransformRect(FloatRect.FromLTRB(left, top, right, bottom), matrix);
            }

            top = bottom;
            // One int after each band's spans is skipped before the next band starts.
            index++;
        }

        return result;
    }

    public bool IsEmpty(RenderBridge bridge)
    {
        if (bridge == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923559215));
        }

        // A null bridge throws; otherwise the answer comes from Region alone, as in IsUnbounded
        // below.
        return Region.IsEmpty();
    }

    public bool IsUnbounded(RenderBridge bridge)
    {
        if (bridge == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923559258));
        }

        return IsUnbounded();
    }

    public bool Contains(float x, float y)
    {
        return Contains(new Offset2D(x, y), null);
    }

    public bool Contains(Offset2D point)
    {
        return Contains(point, null);
    }

    public bool Contains(float x, float y, RenderBridge bridge)
    {
        return Contains(new Offset2D(x, y), bridge);
    }

    public bool Contains(Offset2D point, RenderBridge bridge)
    {
        // Rounding ties to even means 0.5 tests pixel 0 and 1.5 tests pixel 2.
        return Contains(new IntPoint((int)Math.Round(point.GetX()), (int)Math.Round(point.GetY())), bridge);
    }

    public bool Contains(float x, float y, float width, float height)
    {
        return Contains(new FloatRect(x, y, width, height), null);
    }

    public bool Contains(FloatRect rect)
    {
        return Contains(rect, null);
    }

    public bool Contains(float x, float y, float width, float height, RenderBridge bridge)
    {
        return Contains(new FloatRect(x, y, width, height), bridge);
    }

    public bool Contains(FloatRect rect, RenderBridge bridge)
    {
        return Contains(ToIntRectangle(rect), bridge);
    }

    public bool Contains(int x, int y, RenderBridge bridge)
    {
        return Contains(new IntPoint(x, y), bridge);
    }

    public bool Contains(IntPoint point)
    {
        return Contains(point, null);
    }

    public virtual bool Contains(IntPoint point, RenderBridge bridge)
    {
        return Region.ContainsPoint(point.GetX(), point.GetY());
    }

    public bool Contains(int x, int y, int width, int height)
    {
        return Contains(new IntRectangle(x, y, width, height), null);
    }

    public bool Contains(IntRectangle rect)
    {
        return Contains(rect, null);
    }

    public bool Contains(int x, int y, int width, int height, RenderBridge bridge)
    {
        return Contains(new IntRectangle(x, y, width, height), bridge);
    }

    public virtual bool Contains(IntRectangle rect, RenderBridge bridge)
    {
        var bounds = default(IntRect);
        // Edges are passed in rectangle order without the min/max ordering ToBounds applies.
        bounds.SetBounds(rect.GetX(), rect.GetY(), rect.GetRight(), rect.GetBottom());
        return Region.ContainsRect(bounds);
    }

    internal virtual PathGeometry2 ToRegionData()
    {
        var path = new PathGeometry2();
        // The TryGetPath result is ignored, so on failure the caller gets the freshly constructed
        // PathGeometry2.
        Region.TryGetPath(ref path);
        return path;
    }

    internal virtual void Invalidate()
    {
    }

    internal static bool IsMaxRegion(Brush5 region)
    {
        // Only a single rectangle can qualify; any other region returns false without looking at
        // its bounds.
        if (!region.IsRectangle())
        {
            return false;
        }

        IntRect bounds = region.GetBounds();
        // All four edges must match exactly, so a rectangle one unit smaller than MaxBounds counts
        // as bounded.
        return bounds.Left == MaxBounds.GetX()
            && bounds.Top == MaxBounds.GetY()
            && bounds.Right == MaxBounds.GetRight()
            && bounds.Bottom == MaxBounds.GetBottom();
    }

    private static FloatRect TransformRect(FloatRect rect, AffineMatrix8 matrix)
    {
        FloatRect result = rect;
        if (matrix.IsIdentity())
        {
            return result;
        }

        AffineMatrix3 m = matrix.GetMatrix();
        MatrixFlags flags = m.GetFlags();
        // Scale and shear each rebuild the result from the untranslated rectangle, and translation
        // is added last.
        if ((flags & MatrixFlags.Scale) != 0)
        {
            float x = rect.GetX() * m.GetScaleX();
            float y = rect.GetY() * m.GetScaleY();
            float width = rect.GetWidth() * m.GetScaleX();
            float height = rect.GetHeight() * m.GetScaleY();
            // A negative scale gives a negative size; shifting the origin by it keeps the span.
            // Example: x 2, width 3, scaleX -2 gives x -4, width -6, then x -10, width 6, covering
            // -10 to -4.
            if (width < 0f)
            {
                x += width;
                width = -width;
            }

            if (height < 0f)
            {
                y += height;
                height = -height;
            }

            result = new FloatRect(x, y, width, height);
        }

        if ((flags & MatrixFlags.Shear) != 0)
        {
            float ax = rect.GetX() * m.GetScaleX();
            float bx = rect.GetRight() * m.GetScaleX();
            float ay = rect.GetY() * m.GetShearX();
            float by = rect.GetBottom() * m.GetShearX();
            float cx = rect.GetX() * m.GetShearY();
            float dx = rect.GetRight() * m.GetShearY();
            float cy = rect.GetY() * m.GetScaleY();
            float dy = rect.GetBottom() * m.GetScaleY();
            // Each edge adds the extremes of the x term and the y term. Example: rect 0..2 by 0..1
            // with both scales 1 and shearX 1 gives left 0, right 3, top 0, bottom 1.
            float left = Math.Min(ax, bx) + Math.Min(ay, by);
            float top = Math.Min(cx, dx) + Math.Min(cy, dy);
            float right = Math.Max(ax, bx) + Math.Max(ay, by);
            float bottom = Math.Max(cx, dx) + Math.Max(cy, dy);
            // The shear result covers scale and shear together, so it replaces the scaled result.
            result = FloatRect.FromLTRB(left, top, right, bottom);
        }

        if ((flags & MatrixFlags.Translation) != 0)
        {
            // With neither scale nor shear flagged, the offset applies to the untouched input
            // rectangle.
            result.Offset(m.GetTranslateX(), m.GetTranslateY());
        }

        return result;
    }

    protected virtual bool IsUnbounded()
    {
        return IsMaxRegion(Region);
    }

    private static IntRectangle ToIntRectangle(FloatRect rect)
    {
        // Each value is rounded on its own with ties to even, so x 0.4 with width 0.4 becomes x 0,
        // width 0, an empty rectangle.
        return new IntRectangle(
            (int)Math.Round(rect.GetX()),
            (int)Math.Round(rect.GetY()),
            (int)Math.Round(rect.GetWidth()),
            (int)Math.Round(rect.GetHeight()));
    }

    private static IntRect ToBounds(IntRectangle rect)
    {
        var bounds = default(IntRect);
        // Taking min and max of each edge pair keeps left at most right and top at most bottom for
        // negative sizes.
        bounds.SetBounds(
            Math.Min(rect.GetX(), rect.GetRight()),
            Math.Min(rect.GetY(), rect.GetBottom()),
            Math.Max(rect.GetX(), rect.GetRight()),
            Math.Max(rect.GetY(), rect.GetBottom()));
        return bounds;
    }
}
