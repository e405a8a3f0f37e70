using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Represents drawing region.
/// </summary>
internal class RegionBase : IDisposable
{
    protected NativeRegion Region;

    public RegionBase()
    {
        // The default region covers the whole infinite bounds, not an empty area.
        Region = new NativeRegion(PathConverter.d(GeometryConverter.ToRectValue(RegionBase.InfiniteBounds)));
    }

    /// <summary>
    /// Each edge is rounded on its own before the integer constructor is called. So 0.5 rounds to 0
    /// (Math.Round rounds to even), and 1.5 rounds to 2.
    /// </summary>
    public RegionBase(RectangleF rect)
        : this(
            new Rectangle(
                (int)Math.Round(rect.X, 0), 
                (int)Math.Round(rect.Y, 0),
                (int)Math.Round(rect.Width, 0),
                (int)Math.Round(rect.Height, 0)))
    {
        // empty
    }

    public RegionBase(Rectangle rect)
    {
        BoundsValue bounds = default(BoundsValue);
        // The region is stored as left, top, right, bottom, so a negative width or height is
        // passed through without being normalised.
        bounds.d(rect.Left, rect.Top, rect.Right, rect.Bottom);
        this.Region = new NativeRegion(bounds);
    }

    public RegionBase(GraphicsPath path)
    {
        Region = new NativeRegion();
        NativeRegion pathBounds = new NativeRegion(PathConverter.d(path.d().jnu()));
        Region.d(path.d(), pathBounds);
    }

    public RegionBase(RegionData data)
    {
        Region = PathConverter.d(data);
    }

    internal RegionBase(NativeRegion region)
    {
        Region = region;
    }

    /// <summary>
    /// A square 2^23 wide, centred on the origin. A region whose bounds equal exactly this square
    /// is treated as infinite.
    /// </summary>
    protected static Rectangle InfiniteBounds = new Rectangle(-4194304, -4194304, 8388608, 8388608);

    public static Rectangle GetInfiniteBounds()
    {
        return InfiniteBounds;
    }

    /// <summary>
    /// Returns native <see cref="NativeRegion"/> object.
    /// </summary>
    internal virtual NativeRegion GetNativeRegion()
    {
        return Region;
    }

    /// <summary>
    /// Releases resources allocated by <see cref="RegionBase"/>.
    /// </summary>
    public virtual void Dispose()
    {
        // Does no action for default region, cause it has no allocated resources.
    }

    /// <summary>
    /// Tests whether specific region is equivalent to this region.
    /// </summary>
    public virtual bool EqualsRegion(RegionBase region, Graphics graphics)
    {
        return this.Region.Equals(region.GetNativeRegion());
    }

    /// <summary>
    /// Creates an exact copy of this <see cref="RegionBase"/>.
    /// </summary>
    public RegionBase Clone()
    {
        // The native region is copied into a new object, so later operations on the clone do not
        // change this region.
        return new RegionBase { Region = new NativeRegion(this.Region) };
    }

    /// <summary>
    /// Initializes this <see cref="RegionBase"/> to an infinite region.
    /// </summary>
    public virtual void MakeInfinite()
    {
        // A fresh native region is created, so other holders of the previous native object keep
        // their own state.
        this.Region = new NativeRegion();
        this.Region.d(RegionBase.InfiniteBounds.Left, RegionBase.InfiniteBounds.Top, RegionBase.InfiniteBounds.Right, RegionBase.InfiniteBounds.Bottom);
    }

