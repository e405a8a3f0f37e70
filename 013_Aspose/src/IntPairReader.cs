/*
 * Reads two little-endian Int32s into a PixelPairRecord, the first through v, then d.
 */
using System.IO;

internal sealed class IntPairReader : RecordReaderBase {
    public IntPairReader() {
    }
    internal override RecordBase ReadPair(BinaryReader d) {
        PixelPairRecord pair = new PixelPairRecord();
        pair.v(d.ReadInt32());
        pair.d(d.ReadInt32());
        return pair;
    }
}
