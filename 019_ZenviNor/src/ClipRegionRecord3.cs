/// <summary>
/// Models an EmfPlusSetClipRegion record whose clip CombineMode sits in the upper nibble of the
/// base flags, with the full flags byte also exposed and no payload bytes.
/// </summary>
internal sealed class ClipRegionRecord3 : ControlWordBase
{
    internal ClipRegionRecord3()
    {
        SetTag(EmfPlusRecordType.EmfPlusSetClipRegion);
    }

    internal CombineMode GetClipMode()
    {
        return (CombineMode)GetUpperNibble();
    }

    internal void SetClipMode(CombineMode value)
    {
        SetUpperNibble((byte)value);
    }

    internal byte GetClipByte()
    {
        return GetFlagsByte();
    }

    internal void SetClipByte(byte value)
    {
        SetFlagsByte(value);
    }

    internal override int GetPayloadSize()
    {
        return 0;
    }
}
