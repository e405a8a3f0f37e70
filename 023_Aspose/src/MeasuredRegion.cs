/*
 * Stores a snapshot of drawing state, optionally tied to a GraphicsContainer, with value equality
 * over bounds, visible bounds and page unit only.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Represents the state of <see cref="T:System.Drawing.Graphics" />
/// </summary>
internal sealed class MeasuredRegion : Font2
{
    private System.Drawing.RectangleF bounds;
    private System.Drawing.RectangleF visibleBounds;
    private System.Drawing.GraphicsUnit pageUnit;
    private System.Drawing.Drawing2D.GraphicsContainer container;
    /// <summary>
    /// Initializes a new instance of the <see cref="T:MeasuredRegion" /> class.
    /// </summary>
    /// <param name="graph"><see cref="T:System.Drawing.Graphics" /> object, that state is managed by the current instance.</param>
    public MeasuredRegion(System.Drawing.Graphics graph)
        : base(graph)
    {
    }
    /// <summary>
    /// Only the container is set; bounds stay empty and the page unit stays GraphicsUnit.World, the
    /// enum's zero value, until the setters run.
    /// </summary>
    public MeasuredRegion(System.Drawing.Drawing2D.GraphicsContainer container)
    {
        this.container = container;
    }
    public System.Drawing.Drawing2D.GraphicsContainer GetContainer()
    {
        return this.container;
    }
    public System.Drawing.RectangleF GetBounds()
    {
        return this.bounds;
    }
    public void SetBounds(System.Drawing.RectangleF value)
    {
        this.bounds = value;
    }
    public System.Drawing.RectangleF GetVisibleBounds()
    {
        return this.visibleBounds;
    }
    public void SetVisibleBounds(System.Drawing.RectangleF value)
    {
        this.visibleBounds = value;
    }
    public System.Drawing.GraphicsUnit GetPageUnit()
    {
        return this.pageUnit;
    }
    public void SetPageUnit(System.Drawing.GraphicsUnit value)
    {
        this.pageUnit = value;
    }
    /// <summary>
    /// The container and any base-class state are ignored, so states from different containers with
    /// equal fields compare equal; rectangles are compared as exact floats.
    /// </summary>
    protected bool ContentEquals(MeasuredRegion other)
    {
        return this.bounds.Equals(other.bounds) && this.visibleBounds.Equals(other.visibleBounds) && this.pageUnit == other.pageUnit;
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        // Requiring the exact runtime type keeps equality symmetric; since the class is sealed,
        // this only rejects objects of other types.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return this.ContentEquals((MeasuredRegion)obj);
    }
    public override int GetHashCode()
    {
        // Mixes the same three fields that ContentEquals compares, multiplying by 397 and XOR-ing,
        // so equal states always get equal hash codes.
        return (this.bounds.GetHashCode() * 397 ^ this.visibleBounds.GetHashCode()) * 397 ^ (int)this.pageUnit;
    }
}
