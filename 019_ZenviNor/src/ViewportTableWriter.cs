/*
 * Reads a count in the preamble and writes a zero 64-bit value as the trailer.
 */
using ZenviNor;

internal sealed class ViewportTableWriter : WipeoutObjectReader {
    protected override void ReadPreamble() {
        var value = ReadCount();
    }
    protected override void ReadTrailer() {
        reader.WriteInt64(0);
    }
}
