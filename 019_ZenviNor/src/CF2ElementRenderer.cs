/*
 * Base for renderers of CF2 drawn elements. Each instance holds one element and a transform
 * matrix; subclasses supply a style and a point list, and shared helpers build a pen and transform
 * points.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.CF2;
using Point3D = ZenviNor.Primitives.Point3D;

#pragma warning disable 1591

internal abstract class CF2ElementRenderer
{
    protected CF2DrawnElement element;
    protected Matrix4 context;

    public abstract NodeBase5 CreateStyle(Cf2ImageRenderer renderer);

    public abstract List<Vector3D2> BuildPoints(CF2Image image);

    public CF2ElementRenderer(CF2DrawnElement drawnElement, Matrix4 matrix)
    {
        element = drawnElement;
        context = matrix;
    }

    protected ShapeGroup GetLinePen(Cf2ImageRenderer renderer)
    {
        // Elements that are not linear get no pen, so callers receive null.
        CF2LinearElement linear = element as CF2LinearElement;
        if (linear == null)
        {
            return null;
        }

        // An element whose color index is missing from the current image's color table is drawn in
        // black.
        ArgbColor3 penColor = ArgbColor3.Black;
        if (renderer.CurrentImage().Colors.ContainsKey(linear.ColorIndex))
        {
            penColor = renderer.CurrentImage().Colors[linear.ColorIndex];
        }

        return new ShapeGroup(DashPatternHelper.CreatePenForWidth(penColor, (float)linear.LineWidth));
    }

    public static Vector3D2 ToPoint(float x, float y, float z, Matrix4 matrix)
    {
        // The fourth coordinate is set to 1, so the matrix's translation applies.
        return ToPoint(new Point3D(x, y, (double)z, 1), matrix);
    }

    public static Vector3D2 ToPoint(Point3D p, Matrix4 matrix)
    {
        p.Transform(matrix);

        return new Vector3D2(p.X, p.Y, p.Z);
    }
}
