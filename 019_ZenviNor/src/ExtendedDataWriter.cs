/*
 * Serializes a RasterData record: the shared header, then width and height; for a positive width,
 * a palette list at an offset from the record's start; then a four-byte alignment through
 * BinaryReadHelpers, then the flags.
 */
using System.IO;

internal sealed class ExtendedDataWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey record, System.IO.BinaryWriter writer)
    {
        long start = writer.BaseStream.Position;
        BinaryPayloadWriter.WriteHeader(record, writer);
        RasterData raster = (RasterData)record;
        writer.Write(raster.GetWidth());
        writer.Write(raster.GetHeight());
        if (raster.GetWidth() > 0)
        {
            // The palette is placed at the record's starting position plus the height value, not
            // directly after the bytes just written.
            writer.BaseStream.Seek(start + raster.GetHeight(), System.IO.SeekOrigin.Begin);
            ListWriter.WriteItems(writer, raster.GetPalette());
        }
        BinaryReadHelpers.AlignStream(writer.BaseStream, 4);
        writer.Write(raster.GetFlags());
        return true;
    }
}
