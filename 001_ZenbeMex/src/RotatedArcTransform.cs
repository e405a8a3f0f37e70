/// <summary>
/// Path command that appends an elliptical arc from the anchor's current point. Width, height and
/// the two angle formulas are evaluated against the anchor bounds. The ellipse center is placed so
/// the current point sits at the adjusted start angle. The figure then gets either an ArcGeometry2
/// or, for a near-flat ellipse, an end point, and the anchor's current point moves to that end.
/// </summary>
internal sealed class RotatedArcTransform : IDocumentCursor
{
    private LengthValue width;
    private FormulaExpression startAngle;
    private FormulaExpression endAngle;
    private LengthValue height;
    public RotatedArcTransform()
    {
    }
    public ShapeKind Kind
    {
        get
        {
            return ShapeKind.ArcTo;
        }
    }
    public IDocumentCursor Clone()
    {
        // Width and height are copied through dfvk, while the angle expressions are shared with
        // the original.
        RotatedArcTransform copy = (RotatedArcTransform)MemberwiseClone();
        if (width != null)
        {
            copy.width = width.dfvk();
        }
        if (height != null)
        {
            copy.height = height.dfvk();
        }
        return copy;
    }
    public void ApplyTransform(IAnchorPoint anchor, PathFigure figure)
    {
        double widthValue = Width().dfvk(anchor.Bounds());
        double heightValue = Height().dfvk(anchor.Bounds());
        // When both dimensions are under 1, nothing is added and the current point stays where it
        // is.
        if (widthValue < 1d && heightValue < 1d)
        {
            return;
        }
        double verticalRadius, horizontalRadius;
        double start = StartAngle().EvaluateRounded(anchor.Bounds());
        double swing = EndAngle().EvaluateRounded(anchor.Bounds());
        System.Drawing.PointF current = anchor.bqzn();
        // Width feeds verticalRadius and Height feeds horizontalRadius, and AdjustAngle receives
        // height before width, consistent with this pairing.
        verticalRadius = anchor.bqzn(Width(), false);
        horizontalRadius = anchor.bqzn(Height(), true);
        double angle = AdjustAngle(heightValue, widthValue, start);
        double centerX = System.Math.Round(current.X - horizontalRadius * System.Math.Cos(angle));
        double centerY = System.Math.Round(current.Y - verticalRadius * System.Math.Sin(angle));
        // When only one dimension is under 1, the end point on the flattened ellipse at start +
        // swing is passed to eqjs together with the current point, instead of an arc.
        if (widthValue < 1d || heightValue < 1d)
        {
            double endAngleValue = start + swing;
            endAngleValue = AdjustAngle(heightValue, widthValue, endAngleValue);
            double endX = centerX + horizontalRadius * System.Math.Cos(endAngleValue);
            double endY = centerY + verticalRadius * System.Math.Sin(endAngleValue);
            System.Drawing.PointF end = new System.Drawing.PointF((float)endX, (float)endY);
            figure.eqjs(current, end);
            anchor.bqzn(end);
            return;
        }
        double left = centerX - horizontalRadius;
        double top = centerY - verticalRadius;
        // The bounding box starts at the center minus the radii and measures twice each radius;
        // both angles pass through adyg.
        ArcGeometry2 arc = new ArcGeometry2(new System.Drawing.RectangleF((float)left, (float)top, (float)(horizontalRadius * 2d), (float)(verticalRadius * 2d)), MathUtil.adyg(start), MathUtil.adyg(swing), heightValue * 2d, widthValue * 2d);
        figure.eqjr(arc);
        anchor.bqzn(arc.dkks());
    }
    /// <summary>
    /// Scales the sine by 1/vertical and the cosine by 1/horizontal, using a factor of 1 for values
    /// under 1, then takes atan2. For example, π/4 with horizontal 2 and vertical 1 gives
    /// atan2(0.707, 0.354) ≈ 1.107.
    /// </summary>
    private static double AdjustAngle(double horizontal, double vertical, double angle)
    {
        return System.Math.Atan2((vertical < 1d ? 1d : 1 / vertical) * System.Math.Sin(angle), (horizontal < 1d ? 1d : 1 / horizontal) * System.Math.Cos(angle));
    }
    public void WriteDebugInfo(ElementWriter4 writer)
    {
        writer.eycm(StringTable.cgza(1247248794), StringTable.cgza(1247248788), Width().dfvl(), StringTable.cgza(1247248771), Height().dfvl(), StringTable.cgza(1247248762), StartAngle().Text(), StringTable.cgza(1247248758), EndAngle().Text());
    }
    internal LengthValue Width()
    {
        return width;
    }
    internal void SetWidth(LengthValue value)
    {
        width = value;
    }
    internal LengthValue Height()
    {
        return height;
    }
    internal void SetHeight(LengthValue value)
    {
        height = value;
    }
    internal FormulaExpression StartAngle()
    {
        return startAngle;
    }
    internal void SetStartAngle(FormulaExpression value)
    {
        startAngle = value;
    }
    internal FormulaExpression EndAngle()
    {
        return endAngle;
    }
    internal void SetEndAngle(FormulaExpression value)
    {
        endAngle = value;
    }
}
