/// <summary>
/// Turns an arc around a DWF WHIP logical point into an open path. ArcTessellator produces points
/// at the chosen rasterization quality, and only their X and Y are copied into 2D vectors. A null
/// point yields null.
/// </summary>
internal abstract class WhipGeometryBuilder : DrawableElementFactory
{
    protected static PathGeometry3 CreateGeometry(float tableWidth, float tableHeight, ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint point, float width, float height, float angle, ZenviNor.ImageOptions.RasterizationQualityValue rasterizationQualityValue)
    {
        if (point == null)
        {
            return null;
        }
        ZenviNor.Primitives.Point3D[] array = ArcTessellator.TessellateArc(tableWidth, tableHeight, new ZenviNor.Primitives.Point3D(point.X, point.Y, 0.0, 1.0), width, height, angle, rasterizationQualityValue);
        Vector3D2[] array2 = new Vector3D2[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array2[i] = new Vector3D2(array[i].X, array[i].Y);
        }
        return PathGeometry3.FromPointsAndClosed(array2, false);
    }
}
