/*
 * Reads and writes a bit-block-transfer record as a fixed sequence of rectangle, destination,
 * color, source and transform fields followed by bitmap offsets and sizes. Write emits fields in
 * the order Read consumes them, computing the bitmap layout from the stream position so the
 * offsets point past the fixed fields.
 */
using System.IO;

internal sealed class TableEntryCodec : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
    {
        BlitRecord blit;
        int bitmapInfoOffset;
        int bitmapInfoSize;
        // The record start lies 8 bytes before the current position, and the bitmap block is
        // located from it.
        long recordStart = reader.BaseStream.Position - (long)8;
        BlitRecord created = new BlitRecord(record);
        blit = created;
        blit.SetBounds(RectangleIO.ReadRect(reader));
        blit.SetXDest(reader.ReadInt32());
        blit.SetYDest(reader.ReadInt32());
        blit.SetCxDest(reader.ReadInt32());
        blit.SetCyDest(reader.ReadInt32());
        blit.SetTransparentColor(ColorIo.ReadArgbColor(reader));
        blit.SetXSrc(reader.ReadInt32());
        blit.SetYSrc(reader.ReadInt32());
        blit.SetXformSrc(ZgeIO.ReadZge(reader));
        blit.SetBkColorSrc(ColorIo.ReadArgbColor(reader));
        blit.SetUsageSrc((Brush2)reader.ReadInt32());
        bitmapInfoOffset = reader.ReadInt32();
        bitmapInfoSize = reader.ReadInt32();
        int bitsOffset = reader.ReadInt32();
        int bitsSize = reader.ReadInt32();
        blit.SetCxSrc(reader.ReadInt32());
        blit.SetCySrc(reader.ReadInt32());
        BlockRecord2 block = new BlockRecord2(recordStart, blit.GetCount(), bitmapInfoOffset, bitmapInfoSize, bitsOffset, bitsSize, (ChunkFlags)blit.GetUsageSrc());
        blit.SetBitmap(block.ReadBlock(reader));
        // The caller's record is replaced by the new blit record, and reading always reports
        // success.
        record = blit;
        return true;
    }

    public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
    {
        BlitRecord blit;
        // The record must be a BlitRecord; any other type yields null and the first access throws.
        blit = record as BlitRecord;
        RectangleIO.WriteRect(writer, blit.GetBounds());
        writer.Write(blit.GetXDest());
        writer.Write(blit.GetYDest());
        writer.Write(blit.GetCxDest());
        writer.Write(blit.GetCyDest());
        ColorIo.WriteRgbColor(writer, blit.GetTransparentColor());
        writer.Write(blit.GetXSrc());
        writer.Write(blit.GetYSrc());
        ZgeIO.WriteZge(writer, blit.GetXformSrc());
        ColorIo.WriteRgbColor(writer, blit.GetBkColorSrc());
        writer.Write((int)blit.GetUsageSrc());
        // The 24 covers the six Int32 values written next; at position 100 the bitmap offset is
        // 132.
        int bitmapOffset = 8 + (int)writer.BaseStream.Position + 24;
        int bitmapInfoOffset, bitmapInfoSize, bitsOffset, bitsSize;
        BlockRecord2.ComputeLayout(bitmapOffset, blit.GetBitmap(), out bitmapInfoOffset, out bitmapInfoSize, out bitsOffset, out bitsSize);
        writer.Write(bitmapInfoOffset);
        writer.Write(bitmapInfoSize);
        writer.Write(bitsOffset);
        writer.Write(bitsSize);
        writer.Write(blit.GetCxSrc());
        writer.Write(blit.GetCySrc());
        // The bitmap goes after the cx and cy source fields, at the offsets just written.
        BlockRecord2.WriteBlock(writer, blit.GetBitmap(), bitmapInfoOffset, bitsOffset);
    }
}
