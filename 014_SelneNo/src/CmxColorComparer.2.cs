using System.Collections.Generic;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxColorComparer : IEqualityComparer<CmxColor>
{
    public CmxColorComparer()
    {
    }

    /// <summary>
    /// Two nulls are equal. Otherwise colour model and value must both match.
    /// </summary>
    public bool Equals(CmxColor x, CmxColor y)
    {
        if (x == null && y == null)
        {
            return true;
        }
        if (x == null || y == null)
        {
            return false;
        }
        return x.ColorModel == y.ColorModel && x.Value == y.Value;
    }

    public int GetHashCode(CmxColor color)
    {
        // Combines the colour model and value in the usual 397 multiply-xor pattern.
        return (int)color.ColorModel * 397 ^ color.Value.GetHashCode();
    }
}
