/*
 * Sorts border entries in ascending order of one packed score: weight first, then width, vertical
 * flag and type. For example, weight 2, width 3, vertical and type 4 score 2314.
 */
using ZenbeMex;

internal sealed class BorderSortOrderComparer : System.Collections.Generic.IComparer<BorderAndScale>
{
    public BorderSortOrderComparer()
    {
    }

    int System.Collections.Generic.IComparer<BorderAndScale>.Compare(BorderAndScale x, BorderAndScale y)
    {
        Border bx = (Border)x.Border;
        Border by = (Border)y.Border;
        int sx = x.Weight * 1000 + x.Width * 100 + (bx.IsVertical ? 1 : 0) * 10 + (int)x.Type;
        int sy = y.Weight * 1000 + y.Width * 100 + (by.IsVertical ? 1 : 0) * 10 + (int)y.Type;
        return sx - sy;
    }
}
