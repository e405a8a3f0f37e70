/*
 * Compares DeviceRecord values by their extra and label fields plus the font style FontFactory
 * derives from each record. GetHashCode mixes those same three values, so records that FieldsEqual
 * accepts also hash the same.
 */
using System.Collections.Generic;

internal sealed class EntityKeyComparer : IEqualityComparer<DeviceRecord>
{
    public static readonly EntityKeyComparer Default = new EntityKeyComparer();

    public bool Equals(DeviceRecord x, DeviceRecord y)
    {
        // Two nulls count as equal, and a single null never equals a record. A null hashes to 0.
        if (x == null && y == null)
            return true;

        if (x == null || y == null)
            return false;

        return FieldsEqual(x, y);
    }

    public int GetHashCode(DeviceRecord obj)
    {
        if (obj == null)
            return 0;
        int hash = (obj.extra.GetHashCode() * 0x18D ^ obj.label.GetHashCode()) * 0x18D;
        FontStyle3 style = FontFactory.ToFontStyle(obj);
        return hash ^ style.GetHashCode();
    }

    private bool FieldsEqual(DeviceRecord a, DeviceRecord b)
    {
        if (a.extra != b.extra)
            return false;

        if (!(a.label == b.label))
            return false;

        return FontFactory.ToFontStyle(a) == FontFactory.ToFontStyle(b);
    }
}
