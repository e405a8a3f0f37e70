using System;
using ZenviNor;

/// <summary>
/// <see cref="Rectangle"/> converter.
/// </summary>
internal static class RectangleConversion
{
    /// <summary>
    /// Converts source <see cref="Rectangle"/> into an <see cref="IntRectangle"/>.
    /// </summary>
    public static IntRectangle ToBounds(Rectangle rc)
    {
        // FromEdges takes edges, not a size, so Right and Bottom are passed instead of the width
        // and height.
        return IntRectangle.FromEdges(rc.X, rc.Y, rc.Right, rc.Bottom);
    }

    /// <summary>
    /// Converts source <see cref="RectangleF"/> into a <see cref="FloatRect"/>.
    /// </summary>
    public static FloatRect ToBounds(RectangleF rc)
    {
        return FloatRect.FromLTRB(rc.X, rc.Y, rc.Right, rc.Bottom);
    }

    /// <summary>
    /// Converts source <see cref="RectangleF"/> into a truncated <see cref="Rectangle"/>.
    /// </summary>
    public static Rectangle ToRectangle(RectangleF rc)
    {
        // Each edge is truncated toward zero separately. For example, X 1.7 with width 1.5 gives
        // left 1 and right 3, so the width becomes 2.
        return Rectangle.FromLeftTopRightBottom(
        (int)rc.X,
        (int)rc.Y,
        (int)rc.Right,
        (int)rc.Bottom);
    }

    #region Quavaliors
    /// <summary>
    /// Only two opposite corners are transformed. Under rotation the result is not the bounds of
    /// the rotated rectangle.
    /// </summary>
    public static FloatRect ToPolygon(Rectangle entry, Transform2 matrix)
    {
        Offset2D[] ptsOrg = new Offset2D[]
        {
            new Offset2D(entry.X, entry.Y),
            new Offset2D(entry.Right, entry.Bottom)
        };
        // ayoc works on the converted vector array. The following line reads ptsOrg, so the result
        // relies on ayoc writing the transformed points back into that array.
        matrix.ayoc(Vector3D2.FromPointFArray(ptsOrg));
        return FloatRect.FromLTRB(ptsOrg[0].GetX(), ptsOrg[0].GetY(), ptsOrg[1].GetX(), ptsOrg[1].GetY());
    }
    /// <summary>
    /// Converts the edge-based form back to a position plus width and height.
    /// </summary>
    public static Rectangle FromBounds(IntRectangle entry)
    {
        return new Rectangle(entry.GetLeft(), entry.GetTop(), entry.GetWidth(), entry.GetHeight());
    }

    /// <summary>
    /// Transforms the corners of an <see cref="IntRectangle"/> using the specified matrix.
    /// </summary>
    /// <param name="entry">The source <see cref="IntRectangle"/>.</param>
    /// <param name="matrix">The matrix to apply.</param>
    /// <returns>The transformed <see cref="FloatRect"/>.</returns>
    public static FloatRect ToPolygonFromBounds(IntRectangle entry, Transform2 matrix)
    {
        Offset2D[] ptsOrg = new Offset2D[]
        {
            new Offset2D(entry.GetLeft(), entry.GetTop()),
            new Offset2D(entry.GetRight(), entry.GetBottom())
        };
        matrix.ayoc(Vector3D2.FromPointFArray(ptsOrg));
        return FloatRect.FromLTRB(ptsOrg[0].GetX(), ptsOrg[0].GetY(), ptsOrg[1].GetX(), ptsOrg[1].GetY());
    }

    #endregion


    #region Array Converters

    public static FloatRect[] ToBounds(RectangleF[] boundsRaw)
    {
        FloatRect[] ret = new FloatRect[boundsRaw.Length];
        for (int i = 0; i < boundsRaw.Length; i++)
            ret[i] = FloatRect.FromLTRB(boundsRaw[i].X, boundsRaw[i].Y, boundsRaw[i].Right, boundsRaw[i].Bottom);

        return ret;
    }

    #endregion
}
