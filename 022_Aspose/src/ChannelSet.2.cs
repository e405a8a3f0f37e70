/// <summary>
/// Pairs a profile tag signature with a uint offset and length, and ToString appends all three
/// through StringTable format strings for display.
/// </summary>
internal struct ChannelSet
{
    public ProfileTagSignature Source;
    public uint Offset;
    public uint Length;
    public override string ToString()
    {
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        text.AppendFormat(StringTable.DecodeString(2109573505), this.Source);
        text.AppendFormat(StringTable.DecodeString(2109573566), this.Offset);
        text.AppendFormat(StringTable.DecodeString(2109573549), this.Length);
        return text.ToString();
    }
}
