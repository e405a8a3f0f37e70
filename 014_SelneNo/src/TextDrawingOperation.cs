/*
 * Draws a PostScript text run. It places a text shape, built with the current font and color, in a
 * path under the current transform. It then advances the current point by the measured width and
 * renders the path.
 */
using System.Drawing;
using System.Linq;
using System.Text;

internal sealed class TextDrawingOperation : BoundedText
{
    public override void Visit(PostScriptContext context)
    {
        GraphicsState5 state = context.PsState;
        TransformMatrix matrix = state.CurrentTransform.Clone();
        ShapeGroup2 path = new ShapeGroup2();
        path.SetRenderTransform(matrix);
        FontSpec2 font = state.Font;
        TransformMatrix fontMatrix = font.Matrix;
        PointF location = state.GetStartPoint().Value;
        // Negating M22 flips the vertical axis, and the start point becomes the translation, so
        // the text is placed at the current point.
        TransformMatrix matrix2 = new TransformMatrix(
            fontMatrix.M11,
            fontMatrix.M12,
            fontMatrix.M21,
            -fontMatrix.M22,
            location.X,
            location.Y);
        matrix.Multiply(matrix2);
        FontSpec fontSpec = font.GetFont(1F);
        SolidFill fill = new SolidFill(state.Color);

        string realText = GetText();
        string cleanText = CleanWhitespaceChars(realText);
        TextShape2 textShape = new TextShape2(fontSpec, fill, null, PointF.Empty,
            cleanText, SizeF.Empty, 0);
        path.AddChild(textShape);
        // The width is measured on the unfiltered text, so removed control characters still count
        // toward the advance.
        float textWidth = fontSpec.MeasureString(realText);
        MoveX(textWidth);
        state.RenderPath(path);
    }

    private static string CleanWhitespaceChars(string text)
    {
        var result = new StringBuilder(text.Length);
        foreach (char c in text)
        {
            // Drops NUL and every other control character, such as tab or newline, and keeps all
            // other characters in their order.
            bool isNotAllowedCharacter = (c == 0) || char.IsControl(c);
            if (isNotAllowedCharacter)
            {
                continue;
            }

            result.Append(c);
        }

        return result.ToString();
    }
}
