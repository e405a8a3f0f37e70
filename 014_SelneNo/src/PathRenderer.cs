/*
 * Wraps a ClosedShape in a CompositeShape that carries a fill mode and an optional pen and brush,
 * each converted to the drawing model's types, then appends it to the given ShapeGroup2. The two
 * short overloads stroke only or fill only, using FillMode.Alternate.
 */
using SelneNo;

internal static class PathRenderer
{
    public static void DrawPath(ClosedShape shape, Pen pen, Brush brush, ShapeGroup2 path, FillMode fillMode) {
        CompositeShape figure = new CompositeShape();
        figure.SetFillMode(GdiConverter.ToGdiFillMode(fillMode));
        if (pen != null)
            figure.SetPen(ImagingConverter.ToSystemPen(pen));
        if (brush != null)
            figure.SetBrush(BrushConverter3.ToBrushDefinition(brush));
        figure.AddChild(shape);
        path.AddChild(figure);
    }

    public static void DrawPath(ClosedShape shape, Pen pen, ShapeGroup2 path)
    {
        DrawPath(shape, pen, null, path, FillMode.Alternate);
    }

    public static void FillPath(ClosedShape shape, Brush brush, ShapeGroup2 path)
    {
        DrawPath(shape, null, brush, path, FillMode.Alternate);
    }
}