    /// <summary>
    /// Initializes this <see cref="RegionBase"/> to empty region.
    /// </summary>
    public virtual void MakeEmpty()
    {
        this.Region.t();
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the combination of the region and the region defined by the <paramref name="rect"/> parameter.
    /// </summary>
    public virtual void Union(RectangleF rect)
    {
        this.Union(
            new Rectangle(
                (int)Math.Round(rect.X, 0), 
                (int)Math.Round(rect.Y, 0),
                (int)Math.Round(rect.Width, 0),
                (int)Math.Round(rect.Height, 0)));
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the combination of the region and the region defined by the <paramref name="rect"/> parameter.
    /// </summary>
    public virtual void Union(Rectangle rect)
    {
        BoundsValue a = default(BoundsValue);
        // The corners are ordered, so a rectangle with a negative width or height still describes
        // the same area.
        a.d(
            Math.Min(rect.Left, rect.Right), 
            Math.Min(rect.Top, rect.Bottom), 
            Math.Max(rect.Left, rect.Right), 
            Math.Max(rect.Top, rect.Bottom));
        this.Region.d(a, NativeRegion.B.Union);
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the combination of the region and the region defined by the <paramref name="path"/> parameter.
    /// </summary>
    public virtual void Union(GraphicsPath path)
    {
        this.Union(new RegionBase(path));
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the combination of the region and the region defined by the <paramref name="region"/> parameter.
    /// </summary>
    public virtual void Union(RegionBase region)
    {
        // This uses the other region's field directly. The other overloads go through
        // GetNativeRegion, so a subclass that overrides that method is bypassed here.
        this.Region.d(region.Region, NativeRegion.B.Union);
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the intersection of the region and the region defined by the <paramref name="rect"/> parameter.
    /// </summary>
    public virtual void Intersect(RectangleF rect)
    {
        this.Intersect(
            new Rectangle(
                (int)Math.Round(rect.X, 0), 
                (int)Math.Round(rect.Y, 0),
                (int)Math.Round(rect.Width, 0),
                (int)Math.Round(rect.Height, 0)));
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the intersection of the region and the region defined by the <paramref name="rect"/> parameter.
    /// </summary>
    public virtual void Intersect(Rectangle rect)
    {
        BoundsValue a = default(BoundsValue);
        a.d(
            Math.Min(rect.Left, rect.Right),
            Math.Min(rect.Top, rect.Bottom),
            Math.Max(rect.Left, rect.Right),
            Math.Max(rect.Top, rect.Bottom));
        this.Region.d(a, NativeRegion.B.Intersect);
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the intersection of the region and the region defined by the <paramref name="path"/> parameter.
    /// </summary>
    public virtual void Intersect(GraphicsPath path)
    {
        this.Intersect(new RegionBase(path));
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the intersection of the region and the region defined by the <paramref name="region"/> parameter.
    /// </summary>
    public virtual void Intersect(RegionBase region)
    {
        this.Region.d(region.GetNativeRegion(), NativeRegion.B.Intersect);
    }

    /// <summary>
    /// Gets a <see cref="RegionData"/> object that represents
    /// the information that describes this <see cref="RegionBase"/>.
    /// </summary>
    public virtual RegionData GetRegionData()
    {
        return new RegionData(PathConverter.d(this.Region));
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the exclusive union of the region
    /// and the region defined by the <paramref name="rect"/> parameter.
    /// </summary>
    public virtual void Xor(RectangleF rect)
    {
        this.Xor(
            new Rectangle(
                (int)Math.Round(rect.X, 0), 
                (int)Math.Round(rect.Y, 0),
                (int)Math.Round(rect.Width, 0),
                (int)Math.Round(rect.Height, 0)));
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the exclusive union of the region
    /// and the region defined by the <paramref name="rect"/> parameter.
    /// </summary>
    public virtual void Xor(Rectangle rect)
    {
        BoundsValue a = default(BoundsValue);
        a.d(
            Math.Min(rect.Left, rect.Right),
            Math.Min(rect.Top, rect.Bottom),
            Math.Max(rect.Left, rect.Right),
            Math.Max(rect.Top, rect.Bottom));
        this.Region.d(a, NativeRegion.B.Xor);
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the exclusive union of the region
    /// and the region defined by the <paramref name="path"/> parameter.
    /// </summary>
    public virtual void Xor(GraphicsPath path)
    {
        this.Xor(new RegionBase(path));
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the exclusive union of the region
    /// and the region defined by the <paramref name="region"/> parameter.
    /// </summary>
    public virtual void Xor(RegionBase region)
    {
        this.Region.d(region.GetNativeRegion(), NativeRegion.B.Xor);
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of subtraction of the region
    /// and the region defined by the <paramref name="rect"/> parameter.
    /// </summary>
    public virtual void Exclude(RectangleF rect)
    {
        this.Exclude(
            new Rectangle(
                (int)Math.Round(rect.X, 0),
                (int)Math.Round(rect.Y, 0),
                (int)Math.Round(rect.Width, 0),
                (int)Math.Round(rect.Height, 0)));
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of subtraction of the region
    /// and the region defined by the <paramref name="rect"/> parameter.
    /// </summary>
    public virtual void Exclude(Rectangle rect)
    {
        BoundsValue a = default(BoundsValue);
        a.d(
            Math.Min(rect.Left, rect.Right),
            Math.Min(rect.Top, rect.Bottom),
            Math.Max(rect.Left, rect.Right),
            Math.Max(rect.Top, rect.Bottom));
        this.Region.d(a, NativeRegion.B.Exclude);
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of subtraction of the region
    /// and the region defined by the <paramref name="path"/> parameter.
    /// </summary>
    public virtual void Exclude(GraphicsPath path)
    {
        this.Exclude(new RegionBase(path));
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of subtraction of the region
    /// and the region defined by the <paramref name="region"/> parameter.
    /// </summary>
    public virtual void Exclude(RegionBase region)
    {
        this.Region.d(region.GetNativeRegion(), NativeRegion.B.Exclude);
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the complement of the region
    /// and the region defined by the <paramref name="rect"/> parameter.
    /// </summary>
    public virtual void Complement(RectangleF rect)
    {
        this.Complement(
            new Rectangle(
                (int)Math.Round(rect.X, 0), 
                (int)Math.Round(rect.Y, 0),
                (int)Math.Round(rect.Width, 0),
                (int)Math.Round(rect.Height, 0)));
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the complement of the region
    /// and the region defined by the <paramref name="rect"/> parameter.
    /// </summary>
    public virtual void Complement(Rectangle rect)
    {
        BoundsValue a = default(BoundsValue);
        a.d(
            Math.Min(rect.Left, rect.Right),
            Math.Min(rect.Top, rect.Bottom),
            Math.Max(rect.Left, rect.Right),
            Math.Max(rect.Top, rect.Bottom));
        this.Region.d(a, NativeRegion.B.Complement);
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the complement of the region
    /// and the region defined by the <paramref name="path"/> parameter.
    /// </summary>
    public virtual void Complement(GraphicsPath path)
    {
        this.Complement(new RegionBase(path));
    }

    /// <summary>
    /// Updates this <see cref="RegionBase"/> to position of the complement of the region
    /// and the region defined by the <paramref name="region"/> parameter.
    /// </summary>
    public virtual void Complement(RegionBase region)
    {
        this.Region.d(region.GetNativeRegion(), NativeRegion.B.Complement);
    }

    /// <summary>
    /// Offsets the coordinates of this <see cref="RegionBase"/> by the specified amount.
    /// </summary>
    public virtual void Translate(float dx, float dy)
    {
        this.Translate((int)Math.Round(dx, 0), (int)Math.Round(dy, 0));
    }

    /// <summary>
    /// Offsets the coordinates of this <see cref="RegionBase"/> by the specified amount.
    /// </summary>
    public virtual void Translate(int dx, int dy)
    {
        Region.jua(dx, dy);
    }

    /// <summary>
    /// Transforms this <see cref="RegionBase"/> by the specified <see cref="Matrix"/> object.
    /// </summary>
    /// <param name="matrix">Matrix to transform.</param>
    public virtual void Transform(Matrix matrix)
    {
        // Checked first, because the identity test on the next step would otherwise fail on a null
        // matrix.
        if (matrix == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405790797));
        }

        // Nothing to transform for an identity matrix or an infinite region.
        if (matrix.IsIdentity || this.IsInfiniteCore())
        {
            return;
        }

        // Check if region is rectangular and transformation does not deform it - simple transformation.
        if (this.Region.v() && matrix.d().v())
        {
            BoundsValue boundingRawRect = this.Region.d();

            Point[] transformModel = 
            {
                new Point(boundingRawRect.cli, boundingRawRect.clj),
                new Point(boundingRawRect.clk, boundingRawRect.t)
            };

            matrix.TransformPoints(transformModel);
            
            BoundsValue transformedRect = default(BoundsValue);
            transformedRect.d(
                transformModel[0].X, 
                transformModel[0].Y, 
                transformModel[1].X, 
                transformModel[1].Y);

            // The corners are put back in order after the transform, because a negative scale can
            // swap them.
            transformedRect.jaw();
            
            this.Region = new NativeRegion(transformedRect);
            
            return;
        }

        // Process raw and converted regions, if they're valid.
        GradientKind rawRegion = new GradientKind();
        // If the raw form cannot be read, the region is left unchanged and no error is raised.
        if (this.Region.d(ref rawRegion))
        {
            GradientKind transformedRaw = new GradientKind();
            rawRegion.d(matrix.d(), transformedRaw);
            BoundsValue convertedRegion = PathConverter.d(transformedRaw.jnu());
            this.Region = new NativeRegion();
            this.Region.d(transformedRaw, new NativeRegion(convertedRegion));
        }
    }

    /// <summary>
    /// Gets a bounding <see cref="RectangleF"/> that bounds this <see cref="RegionBase"/>.
    /// </summary>
    public virtual RectangleF GetBounds(Graphics graphics)
    {
        BoundsValue bRect = this.Region.d();
        return new RectangleF(bRect.cli, bRect.clj, bRect.d(), bRect.v());
    }

    /// <summary>
    /// Returns an array of <see cref="RectangleF"/> structures that approximate this <see cref="RegionBase"/>
    /// after the specified <see cref="Matrix"/> is applied.
    /// </summary>
    public virtual RectangleF[] GetScans(Matrix matrix)
    {
        if (matrix == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405790778));
        }

        // An empty region returns a zero-length array, never null.
        if (this.Region.jtw()) // Empty region has no scans
        {
            return new RectangleF[0];
        }

        if (this.Region.v()) // Fast formula for rectangular region.
        {
            BoundsValue bRect = this.Region.d();
            RectangleF f = new RectangleF(bRect.cli, bRect.clj, bRect.d(), bRect.v());
            return new RectangleF[] { RegionBase.TransformRectangle(f, matrix) };
        }

        // The layout read here: the scan-band count is at index 5 and the rectangle count at index
        // 6. The first top edge follows, then for each band its bottom edge, its pair count and
        // its x pairs, with one trailing word that is skipped.
        int[] sliceForm = this.Region.jtx(); // Slow formula for complex region.
        int maxCount, upperBound = 5, n, m, yMin, result, xMin, xMax;
        maxCount = sliceForm[upperBound++];

        RectangleF[] compensations = new RectangleF[sliceForm[upperBound++]];
        result = 0;
        yMin = sliceForm[upperBound++];

        for (n = 0; n < maxCount; n++)
        {
            int yMax;
            yMax = sliceForm[upperBound++];

            for (m = sliceForm[upperBound++]; m > 0; m--)
            {
                xMin = sliceForm[upperBound++];
                xMax = sliceForm[upperBound++];

                // Each band's top edge is the previous band's bottom edge, so the bands join with
                // no gaps between them.
                compensations[result++] = RegionBase.TransformRectangle(RectangleF.FromLTRB(xMin, yMin, xMax, yMax), matrix);
            }

            yMin = yMax;
            upperBound++;
        }

        return compensations;
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> has no interior.
    /// </summary>
    public bool IsEmpty(Graphics graphics)
    {
        // The graphics argument is only checked for null. The result does not depend on it.
        if (graphics == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405790771));
        }

        return this.Region.jtw();
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> is an infinite region that encloses all points in the drawing surface.
    /// </summary>
    public bool IsInfinite(Graphics graphics)
    {
        if (graphics == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405790768));
        }

        return this.IsInfiniteCore();
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> contains the specified point.
    /// </summary>
    public bool Contains(float x, float y)
    {
        return this.Contains(new PointF(x, y), null);
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> contains the specified point.
    /// </summary>
    public bool Contains(PointF point)
    {
        return this.Contains(point, null);
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> contains the specified point.
    /// </summary>
    public bool Contains(float x, float y, Graphics graphics)
    {
        return this.Contains(new PointF(x, y), graphics);
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> contains the specified point.
    /// </summary>
    public bool Contains(PointF point, Graphics graphics)
    {
        // The point is rounded to whole pixels, so 2.4 and 1.6 both test pixel 2.
        return ContainsPoint(
            new Point(
                (int)Math.Round(point.X, 0), 
                (int)Math.Round(point.Y, 0)), graphics);
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> and the region defined by the <paramref name="rect"/> parameter intersect.
    /// </summary>
    public bool Contains(float x, float y, float width, float height)
    {
        return this.Contains(new RectangleF(x, y, width, height), null);
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> and the region defined by the <paramref name="rect"/> parameter intersect.
    /// </summary>
    public bool Contains(RectangleF rect)
    {
        return this.Contains(rect, null);
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> and the region defined by the <paramref name="rect"/> parameter intersect.
    /// </summary>
    public bool Contains(float x, float y, float width, float height, Graphics graphics)
    {
        return this.Contains(new RectangleF(x, y, width, height), graphics);
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> and the region defined by the <paramref name="rect"/> parameter intersect.
    /// </summary>
    public bool Contains(RectangleF rect, Graphics graphics)
    {
        return this.ContainsRectangle(
            new Rectangle(
                (int)Math.Round(rect.X, 0),
                (int)Math.Round(rect.Y, 0),
                (int)Math.Round(rect.Width, 0),
                (int)Math.Round(rect.Height, 0)), graphics);
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> contains the specified point.
    /// </summary>
    public bool Contains(int x, int y, Graphics graphics)
    {
        return this.ContainsPoint(new Point(x, y), graphics);
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> contains the specified point.
    /// </summary>
    public bool Contains(Point point)
    {
        return this.ContainsPoint(point, null);
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> contains the specified point.
    /// </summary>
    public virtual bool ContainsPoint(Point point, Graphics graphics)
    {
        return this.Region.d(point.X, point.Y);
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> and the interior of the specified rectangle intersect.
    /// </summary>
    public bool Contains(int x, int y, int width, int height)
    {
        return this.ContainsRectangle(new Rectangle(x, y, width, height), null);
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> and the interior of the specified rectangle intersect.
    /// </summary>
    public bool Contains(Rectangle rect)
    {
        return this.ContainsRectangle(rect, null);
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> and the interior of the specified rectangle intersect.
    /// </summary>
    public bool Contains(int x, int y, int width, int height, Graphics graphics)
    {
        return this.ContainsRectangle(new Rectangle(x, y, width, height), graphics);
    }

    /// <summary>
    /// Finds out whether this <see cref="RegionBase"/> and the interior of the specified rectangle intersect.
    /// </summary>
    public virtual bool ContainsRectangle(Rectangle rect, Graphics graphics)
    {
        BoundsValue bRect = default(BoundsValue);
        bRect.d(rect.Left, rect.Top, rect.Right, rect.Bottom);
        return this.Region.v(bRect);
    }

    internal virtual GradientKind GetRawRegion()
    {
        GradientKind rawRgn = new GradientKind();
        this.Region.d(ref rawRgn);
        return rawRgn;
    }

    internal virtual void Reset()
    {
        // Does no action for default region, cause it has no allocated resources.
    }

    /// <summary>
    /// Check if region is infinite.
    /// </summary>
    internal static bool IsInfiniteRegion(NativeRegion region)
    {
        // Infinity is defined only by exact equality with the infinite bounds. A rectangle that is
        // one pixel smaller counts as finite.
        if (!region.v()) // Only a rectangular region can be infinite.
        {
            return false;
        }

        BoundsValue bRect = region.d();
        return bRect.cli == RegionBase.InfiniteBounds.Left &&
               bRect.clj == RegionBase.InfiniteBounds.Top &&
               bRect.clk == RegionBase.InfiniteBounds.Right &&
               bRect.t == RegionBase.InfiniteBounds.Bottom;
    }

    /// <summary>
    /// Applies the specified matrix to a rectangle.
    /// </summary>
    private static RectangleF TransformRectangle(RectangleF rect, Matrix matrix)
    {
        RectangleF transformModel = rect;
        if (matrix.IsIdentity)
        {
            return transformModel;
        }

        LayerState r = matrix.d();
        LayoutFlags type = r.d();

        if ((type & LayoutFlags.Scaling) != 0)
        {
            float left = rect.X * r.izf();
            float top = rect.Y * r.t();
            float width = rect.Width * r.izf();
            float height = rect.Height * r.t();

            // A negative scale flips the rectangle. The origin moves by the width so the width can
            // stay positive. For example, x=10 and width 5 at a scale of -1 give left -15 and
            // width 5.
            if (width < 0)
            {
                left += width;
                width = -width;
            }

            if (height < 0)
            {
                top += height;
                height = -height;
            }

            transformModel = new RectangleF(left, top, width, height);
        }

        // When the mirror flag is present, this result replaces any scaling result. The rectangle
        // is rebuilt from its corners with their signs applied.
        if ((type & LayoutFlags.Mirror) != 0)
        {
            float left = rect.X * r.n();
            float top = rect.Y * r.B();
            float right = rect.Right * r.n();
            float bottom = rect.Bottom * r.B();
            transformModel = RectangleF.FromLTRB(left, top, right, bottom);
        }

        // The offset is applied to the result, after any scaling or mirroring.
        if ((type & LayoutFlags.OffsetOnly) != 0)
        {
            transformModel.X += r.iyy();
            transformModel.Y += r.izd();
        }

        return transformModel;
    }

    /// <summary>
    /// Check if region is infinite.
    /// </summary>
    protected virtual bool IsInfiniteCore()
    {
        return RegionBase.IsInfiniteRegion(this.Region);
    }
}
