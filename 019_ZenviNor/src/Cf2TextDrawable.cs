/*
 * Turns a CF2 text element into drawable output. CreateStyle builds a styled text node coloured by
 * the element's line type, and BuildPoints builds its outline points. Both place the text with the
 * same transform: the inherited context matrix, a fixed translation, a scaling by the element's
 * position, then a rotation by its angle.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.CF2;

internal sealed class Cf2TextDrawable : CF2ElementRenderer
{
    public override NodeBase5 CreateStyle(Cf2ImageRenderer ctx)
    {
        CF2Text cF2Text = (CF2Text)element;
        // Line types with no entry in the current image's colour table fall back to black.
        if (!ctx.CurrentImage().LineTypeColors.TryGetValue(cF2Text.LineType, out var value))
        {
            value = ArgbColor3.Black;
        }

        Matrix4 cf2Matrix = context * Matrix4.Translation(1.0, -1.0, 1.0) * Matrix4.Scaling(cF2Text.Position.X, cF2Text.Position.Y, 0.0) *
                        Matrix4.RotationZ(cF2Text.Angle);
        return TextGeometryHelper.BuildTextNode(ctx, new TransformEntry(value, 0f), ResourceStrings2.GetString(-923316577), cF2Text.Containt,
            cF2Text.TextSize.Height, cf2Matrix, true);
    }

    public override List<Vector3D2> BuildPoints(CF2Image cF2Image)
    {
        CF2Text cF2Text = (CF2Text)element;
        Matrix4 cf2Matrix = context * Matrix4.Translation(1.0, -1.0, 1.0) * Matrix4.Scaling(cF2Text.Position.X, cF2Text.Position.Y, 0.0) *
                        Matrix4.RotationZ(cF2Text.Angle);
        return TextGeometryHelper.BuildTextPath(new Cf2ImageRenderer(cF2Image, default(FillMode)), ResourceStrings2.GetString(-923316577), cF2Text.ContentText, cF2Text.TextSize.Height, true,
            cf2Matrix);
    }
}
