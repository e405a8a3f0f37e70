using System.Drawing;

/// <summary>
/// Draw reads pairs of start and end point indices. Fill later turns each pair into a shape
/// covering the rectangle between those two points. Each shape is filled by the subclass's
/// connector, formatted with its bounds, and all shapes are gathered under one node. Draw must run
/// before Fill, and every index must be valid for the points and colors arrays passed to Fill.
/// </summary>
internal abstract class LinkedShapeBuilder : GradientFillFactory
{
    private int[] startIndices;

    private int[] endIndices;

    public override void Draw(BinaryDataReader reader, int count)
    {
        startIndices = new int[count];
        endIndices = new int[count];
        for (int num = 0; num < count; num++)
        {
            startIndices[num] = reader.ReadInt32();
            endIndices[num] = reader.ReadInt32();
        }
    }

    protected abstract TransformMatrix CreateBounds(RectangleF rectangleF);

    protected abstract BoundedElement2 CreateConnector(PointF startPoint, PointF endPoint, ArgbColor3 startColor, ArgbColor3 endColor);

    public override CloneableNode Fill(PointF[] points, ArgbColor3[] colors)
    {
        CloneableNode node = new CloneableNode();
        // A count of zero in Draw makes this loop skip, so Fill returns an empty node.
        for (int i = 0; i < startIndices.Length; i++)
        {
            PointF pointF = points[startIndices[i]];
            ArgbColor3 color = colors[startIndices[i]];
            PointF pointF2 = points[endIndices[i]];
            ArgbColor3 color2 = colors[endIndices[i]];
            RectangleF rectangle = FloatComparer.Normalize(RectangleF.FromLTRB(pointF.X, pointF.Y, pointF2.X, pointF2.Y));
            AnnotationShape shape = AnnotationShape.CreateFromRectangle(rectangle);
            shape.SetFill((Brush2)CreateConnector(pointF, pointF2, color, color2));
            shape.SetFormat(CreateBounds(rectangle));
            node.AddChild((DrawingElement2)shape);
        }
        return node;
    }
}
