/*
 * Compares CMX outlines by line type, caps, join, width, stretch, angle, colour and stroke, with
 * two nulls equal and one null unequal. Colours go through CmxColorComparer and strokes through
 * object.Equals. The hash folds the same eight fields with a multiply-by-397 and XOR chain, using
 * 0 for a null colour or stroke.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxOutlineComparer : IEqualityComparer<CmxOutline>
{
    private readonly CmxColorComparer colorComparer;

    public CmxOutlineComparer()
    {
        colorComparer = new CmxColorComparer();
    }

    /// <summary>
    /// Equality compares each field that the hash combines.
    /// </summary>
    public bool Equals(CmxOutline x, CmxOutline y)
    {
        if (x == null && y == null)
        {
            return true;
        }
        if (x == null || y == null)
        {
            return false;
        }
        return x.LineType == y.LineType && x.CapsType == y.CapsType && x.JoinType == y.JoinType
            && x.LineWidth.Equals(y.LineWidth) && x.Stretch.Equals(y.Stretch) && x.Angle.Equals(y.Angle)
            && colorComparer.Equals(x.Color, y.Color) && object.Equals(x.Stroke, y.Stroke);
    }

    public int GetHashCode(CmxOutline outline)
    {
        // A null outline here throws NullReferenceException.
        return (((((((byte)outline.LineType * 397 ^ (int)outline.CapsType) * 397 ^ (int)outline.JoinType) * 397 ^ outline.LineWidth.GetHashCode()) * 397 ^ outline.Stretch.GetHashCode()) * 397 ^ outline.Angle.GetHashCode()) * 397 ^ (outline.Color != null ? colorComparer.GetHashCode(outline.Color) : 0)) * 397 ^ (outline.Stroke != null ? outline.Stroke.GetHashCode() : 0);
    }
}
