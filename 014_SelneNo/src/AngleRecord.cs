/// <summary>
/// Reads a two-bit quarter-turn count from a bit stream after skipping six bits, and formats it as
/// degrees.
/// </summary>
internal sealed class AngleRecord : Box {
    public AngleRecord(BitStreamReader reader, ulong index)
        : base(BoxType.irot, index) {
        reader.SkipBits(6);
        // Two bits limit the count to 0 through 3.
        this.QuarterTurns = (byte)reader.ReadBits(2);
    }

    public byte QuarterTurns;

    public string FormatAngle() {
        return $"{BoxType}{StringDecoder.DecodeString(312671279)}{QuarterTurns * 90}";
    }
}
