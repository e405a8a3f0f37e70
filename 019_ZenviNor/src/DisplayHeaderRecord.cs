/// <summary>
/// Emits a fixed-size segment that begins with its own size (18). After the size come a constant
/// tag word, the vertical resolution, a ushort 1, the horizontal resolution, another ushort 1, and
/// two zero bytes.
/// </summary>
internal sealed class DisplayHeaderRecord : StreamSegmentBase
{
    public override uint GetDataSize()
    {
        return (18u);
    }

    public override void WriteData(BinaryDataWriter writer)
    {
        writer.Write(GetDataSize());
        writer.Write(1919251299);
        // Each resolution is multiplied by the unit constant and then truncated to a ushort, so
        // any fraction is dropped.
        writer.Write((ushort)(source.aopa().akks().VerticalResolution * UnitConstants.InchesPerMeter));
        writer.Write((ushort)1);
        writer.Write((ushort)(source.aopa().akks().HorizontalResolution * UnitConstants.InchesPerMeter));
        writer.Write((ushort)1);
        writer.Write((byte)0);
        writer.Write((byte)0);
    }
}
