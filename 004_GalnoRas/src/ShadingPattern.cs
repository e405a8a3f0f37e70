/*
 * PDF pattern object for a linear gradient brush. It writes a Pattern dictionary of PatternType 2
 * with a ShadingType 2 (axial) shading in the grayscale colour space, extended past both ends. The
 * end points come from the brush geometry, and the pattern matrix and a function object are built
 * from the brush. TryRender lets an existing pattern be reused when a later brush and transform
 * match it field by field.
 */
using System.Drawing;

internal sealed class ShadingPattern : PdfIndirectObject, ITextRenderer
{
    private readonly BoundedElement2 brush;
    private readonly TransformMatrix matrix;
    private readonly PdfObject2 function;

    /// <summary>
    /// The function object is created here from the owner and the brush, and is later written as
    /// its own object.
    /// </summary>
    internal ShadingPattern(FormFieldContext context, BoundedElement2 brush, TransformMatrix matrix)
        : base(context)
    {
        this.brush = brush;
        this.matrix = matrix;
        function = ImageDictionary.Create(GetOwner(), this.brush);
    }

    protected override void WriteBody(PdfWriter writer)
    {
        writer.caww();
        writer.cawu("/Type", "/Pattern");
        writer.caws("/PatternType", 2);
        writer.caws("/Shading");
        writer.caww();
        writer.caws("/ShadingType", 2);
        // Extend true, true carries the end colours beyond both axis end points.
        writer.caws("/Extend", new bool[] { true, true });
        writer.cawu("/ColorSpace", ColorSpace3.GetGrayscaleSpace().GetName());
        PointF[] points = LineGeometry.GetLinePoints(brush);
        // Coords are the axis end points x0 y0 x1 y1, taken from the first two points of the brush
        // geometry.
        writer.caws("/Coords", new float[] { points[0].X, points[0].Y, points[1].X, points[1].Y });
        writer.cawu("/Function", function.ReferenceString());
        writer.cawx();
        writer.caws("/Matrix", matrix);
        writer.cawx();
    }

    /// <summary>
    /// This overload writes only the function object.
    /// </summary>
    protected override void WriteBody(FontStream stream)
    {
        function.WriteTo(stream);
    }

    /// <summary>
    /// Returns true only when the candidate is a BoundedElement2, TransformMatrix.aqby accepts the
    /// transform against this pattern's matrix, and every brush field matches.
    /// </summary>
    public bool TryRender(Brush2 candidate, TransformMatrix transform)
    {
        var other = candidate as BoundedElement2;
        if (other == null)
        {
            return false;
        }
        if (!TransformMatrix.aqby(transform, matrix))
        {
            return false;
        }
        return MatchesBrush(brush, other);
    }

    /// <summary>
    /// The checks run in order and stop at the first difference: anchor, alignment, bounds, stops,
    /// sample values, sample weights, then tiling mode.
    /// </summary>
    private static bool MatchesBrush(BoundedElement2 first, BoundedElement2 second)
    {
        if (!ArgbColor3.IsEqual(first.GetAnchor(), second.GetAnchor()))
        {
            return false;
        }
        if (!ArgbColor3.IsEqual(first.GetAlignment(), second.GetAlignment()))
        {
            return false;
        }
        if (!first.GetBounds().Equals(second.GetBounds()))
        {
            return false;
        }
        if (!StopsEqual(first.GetChildren(), second.GetChildren()))
        {
            return false;
        }
        if (!ArrayComparer.auwy(first.GetSampleValues(), second.GetSampleValues()))
        {
            return false;
        }
        if (!ArrayComparer.auwy(first.GetSampleWeights(), second.GetSampleWeights()))
        {
            return false;
        }
        if (first.GetTilingMode() != second.GetTilingMode())
        {
            return false;
        }
        return true;
    }

    private static bool StopsEqual(GradientStop2[] first, GradientStop2[] second)
    {
        // Two references to the same array, including both null, count as equal. Arrays count as
        // equal only when their lengths match and each pair of stops satisfies
        // GradientStop2.AreEqual.
        if (first == second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int i = 0; i < first.Length; i++)
        {
            if (!GradientStop2.AreEqual(first[i], second[i]))
            {
                return false;
            }
        }
        return true;
    }
}
