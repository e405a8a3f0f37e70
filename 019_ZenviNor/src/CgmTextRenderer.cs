/*
 * Turns each RestrictedText command into text geometry: either a filled shape to draw or, when
 * only outlines are collected, points that just widen the renderer's bounds and yield null. Any
 * other command type also yields null. Both branches use the same normalized text, height and
 * placement matrix, so the bounds cover the area the drawn text would take.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
using System;
using System.Collections.Generic;

internal sealed class CgmTextRenderer : CgmCommandBase
{

    public override Dictionary<ClassCode,int> ClassCodeCounts()
    {
        return new Dictionary<ClassCode, int>() { { ClassCode.GraphicalPrimitiveElements, 5 } };
    }

    public override ShapeGroup Convert(Command command, CgmRenderer renderer, bool collectOutline)
    {
        RestrictedText restrictedText = command as RestrictedText;
        if (restrictedText != null)
            return this.ConvertText(restrictedText, renderer, collectOutline);

        return null;
    }

    private ShapeGroup ConvertText(RestrictedText restrictedText, CgmRenderer renderer, bool collectOutline)
    {
        // Black unless rasterization options exist and ask for object color; in that case the
        // renderer state's current color is used.
        ArgbColor3 color = ArgbColor3.Black;
        if (renderer.GetRasterizationOptions() != null)
        {
            if (renderer.GetRasterizationOptions().DrawType == CadDrawTypeMode.UseObjectColor)
            {
                color = renderer.GetState().GetColor();
            }
        }

        string text = TextHelpers2.NormalizeText(restrictedText.Text);
        text = text.Replace('É', '*').Replace('È', '*').Replace('Ø', '*').Replace('^', '°');

        // This check runs after normalization and character replacement, so text that ends up
        // empty draws nothing.
        if (string.IsNullOrEmpty(text))
            return null;


        Matrix4 originalMatrix = this.CreateState(renderer);
        // Uses the length of the raw Text, not the normalized text. Example: DeltaWidth 100, 10
        // characters and DeltaHeight 13 give 1.3 × 100 / 130 = 1.0.
        float widthRatio = 1.3f * (float)restrictedText.DeltaWidth / (restrictedText.Text.Length * (float)restrictedText.DeltaHeight);
        Matrix4 matrix = Matrix4.Translation(1, -1, 1) * originalMatrix * Matrix4.Scaling(restrictedText.Position.X - restrictedText.DeltaHeight / 5d, restrictedText.Position.Y, 0) * Matrix4.Translation(widthRatio, 1, 1);
        if (collectOutline)
        {
            string path = ResourceStrings2.GetString(-923316577);
            List<Vector3D2> elements = TextGeometryHelper.CreateTextOutline(renderer, path, text, restrictedText.DeltaHeight, true, matrix);
            renderer.ExpandBounds(elements);
            return null;

        }
        else
        {
            return TextGeometryHelper.CreateTextShape(renderer, new TransformEntry(color, 0.0f), ResourceStrings2.GetString(-923316577), text, restrictedText.DeltaHeight, matrix, true);
        }
    }
}
