/*
 * Writes a PairRecord as two values, d() then v(); any other ShallowCopyable fails the cast.
 */
using System.IO;
using System.Diagnostics.CodeAnalysis;

internal sealed class PairRecordWriter2 : PacketWriterBase {
    public PairRecordWriter2() {
    }

    internal override void Serialize(System.IO.BinaryWriter writer, ShallowCopyable value) {
        PairRecord record = (PairRecord)value;
        writer.Write(record.d());
        writer.Write(record.v());
    }
}
