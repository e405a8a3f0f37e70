/*
 * Reads two consecutive Int32 values and stores the first through Row and the second through
 * Column of a new CellKey.
 */
using System.IO;

internal sealed class RecordReader7 : RecordReaderBase4 {
    public RecordReader7() { }

    internal override Record3 ReadRecord(BinaryReader reader) {
        CellKey key = new CellKey();
        key.Row(reader.ReadInt32());
        key.Column(reader.ReadInt32());
        return key;
    }
}
