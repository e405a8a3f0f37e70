/*
 * Copies a CMX path point's X and Y unchanged into either the project's PointF or
 * System.Drawing.PointF.
 */
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

#nullable disable

internal static class CmxPathPointConverter
{
    public static PointF ToPointF(CmxPathPointSpec point)
    {
        return new PointF(point.X, point.Y);
    }

    public static System.Drawing.PointF ToSystemPointF(CmxPathPointSpec point)
    {
        return new System.Drawing.PointF(point.X, point.Y);
    }
}
