/*
 * Writes a QuadRecordData as four values in the order d, v, c, t, which a reader must follow; any
 * other AffineTransform2 fails the cast.
 */
using System.IO;
using System.Diagnostics.CodeAnalysis;

internal sealed class QuadRecordWriter : QuadRecordWriterBase {
    public QuadRecordWriter() {}

    internal override void Serialize(System.IO.BinaryWriter writer, AffineTransform2 value) {
        QuadRecordData record = (QuadRecordData)value;
        writer.Write(record.d());
        writer.Write(record.v());
        writer.Write(record.c());
        writer.Write(record.t());
    }
}
