using System;

/// <summary>
/// Represents class for applying stroke styles to the graphics operation writer.
/// </summary>
internal sealed class StrokeStyler
{
    /// <summary>
    /// Brush converter.
    /// </summary>
    private readonly BrushConverter4 converter;

    /// <summary>
    /// Graphics operation writer.
    /// </summary>
    private readonly GraphicsOperationWriter writer;

    /// <summary>
    /// Initializes a new instance of the <see cref="StrokeStyler"/> class.
    /// </summary>
    /// <param name="converter">Brush converter.</param>
    /// <param name="writer">Graphics operation writer.</param>
    /// <exception cref="System.ArgumentNullException">
    /// converter
    /// or
    /// writer
    /// </exception>
    public StrokeStyler(BrushConverter4 converter, GraphicsOperationWriter writer)
    {
        if (converter == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312989624));
        }

        if (writer == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312989519));
        }

        this.converter = converter;
        this.writer = writer;
    }

    /// <summary>
    /// Applies the stroke style to the writer.
    /// </summary>
    /// <param name="stroke">The stroke style.</param>
    public void Apply(StrokeStyle stroke)
    {
        if (stroke == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312989506));
        }

        // Width is computed first because both the pen properties and the dash scaling below
        // depend on it.
        var width = UpdatePenWidth(stroke);
        UpdatePenProperties(stroke, width);
        UpdatePenStyle(stroke, width);
    }

    private static bool IsScaleValid(TransformMatrix matrix)
    {
        return matrix != null && MatrixHelper.IsScaleValid(matrix);
    }

    private static float[] UpdateDashArray(StrokeStyle stroke, float width)
    {
        float[] dashArray = DashPatternProvider.GetDashPattern(stroke);
        return Scale(dashArray, width);
    }

    private static float[] Scale(float[] a, float b)
    {
        float[] result = new float[a.Length];
        for (int i = 0; i < result.Length; i++)
        {
            // Abs keeps dash lengths non-negative even for a negative width or entry.
            result[i] = (float)System.Math.Abs(a[i] * b);
        }

        return result;
    }

    private float UpdatePenWidth(StrokeStyle stroke)
    {
        // Without a usable matrix, the stroke width is only clamped to at least 1.
        if (!IsScaleValid(writer.GetCurrentMatrix()))
        {
            return Math.Max(stroke.GetWidth(), 1f); // minimum pen width is 1.0
        }

        var matrix = MatrixHelper.ExtractScale(writer.GetCurrentMatrix());

        // the scaled width is large enough to be kept as it is
        if (MatrixHelper.GetScaleX(matrix, stroke.GetWidth()) >= 1f)
        {
            return stroke.GetWidth();
        }

        // Otherwise the pen takes the width that the inverted scale maps 1 to, so it never draws
        // thinner than one unit. For example, a scale of 0.1 with width 5 gives 0.5, so the width
        // becomes 10.
        matrix = matrix.Invert();
        return MatrixHelper.GetScaleX(matrix, 1f);
    }

    private void UpdatePenProperties(StrokeStyle stroke, float width)
    {
        writer.SetMiterLimit(stroke.GetMiterLimit());
        writer.SetLineWidth(width);
        writer.SetLineCap(GdiEnumMapper.ToCapStyle(stroke.GetStartCap()));
        writer.SetLineJoin(GdiEnumMapper.ToJoinStyle(stroke.GetLineJoin()));
        writer.SetFontSize(converter.ConvertBrush(stroke.GetBrush()));
    }

    private void UpdatePenStyle(StrokeStyle stroke, float width)
    {
        if (stroke.GetDashStyle() == System.Drawing.Drawing2D.DashStyle.Solid)
        {
            SetUpSolidPen();
            return;
        }

        UpdateDash(stroke, width);
    }

    private void UpdateDash(StrokeStyle stroke, float width)
    {
        // The offset is in pen-width units and is scaled like the pattern, so offset 2 at width 3
        // becomes 6.
        writer.SetDashOffset(stroke.GetDashOffset() * width);
        if (stroke.GetDashStyle() != System.Drawing.Drawing2D.DashStyle.Solid)
        {
            writer.SetDashPattern(UpdateDashArray(stroke, width));
        }
    }

    private void SetUpSolidPen()
    {
        // Both values are reset so a dash set by an earlier stroke does not carry over to a solid
        // one.
        writer.SetDashOffset(0f);
        writer.SetDashPattern(new float[0]);
    }
}
