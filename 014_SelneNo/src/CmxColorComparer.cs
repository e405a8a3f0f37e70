using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using System.Collections.Generic;

/// <summary>
/// Two nulls are equal and one null is unequal. Otherwise colour model and value must both match.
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

        return x.ColorModel == y.ColorModel && x.Value == y.Value;
    }

    public int GetHashCode(CmxColor obj)
    {
        uint localColor = obj.Value;
        return (((int)obj.ColorModel * 397) ^ localColor.GetHashCode());
    }
}
