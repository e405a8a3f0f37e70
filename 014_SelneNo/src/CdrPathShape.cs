using SelneNo.FileFormats.Cdr.Types;

/// <summary>
/// Represents a shape described by a list of points.
/// </summary>
internal sealed class CdrPathShape : CdrPointNode
{
    /// <summary>
    /// Holds the path's points alongside the inherited node point. A null array is allowed and
    /// means the shape has no path points.
    /// </summary>
    private PointD[] points;
    private int flags;

    /// <summary>
    /// Initializes a new instance of the <see cref="CdrPathShape"/> class.
    /// </summary>
    public CdrPathShape()
    {
    }

    public PointD[] GetPoints()
    {
        return this.points;
    }

    public void SetPoints(PointD[] value)
    {
        this.points = value;
    }

    public int GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(int value)
    {
        this.flags = value;
    }

    /// <summary>
    /// Applies the transform to the node point and to all points.
    /// </summary>
    /// <param name="transform">The transform</param>
    public override void ApplyTo(Transform2D transform)
    {
        // The node point is always transformed, even when there are no path points.
        point.dkoo(transform);
        if (this.GetPoints() == null)
        {
            return;
        }

        for (int i = 0; i < this.GetPoints().Length; i++)
        {
            this.GetPoints()[i].dkoo(transform);
        }
    }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>
    /// Cloned object.
    /// </returns>
    public override CdrPointNode Clone()
    {
        CdrPathShape shape = new CdrPathShape();
        shape.SetPoint(GetPoint());
        shape.SetFlags(this.GetFlags());
        if (this.GetPoints() != null)
        {
            // A new array is made, so the clone and the original can be resized or replaced
            // independently. A null array stays null in the clone.
            shape.SetPoints(new PointD[this.GetPoints().Length]);
            for (int i = 0; i < shape.GetPoints().Length; i++)
            {
                shape.GetPoints()[i] = this.GetPoints()[i];
            }
        }

        return shape;
    }
}
