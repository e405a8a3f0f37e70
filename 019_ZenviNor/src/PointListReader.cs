/// <summary>
/// Fills Points with PointCount points read from the scope. A shared z comes from parameter 3, then
/// x,y pairs start at parameter 4, so point 1 reads parameters 6 and 7.
/// </summary>
internal sealed class PointListReader : PolylineDrawableFactory {
    protected override void ReadPoints(ContextScope scope) {
        double z = IgesNumberReader.ReadDouble(scope, 3);
        int index = 0;
        while (index < PointCount) {
            double x = IgesNumberReader.ReadDouble(scope, 4 + index * 2);
            double y = IgesNumberReader.ReadDouble(scope, 5 + index * 2);
            Points[index] = new ZenviNor.Primitives.Point3D(x, y, z);
            index++;
        }
    }
}
