/// <summary>
/// Reads a font's vertical header table into fields and writes it back. The constructor reads a
/// 32-bit version and then sixteen 16-bit values in a fixed order, and WriteBody emits the same
/// fields in the same order through a big-endian writer, giving 4 + 16 × 2 = 36 bytes.
/// </summary>
internal sealed class VerticalHeaderTable : BufferedWriterBase {
    internal uint Version;

    internal short Ascender;

    internal short Descender;

    internal short LineGap;

    internal ushort AdvanceHeightMax;

    internal short MinTopSideBearing;

    internal short MinBottomSideBearing;

    internal short YMaxExtent;

    internal short CaretSlopeRise;

    internal short CaretSlopeRun;

    internal short CaretOffset;

    internal short Reserved1;

    internal short Reserved2;

    internal short Reserved3;

    internal short Reserved4;

    internal short MetricDataFormat;

    internal ushort NumberOfLongVerMetrics;

    internal VerticalHeaderTable(BinaryStreamReader2 reader) {
    Version = reader.ReadUInt32Reversed();
    // Only these two version values are accepted. Any other version throws NotSupportedException
    // before any later field is read, leaving the reader just past the version.
    if (Version != 65536u) {
        if (Version != 69632u) {
            throw new System.NotSupportedException("Unsupported font vertical header version.");
        }
    }
    Ascender = reader.ReadInt16Reversed();
    Descender = reader.ReadInt16Reversed();
    LineGap = reader.ReadInt16Reversed();
    AdvanceHeightMax = reader.ReadUInt16Reversed();
    MinTopSideBearing = reader.ReadInt16Reversed();
    MinBottomSideBearing = reader.ReadInt16Reversed();
    YMaxExtent = reader.ReadInt16Reversed();
    CaretSlopeRise = reader.ReadInt16Reversed();
    CaretSlopeRun = reader.ReadInt16Reversed();
    CaretOffset = reader.ReadInt16Reversed();
    // The reserved values are kept as read so that WriteBody reproduces them unchanged.
    Reserved1 = reader.ReadInt16Reversed();
    Reserved2 = reader.ReadInt16Reversed();
    Reserved3 = reader.ReadInt16Reversed();
    Reserved4 = reader.ReadInt16Reversed();
    MetricDataFormat = reader.ReadInt16Reversed();
    NumberOfLongVerMetrics = reader.ReadUInt16Reversed();
}
    /// <summary>
    /// The write order must match the constructor's read order field by field. Moving one field
    /// would shift every later value in the written table.
    /// </summary>
    internal override void WriteBody(BigEndianWriter writer) {
    writer.WriteUInt32(Version);
    writer.WriteInt16((int) Ascender);
    writer.WriteInt16((int) Descender);
    writer.WriteInt16((int) LineGap);
    writer.WriteInt16((int) AdvanceHeightMax);
    writer.WriteInt16((int) MinTopSideBearing);
    writer.WriteInt16((int) MinBottomSideBearing);
    writer.WriteInt16((int) YMaxExtent);
    writer.WriteInt16((int) CaretSlopeRise);
    writer.WriteInt16((int) CaretSlopeRun);
    writer.WriteInt16((int) CaretOffset);
    writer.WriteInt16((int) Reserved1);
    writer.WriteInt16((int) Reserved2);
    writer.WriteInt16((int) Reserved3);
    writer.WriteInt16((int) Reserved4);
    writer.WriteInt16((int) MetricDataFormat);
    writer.WriteInt16((int) NumberOfLongVerMetrics);
}
}
