/*
 * Supplies two geometry steps to ArrowheadBuilderBase. BuildQuad orders four points into a quad
 * contour. BuildArrowhead builds a closed glyph with a frozen merged brush, whose single contour
 * cuts across the corner where the start segment meets the next one, using points read from the
 * start and end glyphs.
 */
using ZenbeMex;

internal sealed class DefaultBuilder : ArrowheadBuilderBase
{
    public DefaultBuilder()
    {
    }

    protected override Contour BuildQuad(ChangeSet first, ChangeSet second, ChangeSet third, ChangeSet fourth)
    {
        Contour contour = new Contour();
        // Fourth is added before third, so the outline runs first, second, fourth, third. When the
        // points come as two pairs along parallel edges, this order walks the perimeter instead of
        // crossing the diagonal.
        contour.Add(first);
        contour.Add(second);
        contour.Add(fourth);
        contour.Add(third);
        return contour;
    }

    protected override Glyph2 BuildArrowhead(int index, Glyph2 start, Glyph2 end)
    {
        // The brush is the merge of both glyphs' brushes and is frozen before the glyph receives
        // it.
        Brush2 brush = start.GetBrush().Merge(end.GetBrush());
        brush.Freeze();
        Glyph2 result = new Glyph2(brush, FillMode2.Closed, index, null, null);
        ChangeSet corner;
        double inset;
        ChangeSet tip;
        Contour contour = new Contour();
        double firstLength;
        double secondLength;
        // Origin, corner and tip are points 0, 1 and 2 of the start glyph's first contour, and
        // next is point 1 of the end glyph's first contour.
        ChangeSet origin = start[0][0];
        corner = start[0][1];
        tip = start[0][2];
        ChangeSet next = end[0][1];
        double dx1 = corner.GetX() - origin.GetX();
        double dy1 = corner.GetY() - origin.GetY();
        firstLength = System.Math.Sqrt(System.Math.Pow(dx1, 2d) + System.Math.Pow(dy1, 2d));
        // Unit direction from origin to corner. A zero-length segment divides by zero here and
        // gives NaN components.
        double ux1 = dx1 / firstLength;
        double uy1 = dy1 / firstLength;
        double dx2 = next.GetX() - corner.GetX();
        double dy2 = next.GetY() - corner.GetY();
        secondLength = System.Math.Sqrt(System.Math.Pow(dx2, 2d) + System.Math.Pow(dy2, 2d));
        // Unit direction of the outgoing segment, from corner to next.
        double ux2 = dx2 / secondLength;
        double uy2 = dy2 / secondLength;
        double minLength = System.Math.Min(firstLength, secondLength);
        // The cap is 0.5 unless both segments are longer than 12700, in which case it is 12700;
        // inset is the cap limited by the shorter segment. Lengths 20000 and 30000 give an inset
        // of 12700, lengths 100 and 200 give 0.5, and lengths 0.3 and 5 give 0.3.
        float limit = 0.5f;
        if (minLength > 12700d)
        {
            limit = 12700f;
        }

        inset = System.Math.Min(limit, minLength);
        // The four points are: the corner pulled back along the incoming direction, the tip pulled
        // back the same way, the tip pushed forward along the outgoing direction, and the corner
        // pushed forward. Each point keeps its original Z.
        contour.Add(new ChangeSet(corner.GetX() - inset * ux1, corner.GetY() - inset * uy1, corner.GetZ()));
        contour.Add(new ChangeSet(tip.GetX() - inset * ux1, tip.GetY() - inset * uy1, tip.GetZ()));
        contour.Add(new ChangeSet(tip.GetX() + inset * ux2, tip.GetY() + inset * uy2, tip.GetZ()));
        contour.Add(new ChangeSet(corner.GetX() + inset * ux2, corner.GetY() + inset * uy2, corner.GetZ()));
        result.Add(contour);
        return result;
    }
}
