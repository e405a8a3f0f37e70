/*
 * Serializes a LineProperties value as a sequence of optional fields. Each set bit of the
 * RecordKind mask, tested from 1 up to 4096, decides whether one field is present. ReadProperties
 * and WriteProperties walk the bits in the same order, so a stream reads back correctly only with
 * the same kind it was written with. Enum-like fields travel as 32-bit ints and the width as a
 * 32-bit float. Transform, blob, list, payload and block fields are handed to their own
 * serializers.
 */
using System.IO;

internal static class ArrayIo {
    /// <summary>
    /// A field whose bit is clear is not read and keeps whatever a fresh LineProperties holds, and
    /// bits above 4096 are ignored. For example, kind 130 (2 | 128) reads a 4-byte foreground int
    /// followed by a 4-byte width float.
    /// </summary>
    public static LineProperties ReadProperties(RecordKind kind, BinaryReader reader) {
        LineProperties properties = new LineProperties();
        if (((int)kind & 1) > 0) {
            properties.SetTransform(TransformSerializer2.ReadTransform(reader));
        }
        if (((int)kind & 2) > 0) {
            properties.SetForeground((Paint)reader.ReadInt32());
        }
        if (((int)kind & 4) > 0) {
            properties.SetBackground((Paint)reader.ReadInt32());
        }
        if (((int)kind & 8) > 0) {
            properties.SetFormat((Format)reader.ReadInt32());
        }
        if (((int)kind & 16) > 0) {
            properties.SetStyleIndex(reader.ReadInt32());
        }
        if (((int)kind & 32) > 0) {
            properties.SetDashPattern((DashPatternKind)reader.ReadInt32());
        }
        if (((int)kind & 64) > 0) {
            properties.SetStrokeKind((StrokeKind)reader.ReadInt32());
        }
        if (((int)kind & 128) > 0) {
            properties.SetWidth(reader.ReadSingle());
        }
        if (((int)kind & 256) > 0) {
            properties.SetBlob(BlobSerializer4.ReadBlob(reader));
        }
        if (((int)kind & 512) > 0) {
            properties.SetJoinKind((JoinKind)reader.ReadInt32());
        }
        if (((int)kind & 1024) > 0) {
            properties.SetList(ListCodec.ReadList(reader));
        }
        if (((int)kind & 2048) > 0) {
            properties.SetPayload(PayloadSerializer.ReadPayload(reader));
        }
        if (((int)kind & 4096) > 0) {
            properties.SetBlock(BlockSerializer4.ReadBlock(reader));
        }
        return properties;
    }
    /// <summary>
    /// Nothing is written for a field whose bit is clear, so kind 0 produces no bytes. The kind
    /// itself is not written here, so the reader has to obtain it some other way.
    /// </summary>
    public static void WriteProperties(LineProperties properties, RecordKind kind, BinaryWriter writer) {
        if (((int)kind & 1) > 0) {
            TransformSerializer2.WriteTransform(properties.GetTransform(), writer);
        }
        if (((int)kind & 2) > 0) {
            writer.Write((int)properties.GetForeground());
        }
        if (((int)kind & 4) > 0) {
            writer.Write((int)properties.GetBackground());
        }
        if (((int)kind & 8) > 0) {
            writer.Write((int)properties.GetFormat());
        }
        if (((int)kind & 16) > 0) {
            writer.Write((int)properties.GetStyleIndex());
        }
        if (((int)kind & 32) > 0) {
            writer.Write((int)properties.GetDashPattern());
        }
        if (((int)kind & 64) > 0) {
            writer.Write((int)properties.GetStrokeKind());
        }
        if (((int)kind & 128) > 0) {
            writer.Write((float)properties.GetWidth());
        }
        if (((int)kind & 256) > 0) {
            BlobSerializer4.WriteBlob(properties.GetBlob(), writer);
        }
        if (((int)kind & 512) > 0) {
            writer.Write((int)properties.GetJoinKind());
        }
        if (((int)kind & 1024) > 0) {
            ListCodec.WriteList(properties.GetList(), writer);
        }
        if (((int)kind & 2048) > 0) {
            PayloadSerializer.WritePayload(properties.GetPayload(), writer);
        }
        if (((int)kind & 4096) > 0) {
            BlockSerializer4.WriteBlock(properties.GetBlock(), writer);
        }
    }
}
