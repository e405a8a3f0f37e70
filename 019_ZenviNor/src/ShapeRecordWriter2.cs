/*
 * Serializes a RasterOptions record in this order: common header, key, size, offsets, fill-mode
 * code, alpha and opacity, palette, color space, blend mode, clip bounds, rotation and flags. A
 * BlockEntry carrying the clip region comes last. The write order is the byte layout.
 */
using System.IO;



internal sealed class ShapeRecordWriter2 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey record, BinaryWriter writer)
    {
        // Captured before the header is written, so the BlockEntry receives the offset where this
        // record starts.
        long position = writer.BaseStream.Position;
        BinaryPayloadWriter.WriteHeader(record, writer);
        RasterOptions options = (RasterOptions)record;
        new BrushWriter2().WriteTo(writer, options.GetKey());
        writer.Write(options.GetWidth());
        writer.Write(options.GetHeight());
        writer.Write(options.GetOffsetX());
        writer.Write(options.GetOffsetY());
        writer.Write(RasterOpCodes.GetCode(options.GetFillMode()));
        writer.Write(options.GetAlpha());
        writer.Write(options.GetOpacity());
        new StatisticsWriter().WriteBinary(writer, options.GetPalette());
        new QuadWriter().WriteTo(writer, options.GetColorSpace());
        writer.Write((uint)options.GetBlendMode());
        writer.Write(options.GetClipLeft());
        writer.Write(options.GetClipTop());
        writer.Write(options.GetClipRight());
        writer.Write(options.GetClipBottom());
        writer.Write(options.GetRotation());
        writer.Write(options.GetFlags());
        // The blend mode is written as a uint above, but here it is truncated to ushort and cast
        // to ParameterMode.
        BlockEntry entry = new BlockEntry(position, options.GetRevision(), options.GetClipLeft(), options.GetClipTop(), options.GetClipRight(), options.GetClipBottom(), (ParameterMode)(ushort)(uint)options.GetBlendMode());
        entry.WriteEntry(writer, options.GetClipRegion());
        return true;
    }
}
