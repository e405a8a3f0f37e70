using System.Collections.Generic;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxColorComparer : IEqualityComparer<CmxColor>
{
    public CmxColorComparer()
    {
    }

    /// <summary>
    /// Two nulls are equal. Otherwise equality compares only hash codes, so colliding colours count
    /// as equal.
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
        return GetHashCode(x) == GetHashCode(y);
    }

    public int GetHashCode(CmxColor color)
    {
        // Combines the colour model and value in the usual 397 multiply-xor pattern.
        return (int)color.ColorModel * 397 ^ color.Value.GetHashCode();
    }
}
