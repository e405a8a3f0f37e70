/*
 * Base class for turning DWF drawables into scene nodes. Subclasses supply VisitDrawable, and
 * Convert wraps its single result as a sequence, or returns an empty sequence when that result is
 * null. The protected helpers build a shape group whose pen and fill follow the drawable's colour,
 * the render options and the background, with the line width taken from the drawable's weight and
 * transform scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;

internal abstract class DrawableElementFactory : IDwfDrawableVisitor, IDrawableConverter
{
    public abstract NodeBase5 VisitDrawable(DwfWhipDrawable drawable, DwfPageRenderer renderer);

    public virtual IEnumerable<NodeBase5> Convert(DwfWhipDrawable drawable, DwfPageRenderer renderer)
    {
        NodeBase5 node = VisitDrawable(drawable, renderer);
        if (node != null)
        {
            return new NodeBase5[] { node };
        }

        return Array.Empty<NodeBase5>();
    }

    protected ShapeGroup CreateStyledLayer(DwfWhipDrawable drawable, DwfPageRenderer renderer, bool filled)
    {
        ArgbColor3 color = new ArgbColor3(GetDominantColor(drawable));
        // When the options ask for a fixed draw colour, the pen uses that colour; otherwise it
        // uses the drawable's own colour.
        ArgbColor3 lineColor = (int)renderer.GetRasterizationOptions().DrawType == (int)CadDrawTypeMode.UseDrawColor ? new ArgbColor3(renderer.GetRasterizationOptions().DrawColor.ToArgb()) : color;
        float lineWeight = GetLineWeight(drawable, true);
        ShapeGroup group;
        group = new ShapeGroup();
        group.SetPen(DashPatternHelper.CreatePenFromLine(new TransformEntry(lineColor, lineWeight)));
        if (filled)
        {
            // Both colours are compared at alpha 255, so transparency is ignored; if the drawable
            // colour equals the background, the fill keeps the drawable colour, otherwise it takes
            // the pen colour.
            group.SetFill(new SolidFill(new ArgbColor3(255, color) == new ArgbColor3(255, renderer.GetBackgroundColor()) ? color : lineColor));
        }

        return group;
    }

    protected int GetDominantColor(DwfWhipDrawable drawable)
    {
        DwfWhipGouraudPointSet pointSet = drawable as DwfWhipGouraudPointSet;
        if (pointSet == null || pointSet.Colors.Length == 0 || pointSet.Points.Length == 0)
        {
            return drawable.GetColor();
        }

        // For a Gouraud point set, the colour of the point with the smallest X wins, and ties keep
        // the earlier point: X values 5, 2, 2 pick the colour at index 1. Colors is indexed by
        // point, so it must be at least as long as Points.
        int color = pointSet.Colors[0];
        double minX = pointSet.Points[0].X;
        for (int i = 1; i < pointSet.Points.Length; i++)
        {
            if (pointSet.Points[i].X < minX)
            {
                minX = pointSet.Points[i].X;
                color = pointSet.Colors[i];
            }
        }

        return color;
    }

    protected static float GetLineWeight(DwfWhipDrawable drawable, bool allowZeroWeight)
    {
        if (!drawable.UsesLineWeight() && allowZeroWeight)
        {
            return 0f;
        }

        if (drawable.LineWeight == null)
        {
            return (float)drawable.TransformMatrix.XScale;
        }

        // The weight is divided by the X scale, but never by less than 1: a weight of 6 with scale
        // 3 gives 2, while scale 0.5 leaves it at 6.
        return (float)(drawable.LineWeight.GetWeight() / Math.Max(1, drawable.TransformMatrix.XScale));
    }
}
