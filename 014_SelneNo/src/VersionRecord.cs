/// <summary>
/// Box tagged with the pasp type whose constructor reads two consecutive 32-bit values into the
/// major and minor fields. The size argument goes only to the base. Describe11 formats the box type
/// with both values.
/// </summary>
internal sealed class VersionRecord : Box {
    public uint VersionMajor;
    public uint VersionMinor;

    public VersionRecord(BitStreamReader reader, ulong size) : base(BoxType.pasp, size)
    {
        VersionMajor = (uint)reader.ReadBits(32);
        VersionMinor = (uint)reader.ReadBits(32);
    }

    public string Describe11()
    {
        return $"{BoxType}{StringDecoder.DecodeString(312672166)}{VersionMajor}{StringDecoder.DecodeString(312672180)}{VersionMinor}";
    }
}
