/*
 * Fills the inherited Points array with PointCount three-dimensional points read from the scope.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.Primitives;

internal sealed class PointArrayReader : PolylineDrawableFactory
{
    protected override void ReadPoints(ContextScope scope)
    {
        for (int i = 0; i < PointCount; i++)
        {
            // Each point takes three consecutive parameters starting at index 3, so point i reads
            // 3i+3, 3i+4 and 3i+5; point 1 reads 6, 7 and 8.
            double x = IgesNumberReader.ReadDouble(scope, 3 + i * 3);
            double y = IgesNumberReader.ReadDouble(scope, 4 + i * 3);
            double z = IgesNumberReader.ReadDouble(scope, 5 + i * 3);
            Points[i] = new Point3D(x, y, z);
        }
    }
}
