/// <summary>
/// Reads two consecutive 32-bit integers into a ValuePair2, first then second.
/// </summary>
internal sealed class HeaderReader30
    : RecordParserBase {
    internal override KindedBase ReadPayload(System.IO.BinaryReader reader) {
        var result = new ValuePair2();
        result.SetFirstValue(reader.ReadInt32());
        result.SetSecondValue(reader.ReadInt32());
        return result;
    }
}
