/*
 * Describes the content of one page. It holds a fixed size, fill and wrap kinds, an origin, and
 * the shapes grouped first by header or footer and then by body. Geometry is created with a
 * reference back to this object, and HeaderFooterMap reads Geometry's parts. Bounds, AllShapes and
 * AllShapesMatch are recomputed on every access from ShapeGroups, using the shared delegates in
 * DelegateCache.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZenbeMex;

/// <summary>
/// Records the size of content on the page.
/// </summary>
internal sealed partial class Section2
{
    readonly HeaderFooterBounds mGeometry;
    readonly SizeF mSize;
    FillKind mFill;
    WrapKind mWrap;
    IReadOnlyList<HeaderFooterGroup<Inline2>> mShapeGroups;
    PointF mOrigin;

    public Section2(float width, float height)
    {
        mSize = new SizeF(width, height);
        mGeometry = new HeaderFooterBounds(this);
        Fill = FillKind.None;
    }

    public HeaderFooterBounds Geometry => mGeometry;

    /// <summary>
    /// Gets the size of the page.
    /// </summary>
    public SizeF Size => mSize;

    public FillKind Fill
    {
        get { return mFill; }
        set { mFill = value; }
    }

    public WrapKind Wrap
    {
        get { return mWrap; }
        set { mWrap = value; }
    }

    public Dictionary<HeaderFooterType, BoundsAggregator> HeaderFooterMap => Geometry.GetParts();

    /// <summary>
    /// Gets the bounding box of all shapes on the page.
    /// </summary>
    public RectangleF Bounds => AreaMath.GetBounds<Inline2>(AllShapes, DelegateCache.Instance.GetBounds);

    public IReadOnlyList<HeaderFooterGroup<Inline2>> ShapeGroups
    {
        get { return mShapeGroups; }
        set { mShapeGroups = value; }
    }

    /// <summary>
    /// ShapeGroups starts null and must be set before this, AllShapes or Bounds is read, because
    /// LINQ throws ArgumentNullException on a null source. An empty list makes All return true.
    /// </summary>
    public bool AllShapesMatch => ShapeGroups.All(DelegateCache.Instance.IsMatch);

    public PointF Origin
    {
        get { return mOrigin; }
        set { mOrigin = value; }
    }

    /// <summary>
    /// Flattens groups into bodies and bodies into shapes, then copies the result into a new array
    /// on each access.
    /// </summary>
    public IReadOnlyList<Inline2> AllShapes =>
        ShapeGroups
            .SelectMany<HeaderFooterGroup<Inline2>, BodyGroup<Inline2>>(DelegateCache.Instance.GetBodies)
            .SelectMany<BodyGroup<Inline2>, Inline2>(DelegateCache.Instance.GetShapes)
            .ToArray();

    private sealed partial class DelegateCache
    {
        /// <summary>
        /// A single shared instance supplies the delegates passed to the LINQ calls above.
        /// </summary>
        public static readonly DelegateCache Instance = new DelegateCache();
    }
}
