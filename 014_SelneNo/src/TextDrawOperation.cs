/*
 * Visit acts only for a font whose FontType_ is -1. It builds a matrix from the font matrix with
 * M22 negated and the start point as translation, and turns the text into a shape. It then draws
 * the shape under that matrix and under the current transform, adds it to the current path, and
 * advances from the last point. For other fonts it only moves to the start point.
 */
using System.Drawing;

/// <summary>
/// Draws a text string at the current point and moves the current point past it.
/// </summary>
internal sealed class TextDrawOperation : IRecordVisitor
{
    private readonly bool _flag;
    private readonly string _text;

    public string GetText()
    {
        return _text;
    }

    public void Visit(PostScriptContext context)
    {
        GraphicsState5 state = context.PsState;
        FontSpec2 font = state.Font;
        PointF origin = state.GetStartPoint().Value;

        if (font.FontType_ == -1)
        {
            TransformMatrix fontMatrix = font.Matrix;
            float scaleX = fontMatrix.M11;
            float flippedY = -fontMatrix.M22;
            TransformMatrix matrix = new TransformMatrix(scaleX, fontMatrix.M12, fontMatrix.M21, flippedY, origin.X, origin.Y);

            FontSpec fontSpec = font.GetFont(1f);
            CompositeShape shape = CompositeShape.FromText(
                new TextShape2(fontSpec, (BrushDescriptor)null, (StrokeStyle)null, PointF.Empty, GetText(), SizeF.Empty, 0f));
            shape.Draw(matrix);
            shape.Draw(state.CurrentTransform);

            // Width is measured at size 1 and multiplied by M11, the horizontal scale.
            float advance = fontSpec.GetTextWidth(GetText()) * scaleX;
            PointF end = state.GetLastPoint().Value;
            end.X += advance;

            state.GetCurrentPath().AddChild(shape);
            state.MoveTo(end);
            return;
        }

        state.MoveTo(origin);
    }
}
