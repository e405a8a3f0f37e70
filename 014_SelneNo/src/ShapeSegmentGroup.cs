/*
 * Groups CDR style collections under a shape ID, an origin point and an order value, all exposed
 * as serialized properties.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Cdr.Types;

[ConfigurationAttribute(FormatKind.Binary)]
internal sealed class ShapeSegmentGroup
{
    private int shapeId;
    private PointD origin;
    private int order;
    private List<CdrStyleCollection> segments;

    /// <summary>
    /// This is the only place Segments is created. The three-argument constructor chains here, and
    /// the private setter prevents outside replacement, so AddSegment has a list to append to.
    /// </summary>
    [DefaultConstructorAttribute]
    public ShapeSegmentGroup() => this.Segments = new List<CdrStyleCollection>();

    public ShapeSegmentGroup(int a, PointD b, int c)
      : this()
    {
        this.ShapeId = a;
        this.Origin = b;
        this.Order = c;
    }

    [SerializedAttribute]
    public int ShapeId
    {
        get => this.shapeId;
        set => this.shapeId = value;
    }

    [SerializedAttribute]
    public PointD Origin
    {
        get => this.origin;
        set => this.origin = value;
    }

    [SerializedAttribute]
    public int Order
    {
        get => this.order;
        set => this.order = value;
    }

    [SerializedAttribute]
    public List<CdrStyleCollection> Segments
    {
        get => this.segments;
        private set => this.segments = value;
    }

    /// <summary>
    /// Appends in call order.
    /// </summary>
    public void AddSegment(CdrStyleCollection a) => this.Segments.Add(a);
}
