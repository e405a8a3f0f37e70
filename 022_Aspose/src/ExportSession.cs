/*
 * Property bag for an export area. lzw receives 0 for an empty rectangle and 1 otherwise. A new
 * property bag and a BoundsResource for the area are then created and each registered through uje,
 * and adxr runs last.
 */
using Aspose.PSD;

#pragma warning disable 108

internal sealed partial class ExportSession : PropertyBagBase
{
    int mode;
    int flags;
    PropertyBag properties;
    BoundsResource bounds;

    public ExportSession() : this(default(Rectangle))
    {
    }

    public ExportSession(Rectangle area = default(Rectangle))
    {
        lzw(area.IsEmpty ? 0 : 1);
        lzx(0);
        lzw(new PropertyBag());
        uje(StringTable.szd(1625647637), adxp().__n4afe97c2b6d8dccec13c47e8());
        lzw(new BoundsResource(area));
        uje(StringTable.szd(1625647617), adxq().__n4afe97c2b6d8dccec13c47e8());
        adxr();
    }
}

#pragma warning restore 108
