/// <summary>
/// Chooses brushes for hatch fills. CreateHatchPattern matches a pattern name, and for some names
/// the angle, to pick a HatchStyle2 for a two-color hatch brush; a name that yields no style falls
/// back to a solid fill. CreateHatchFromBoundary builds a linear gradient over a scaled bounding
/// box when the hatch has gradient colors, and otherwise returns a solid background.
/// </summary>
internal sealed class HatchFactory
{
    internal static Brush3 CreateHatchPattern(string name, double angle, ArgbColor3 firstColor, ArgbColor3 secondColor, bool forceFirstColor)
    {
        // This stays transparent white unless the first name matches, so an unmatched name gives a
        // transparent solid fill when forceFirstColor is false.
        ArgbColor3 color = ArgbColor3.WhiteTransparent;
        HatchStyle2? val = null;
        bool swapColors = false;
        if (name == ResourceStrings2.GetString(-923319220))
        {
            color = firstColor;
        }
        else if (name == ResourceStrings2.GetString(-923308197))
        {
            // Angles are compared with a 1e-7 tolerance. Any angle other than 0, 45 or 90 leaves
            // no style, so the result falls back to a solid fill.
            if (System.Math.Abs(angle) < 1e-7)
            {
                val = HatchStyle2.BackwardDiagonal;
            }
            if (System.Math.Abs(angle - 45.0) < 1e-7)
            {
                val = HatchStyle2.Vertical;
            }
            if (System.Math.Abs(angle - 90.0) < 1e-7)
            {
                val = HatchStyle2.ForwardDiagonal;
            }
        }
        else if (name == ResourceStrings2.GetString(-923311891))
        {
            val = HatchStyle2.DiagonalCross;
        }
        else if (name == ResourceStrings2.GetString(-923308434))
        {
            val = HatchStyle2.ZigZag;
        }
        else if (name == ResourceStrings2.GetString(-923308554))
        {
            if (System.Math.Abs(angle) < 1e-7)
            {
                val = HatchStyle2.HorizontalBrick;
            }
            if (System.Math.Abs(angle - 45.0) < 1e-7)
            {
                val = HatchStyle2.DiagonalBrick;
            }
        }
        else if (name == ResourceStrings2.GetString(-923308854))
        {
            val = HatchStyle2.Cross;
        }
        else if (name == ResourceStrings2.GetString(-923308610))
        {
            val = HatchStyle2.Percent90;
            // This style is drawn with the two colors swapped.
            swapColors = true;
        }
        if (val.HasValue)
        {
            return new HatchEntityAdapter(val.Value, swapColors ? secondColor : firstColor, swapColors ? firstColor : secondColor);
        }
        if (!forceFirstColor)
        {
            return new SolidFill(color);
        }
        return new SolidFill(firstColor);
    }

    internal static Brush3 CreateHatchFromBoundary(ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch hatch, double hatchPatternScale, System.Collections.Generic.List<Vector3D2> backgroundBounds, ArgbColor3 backgroundColor)
    {
        ArgbColor3[] array = HatchPatternBuilder.ExtractColors(hatch);
        if (array != null)
        {
            // backgroundBounds[0] is one corner and [1] the opposite corner. For example, scale 2
            // with (1,1) and (4,3) gives a rectangle at (2,2) sized 6 by 4.
            FloatRect sourceRectangle = new FloatRect((float)(hatchPatternScale * backgroundBounds[0].GetX()), (float)(hatchPatternScale * backgroundBounds[0].GetY()), (float)(hatchPatternScale * (backgroundBounds[1].GetX() - backgroundBounds[0].GetX())), (float)(hatchPatternScale * (backgroundBounds[1].GetY() - backgroundBounds[0].GetY())));
            return new LinearGradientFill(sourceRectangle, array[0], array[1]);
        }
        return new SolidFill(backgroundColor);
    }
}
