/*
 * Reads a value count from a content block and turns the stored width, height, tip length,
 * rotation and origin into one closed polyline. The outline is built in local coordinates and then
 * rotated and placed.
 */
using ZenviNor.FileFormats.Iges.Drawables;
using PointClass = ZenviNor.Primitives.Point3D;
internal sealed class IgesPolygonDrawable : ContentBlock, IExtrudable, IIgesDrawableSource, DrawableBase, IChildProvider {
    private IMeshElement[] children;
    private PointClass origin;
    private PointClass endPoint;
    private double rotation;
    private int valueCount;
    private double height;
    private double width;
    private double tipLength;
    protected override int ReadValue(ContextScope scope, IStringLookup lookup) {
        // GetIntValue is called with 6, and the method returns 6 plus the count it reads, so a
        // count of 3 gives 9.
        valueCount = byteReader.GetIntValue(scope, 6);
        return 6 + valueCount;
    }
    public IIgesDrawable[] CreateDrawables(IDrawableProperties properties) {
        int index;
        PointClass[] points;
        PointClass start = new PointClass(0d, 0d, 0d);
        PointClass topLeft = new PointClass(0d, height, 0d);
        PointClass topRight = new PointClass(width, height, 0d);
        PointClass tip = new PointClass(width + tipLength, height / 2d, 0d);
        PointClass bottomRight = new PointClass(width, 0d, 0d);
        // The six points run from the start, up the left side, across the top, out to the tip at
        // mid height, down to the bottom right and back to the start, which closes the shape. For
        // example, width 4, height 2 and tip length 1 put the tip at (5, 1).
        points = new PointClass[]{start, topLeft, topRight, tip, bottomRight, start};
        PointClass rotated;
        for (index = 0; index < points.Length; index++) {
            // Rotation is applied to each local point before origin is added, so the origin offset
            // itself never passes through Rotate.
            rotated = PointMath2.Rotate(points[index], rotation);
            points[index] = PointMath2.Add(rotated, origin);
        }
        IIgesDrawable[] drawables = new Polyline[] {new Polyline(properties, points)};
        return drawables;
    }
    public IMeshElement[] GetChildren() {
        return children;
    }
    public PointClass GetOrigin() {
        return origin;
    }
    public PointClass GetEndPoint() {
        return endPoint;
    }
    public double GetThickness() {
        return rotation;
    }
}
