using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using System.Collections.Generic;

/// <summary>
/// Two nulls are equal and one null is unequal. Otherwise equality is decided by the combined hash
/// of colour model and value.
/// </summary>
internal sealed class CmxColorComparer : IEqualityComparer<CmxColor>
{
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

        return this.GetHashCode(x) == GetHashCode(y);
    }

    public int GetHashCode(CmxColor obj)
    {
        uint localColor = obj.Value;
        return (((int)obj.ColorModel * 397) ^ localColor.GetHashCode());
    }
}
