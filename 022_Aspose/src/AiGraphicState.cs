/*
 * Holds a center point and an enabled flag for an Ai graphic and uses them in three ways.
 * WriteDocument sets the center from the document's two operands and sets the flag from a string
 * token. WriteStyle passes the graphic's rounded position and center, plus its angle, to a
 * renderer, then stores the unrounded center as an attribute. WriteLayer draws a line from the
 * canvas zoom point to the center and then moves the zoom point to the center. Until WriteDocument
 * has set the center, the other two methods use (0, 0).
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;

/// <summary>
/// Represents the center and enabled state of an Ai graphic.
/// </summary>
internal sealed class AiGraphicState : AiObjectBase, IAiDocumentWriter
{
    private float x;

    private float y;

    private double angle;

    private float centerX;

    private float centerY;

    private bool isEnabled;

    public float GetCenterX()
    {
        return this.centerX;
    }

    private void SetCenterX(float value)
    {
        this.centerX = value;
    }

    public float GetCenterY()
    {
        return this.centerY;
    }

    private void SetCenterY(float value)
    {
        this.centerY = value;
    }

    public bool IsEnabled()
    {
        return this.isEnabled;
    }

    private void SetEnabled(bool value)
    {
        this.isEnabled = value;
    }

    public void WriteDocument(AiDocument document, AiDocumentContext context, string value, AiFormatVersion version, ValueConverter converter)
    {
        IRendererBinder[] operands = document.wlr(2);
        // The center changes only when every operand is a real or integer node; otherwise the old
        // center stays, but the enabled flag is still parsed. An empty operand array passes this
        // check.
        if (AreScalarOperands(operands))
        {
            // The second operand becomes X and the first becomes Y.
            this.SetCenterX(((ScalarFilterBase)operands[1]).GetValue());
            this.SetCenterY(((ScalarFilterBase)operands[0]).GetValue());
        }

        // Any token other than the two recognized ones makes ParseEnabled throw an
        // AiFormatException.
        this.ParseEnabled(value);
    }

    public void WriteStyle(IAttributeSetter attributes)
    {
        var renderer = new AiShapeRenderer((RectangleF)attributes.aeow().yqa(), attributes.aeow(), attributes.aeow(), attributes.aeow(), attributes.aeow(), attributes.aeow().nyn());
        this.x = attributes.aeow().X;
        this.y = attributes.aeow().Y;
        this.angle = attributes.aeow().nyn();

        // Position and center are rounded to whole numbers before drawing, while the angle is
        // passed unrounded.
        renderer.ulo(RoundAwayFromZero(this.x), RoundAwayFromZero(this.y), RoundAwayFromZero(this.GetCenterX()), RoundAwayFromZero(this.GetCenterY()), (float)this.angle);
        attributes.SetAttribute(new PointF(this.GetCenterX(), this.GetCenterY()));
    }

    public void WriteLayer(CanvasContext canvas, IGraphicsState state)
    {
        PointF origin = canvas.GetViewOrigin();
        // Both endpoints are shifted by the view origin: with origin (10, 5), zoom (30, 25) and
        // center (50, 45), the line runs from (20, 20) to (40, 40).
        canvas.AddLine(
            new PointF(canvas.GetZoomX() - origin.X, canvas.GetZoomY() - origin.Y),
            new PointF(this.GetCenterX() - origin.X, this.GetCenterY() - origin.Y));
        // The zoom point moves to the center after drawing, so the next call draws its line from
        // here.
        canvas.SetZoomX(this.GetCenterX());
        canvas.SetZoomY(this.GetCenterY());
    }

    private static float RoundAwayFromZero(float value)
    {
        // Midpoints round outward, so 2.5 gives 3 and -2.5 gives -3, where the default banker's
        // rounding would give 2 and -2.
        return (int)Math.Round(value, MidpointRounding.AwayFromZero);
    }

    private void ParseEnabled(string value)
    {
        // The comparison is ordinal, so case and culture must match exactly.
        if (string.Equals(StringTable.DecodeString(2109492257), value, StringComparison.Ordinal))
        {
            this.SetEnabled(true);
            return;
        }

        if (string.Equals(StringTable.DecodeString(2109492265), value, StringComparison.Ordinal))
        {
            this.SetEnabled(false);
            return;
        }

        throw new AiFormatException(StringTable.DecodeString(2109492305));
    }

    private static bool AreScalarOperands(IRendererBinder[] operands)
    {
        for (int i = 0; i < operands.Length; i++)
        {
            if (operands[i].hid() != AiNodeType.Real && operands[i].hid() != AiNodeType.Integer)
            {
                return false;
            }
        }

        return true;
    }
}
