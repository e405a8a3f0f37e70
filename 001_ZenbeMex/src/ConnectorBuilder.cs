/// <summary>
/// Builds a group of gradient-filled shapes, one per connector, from the start and end index pairs
/// that ReadIndices stored. Subclasses supply each shape's gradient and transform.
/// </summary>
internal abstract class ConnectorBuilder : ConnectorBase
{
    private int[] startIndices;

    private int[] endIndices;

    protected ConnectorBuilder()
    {
    }

    public override void ReadIndices(BinaryInput input, int count)
    {
        // The pairs are interleaved in the input as a start Int32 followed by an end Int32, and
        // calling this again replaces the previous arrays.
        startIndices = new int[count];
        endIndices = new int[count];
        for (int i = 0; i < count; i++)
        {
            startIndices[i] = input.ReadInt32();
            endIndices[i] = input.ReadInt32();
        }
    }

    public override ShapeGroup BuildConnectors(System.Drawing.PointF[] points, ColorValue2[] colors)
    {
        ShapeGroup group = new ShapeGroup(null);
        // ReadIndices must run first, because the index arrays are null until then; each index
        // must be valid in both the points array and the colors array.
        for (int i = 0; i < startIndices.Length; i++)
        {
            System.Drawing.PointF pointF = points[startIndices[i]];
            ColorValue2 startColor = colors[startIndices[i]];
            System.Drawing.PointF pointF2 = points[endIndices[i]];
            ColorValue2 endColor = colors[endIndices[i]];
            // FromLTRB gives a negative width or height when the end point lies left of or above
            // the start, and the result goes through MathUtil.Normalize before it is used.
            System.Drawing.RectangleF rectangleF = MathUtil.Normalize(System.Drawing.RectangleF.FromLTRB(pointF.X, pointF.Y, pointF2.X, pointF2.Y));
            DrawingShape shape = DrawingShape.Create(rectangleF);
            shape.SetFill((FillSource2)GetConnector(pointF, pointF2, startColor, endColor));
            shape.SetTransform(GetBounds(rectangleF));
            group.Add((Drawable)shape);
        }
        return group;
    }

    protected abstract TransformMatrix GetBounds(System.Drawing.RectangleF bounds);

    protected abstract GradientSource GetConnector(System.Drawing.PointF start, System.Drawing.PointF end, ColorValue2 startColor, ColorValue2 endColor);
}
