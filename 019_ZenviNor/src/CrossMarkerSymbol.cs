using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

/// <summary>
/// Point drawn as a cross marker
/// </summary>
internal sealed class CrossMarkerSymbol : ContentBlock, IGeometryHolder, IIgesDrawableSource, DrawableBase, IChildProvider, IPoint3DProvider, IMeasurable
{
    private Point3D point;
    private IMeshElement[] igesAspects;
    private double sizeTolerance;

    /// <summary>
    /// Gets the child elements
    /// </summary>
    public IMeshElement[] GetChildren()
    {
        return this.igesAspects;
    }

    /// <summary>
    /// Gets the point coordinates
    /// </summary>
    public Point3D GetPosition3D()
    {
        return this.point;
    }

    /// <summary>
    /// Gets drawable objects from entity
    /// </summary>
    /// <param name="attributes">Drawable attributes</param>
    /// <returns>drawable objects</returns>
    public IIgesDrawable[] CreateDrawables(IDrawableProperties attributes)
    {
        // Only a point without child aspects draws its own cross; otherwise nothing is returned
        // here.
        if (igesAspects.Length == 0)
        {
            // Arm half-length is ten times the line thickness; thickness 0.5 gives arms from -5 to
            // 5.
            double size = attributes.LineThickness * 10;

            // A near-zero size falls back to 0.1 so the cross stays visible.
            if (System.Math.Abs(size) < sizeTolerance)
                size = 0.1;

            // Two polylines through the origin, one along X and one along Y, in local coordinates.
            return new IIgesDrawable[2]
            {
                new Polyline(attributes, new Point3D[]{new Point3D(-size, 0, 0), new Point3D(size, 0, 0)}),
                new Polyline(attributes, new Point3D[]{new Point3D(0, -size, 0), new Point3D(0, size, 0)})
            };
        }
        else
            return new IIgesDrawable[0];
    }

    /// <summary>
    /// Always reports 4 regardless of scope or lookup.
    /// </summary>
    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        return 4;
    }
}
