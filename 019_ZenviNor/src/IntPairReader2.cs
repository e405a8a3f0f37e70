/// <summary>
/// Reads two consecutive 32-bit integers, wrapping each as a LineWeight2, into a ValuePair3 entry.
/// </summary>
internal sealed class IntPairReader2 : EntryReaderBase {
    internal override RecordBase7 ReadEntry(System.IO.BinaryReader reader) {
        ValuePair3 pair = new ValuePair3();
        pair.SetFirst(new LineWeight2(reader.ReadInt32()));
        pair.SetSecond(new LineWeight2(reader.ReadInt32()));
        return pair;
    }
}
