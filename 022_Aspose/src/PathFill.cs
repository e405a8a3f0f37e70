#region Using Directives


using Aspose.PSD;
using Aspose.PSD.Extensions;

#endregion

/// <summary>
/// Fill of a graphics path.
/// </summary>
internal sealed class PathFill : BrushItem
{
    /// <summary>
    /// The path to fill.
    /// </summary>
    private GraphicsPath _path;

    /// <summary>
    /// Class constructor.
    /// </summary>
    public PathFill()
    {
    }

    /// <summary>
    /// Gets or sets the path to fill.
    /// </summary>
    public GraphicsPath Path
    {
        get
        {
            return _path;
        }

        set
        {
            _path = value;
        }
    }

    /// <summary>
    /// Fills the specified image.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="bitmap">The bitmap.</param>
    /// <param name="graphics">The graphics.</param>
    /// <param name="brush">The brush.</param>
    protected override void RenderFill(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Brush brush)
    {
        // A GDI+ path is built for each call and disposed after the fill, so the stored path
        // itself is never altered.
        using (System.Drawing.Drawing2D.GraphicsPath graphicsPath = Path.ToGdiGraphicsPath())
        {
            graphics.FillPath(brush, graphicsPath);
        }
    }

    protected bool IsSameAs(PathFill other)
    {
        // The base comparison must succeed before the paths are compared. Two null paths count as
        // equal.
        return zmk(other) && Equals(_path, other._path);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // An exact runtime type match is required, so a derived type never equals a PathFill.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsSameAs((PathFill)obj);
    }

    public override int GetHashCode()
    {
        // 397 mixes the base hash with the path hash. A null path contributes 0, which agrees with
        // Equals treating two null paths as equal.
        return (base.GetHashCode() * 397) ^ (_path != null ? _path.GetHashCode() : 0);
    }
}
