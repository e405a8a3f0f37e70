/*
 * Exposes four 16-bit CMYK components stored in ShortValueStore slots 0 to 3, in cyan, magenta,
 * yellow, black order.
 */
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo;

[Tag]
internal sealed class CmykColor : ShortValueStore
{
    public short Cyan
    {
        get { return ReadInt16(0); }
        set { WriteInt16(0, value); }
    }

    public short Magenta
    {
        get { return ReadInt16(1); }
        set { WriteInt16(1, value); }
    }

    public short Yellow
    {
        get { return ReadInt16(2); }
        set { WriteInt16(2, value); }
    }

    public short Black
    {
        get { return ReadInt16(3); }
        set { WriteInt16(3, value); }
    }
}
