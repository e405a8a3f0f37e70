/*
 * Parses a line operator with four numeric operands into two anchor points and builds a four-point
 * outline from them and the current point. ReadArrowPoints pops the operands and, only if all are
 * numeric, sets the fill flag and the arrow kind from the operator name, then stores the points.
 * ComputeShapePoints and ApplyTransformToPoints build the points array for arrow kind 1 or 2 and
 * mark it computed, and GetPoints throws until one of them has run. Both end by moving the current
 * point, or the view zoom, to the first anchor.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;

/// <summary>
/// Reads a line element with arrow points and computes its outline.
/// </summary>
internal sealed class LineShapeHandler : CurveElement
{
    /// <summary>
    /// Set by either compute method even when the arrow kind matched neither case.
    /// </summary>
    private bool pointsComputed;
    private PointF[] points;
    /// <summary>
    /// Stays 0 unless ParseOperator matched one of the first two operator names after upper-casing.
    /// </summary>
    private int arrowKind;

    public int GetArrowKind()
    {
        return this.arrowKind;
    }

    private void SetArrowKind(int value)
    {
        this.arrowKind = value;
    }

    public override PointF[] GetPoints()
    {
        if (!this.pointsComputed)
        {
            throw new AiParseException(StringTable.DecodeString(2109489783));
        }

        return this.points;
    }

    public override void ReadArrowPoints(AiDocument document, AiDocumentContext context, string operatorName, AiFormatVersion version, ValueConverter converter)
    {
        // Four operands are popped even when they are not all numeric; in that case nothing is
        // parsed and the anchors are left as they were.
        IRendererBinder[] operands = document.PopOperands(4);
        if (this.AreAllNumeric(operands))
        {
            this.ParseOperator(operatorName);
            this.SetAnchorPoints(new PointF[2]);
            for (int i = 0; i < 2; i++)
            {
                // Each point's operands come y first, then x: operands 0 and 1 give point 0 as
                // (op1, op0), and operands 2 and 3 give point 1 as (op3, op2).
                float x = ((ScalarFilterBase)operands[(i * 2) + 1]).GetValue();
                float y = ((ScalarFilterBase)operands[i * 2]).GetValue();
                this.GetAnchorPoints()[i] = new PointF(x, y);
            }
        }
    }

    public override void ComputeShapePoints(IAttributeSetter attributes)
    {
        AiShapeRenderer renderer = new AiShapeRenderer(
            (RectangleF)attributes.GetGraphicsState().GetBounds(),
            attributes.GetStrokeColor(),
            attributes.GetFillColor(),
            attributes.GetLineWidth(),
            attributes.GetBlendMode(),
            attributes.GetTransform().Clone());

        // Kind 1 outline is anchor 0, anchor 1, then the current point twice; the renderer gets
        // the current point twice, then anchor 1 and anchor 0, all rounded.
        if (this.GetArrowKind() == 1)
        {
            renderer.DrawArrow(
                Round(attributes.GetCurrentPoint().X),
                Round(attributes.GetCurrentPoint().Y),
                Round(attributes.GetCurrentPoint().X),
                Round(attributes.GetCurrentPoint().Y),
                Round(this.GetAnchorPoints()[1].X),
                Round(this.GetAnchorPoints()[1].Y),
                Round(this.GetAnchorPoints()[0].X),
                Round(this.GetAnchorPoints()[0].Y));
            this.points = new PointF[4];
            this.points[0] = new PointF(Round(this.GetAnchorPoints()[0].X), Round(this.GetAnchorPoints()[0].Y));
            this.points[1] = new PointF(Round(this.GetAnchorPoints()[1].X), Round(this.GetAnchorPoints()[1].Y));
            this.points[2] = new PointF(Round(attributes.GetCurrentPoint().X), Round(attributes.GetCurrentPoint().Y));
            this.points[3] = new PointF(Round(attributes.GetCurrentPoint().X), Round(attributes.GetCurrentPoint().Y));
        }

        // Kind 2 repeats anchor 0 instead: anchor 0, anchor 0, anchor 1, then the current point.
        if (this.GetArrowKind() == 2)
        {
            renderer.DrawArrow(
                Round(attributes.GetCurrentPoint().X),
                Round(attributes.GetCurrentPoint().Y),
                Round(this.GetAnchorPoints()[1].X),
                Round(this.GetAnchorPoints()[1].Y),
                Round(this.GetAnchorPoints()[0].X),
                Round(this.GetAnchorPoints()[0].Y),
                Round(this.GetAnchorPoints()[0].X),
                Round(this.GetAnchorPoints()[0].Y));
            this.points = new PointF[4];
            this.points[0] = new PointF(Round(this.GetAnchorPoints()[0].X), Round(this.GetAnchorPoints()[0].Y));
            this.points[1] = new PointF(Round(this.GetAnchorPoints()[0].X), Round(this.GetAnchorPoints()[0].Y));
            this.points[2] = new PointF(Round(this.GetAnchorPoints()[1].X), Round(this.GetAnchorPoints()[1].Y));
            this.points[3] = new PointF(Round(attributes.GetCurrentPoint().X), Round(attributes.GetCurrentPoint().Y));
        }

        this.pointsComputed = true;
        // The first anchor becomes the new attribute point, unrounded.
        attributes.SetAttribute(new PointF(this.GetAnchorPoints()[0].X, this.GetAnchorPoints()[0].Y));
    }

    public override void ApplyTransformToPoints(CanvasContext canvas, IGraphicsState state)
    {
        PointF origin = canvas.GetViewOrigin();
        if (this.GetArrowKind() == 1)
        {
            this.points = new PointF[4];
            this.points[0] = new PointF(this.GetAnchorPoints()[0].X, this.GetAnchorPoints()[0].Y);
            this.points[1] = new PointF(this.GetAnchorPoints()[1].X, this.GetAnchorPoints()[1].Y);
            // Here the current zoom values take the place of the current point; they are read
            // before they are overwritten below.
            this.points[2] = new PointF(canvas.GetZoomX(), canvas.GetZoomY());
            this.points[3] = new PointF(canvas.GetZoomX(), canvas.GetZoomY());
        }

        if (this.GetArrowKind() == 2)
        {
            this.points = new PointF[4];
            this.points[0] = new PointF(this.GetAnchorPoints()[0].X, this.GetAnchorPoints()[0].Y);
            this.points[1] = new PointF(this.GetAnchorPoints()[0].X, this.GetAnchorPoints()[0].Y);
            this.points[2] = new PointF(this.GetAnchorPoints()[1].X, this.GetAnchorPoints()[1].Y);
            this.points[3] = new PointF(canvas.GetZoomX(), canvas.GetZoomY());
        }

        this.pointsComputed = true;
        // Zoom moves to anchor 0 after the points are built, so whatever is drawn next starts from
        // there.
        canvas.SetZoomX(this.GetAnchorPoints()[0].X);
        canvas.SetZoomY(this.GetAnchorPoints()[0].Y);
        // When neither kind matched, points keeps any earlier array; it is null only if no array
        // was ever built, and then no clip is made.
        if (this.points == null)
        {
            return;
        }

        // The points are reversed and shifted by the view origin before clipping; point 3 at (110,
        // 60) with origin (100, 50) becomes the first vertex, (10, 10).
        PointF[] polygon = new PointF[4];
        polygon[0] = new PointF(this.GetPoints()[3].X - origin.X, this.GetPoints()[3].Y - origin.Y);
        polygon[1] = new PointF(this.GetPoints()[2].X - origin.X, this.GetPoints()[2].Y - origin.Y);
        polygon[2] = new PointF(this.GetPoints()[1].X - origin.X, this.GetPoints()[1].Y - origin.Y);
        polygon[3] = new PointF(this.GetPoints()[0].X - origin.X, this.GetPoints()[0].Y - origin.Y);
        canvas.ClipToPolygon(polygon);
    }

    private static int Round(float value)
    {
        // Halves round away from zero, so 2.5 gives 3 and -2.5 gives -3, where Math.Round's
        // default would give 2 and -2.
        return (int)Math.Round((double)value, MidpointRounding.AwayFromZero);
    }

    private bool AreAllNumeric(IRendererBinder[] operands)
    {
        for (int i = 0; i < operands.Length; i++)
        {
            // Only Real and Integer nodes count as numeric; an empty array returns true.
            if (operands[i].GetNodeType() != AiNodeType.Real && operands[i].GetNodeType() != AiNodeType.Integer)
            {
                return false;
            }
        }

        return true;
    }

    private void ParseOperator(string value)
    {
        // Names are compared ordinally and case-sensitively: fill is on for the first pair of
        // names, off for the second, and any other name throws.
        if (string.Equals(StringTable.DecodeString(2109489813), value, StringComparison.Ordinal)
            || string.Equals(StringTable.DecodeString(2109489797), value, StringComparison.Ordinal))
        {
            this.SetFilled(true);
        }
        else if (string.Equals(StringTable.DecodeString(2109490029), value, StringComparison.Ordinal)
            || string.Equals(StringTable.DecodeString(2109489821), value, StringComparison.Ordinal))
        {
            this.SetFilled(false);
        }
        else
        {
            throw new AiFormatException(StringTable.DecodeString(2109489567));
        }

        // The arrow kind compares the upper-cased name with the two fill-on names, so it is also
        // set for a fill-off name whose upper-case form equals one of them.
        if (string.Equals(StringTable.DecodeString(2109489813), value.ToUpper(), StringComparison.Ordinal))
        {
            this.SetArrowKind(1);
        }

        if (string.Equals(StringTable.DecodeString(2109489797), value.ToUpper(), StringComparison.Ordinal))
        {
            this.SetArrowKind(2);
        }
    }
}
