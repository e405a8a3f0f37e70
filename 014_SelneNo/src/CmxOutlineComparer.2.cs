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
    /// Equality holds when the combined hashes match, so distinct outlines with colliding hashes
    /// compare equal.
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
        return GetHashCode(x) == GetHashCode(y);
    }

    public int GetHashCode(CmxOutline outline)
    {
        // A null colour or stroke contributes 0 to the hash; the colour uses the colour comparer's
        // hash.
        return (((((((byte)outline.LineType * 397 ^ (int)outline.CapsType) * 397 ^ (int)outline.JoinType) * 397 ^ outline.LineWidth.GetHashCode()) * 397 ^ outline.Stretch.GetHashCode()) * 397 ^ outline.Angle.GetHashCode()) * 397 ^ (outline.Color != null ? colorComparer.GetHashCode(outline.Color) : 0)) * 397 ^ (outline.Stroke != null ? outline.Stroke.GetHashCode() : 0);
    }
}
