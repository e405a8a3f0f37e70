/*
 * Loads polygons from GetSource() when LoadPolygons runs and turns them into path data as
 * polylines.
 */
using ZenbeMex;

internal sealed class PolygonPathSource : ResolvableBase
{
    private System.Drawing.PointF[][] polygons;
    public PolygonPathSource()
    {
    }

    public System.Drawing.PointF[][] Polygons()
    {
        return polygons;
    }

    private void SetPolygons(System.Drawing.PointF[][] value)
    {
        polygons = value;
    }

    protected override void LoadPolygons()
    {
        // Until this runs, polygons is null, so Polygons() returns null and IsSet throws
        // NullReferenceException.
        SetPolygons(GetSource().ReadPolygons());
    }

    public override PathData GetFlags()
    {
        return GeometryFactory.FromPolylines(Polygons(), true);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsSet()
    {
        // Returns true exactly when the loaded polygon array is empty.
        return Polygons().Length == 0;
    }
}
