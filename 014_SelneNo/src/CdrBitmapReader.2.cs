/*
 * Reads CDR bitmap records into CdrBmp objects and registers them by id in the document's bitmap
 * and mask tables. ProcessRecord reads the id, then branches on whether the reader has a page
 * index and on the file version. Below version 500 the record holds a whole embedded file; from
 * 500 on, a version-dependent prefix is skipped before ReadBmpHeader or the CdrConversion helpers
 * parse the header and pixel data. ReadBmpHeader in mask mode skips the palette.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

internal sealed class CdrBitmapReader : RecordProcessorBase
{
    public CdrBitmapReader()
    {
    }
    /// <summary>
    /// Restores the stream position after peeking, so the caller can read the same id again, and
    /// the id width follows BitDepth. Fills and outlines never match.
    /// </summary>
    internal static bool MatchesObjectId(int objectId, CdrReader cdrReader, CdrBinaryReader reader, CdrObject cdrObject)
    {
        if (cdrObject is CdrFill || cdrObject is CdrOutline)
            return false;
        long position = reader.GetStream().Position;
        int id = reader.ReadIntByWidthCompat(cdrReader.BitDepth);
        reader.GetStream().Position = position;
        return id == objectId;
    }
    /// <summary>
    /// Layout: color model, 4 skipped bytes, width, height, 4 skipped, bits per pixel, bytes per
    /// line, data size, then 32 skipped bytes. A palette follows only below 24 bits per pixel, for
    /// color models other than 5 and 6, and for non-mask images.
    /// </summary>
    internal static void ReadBmpHeader(CdrBinaryReader reader, CdrBmp bmp, bool isMask)
    {
        bmp.ColorModel = reader.ReadInt32();
        reader.GetStream().Seek(4L, SeekOrigin.Current);
        bmp.Width = reader.ReadInt32();
        bmp.Height = reader.ReadInt32();
        reader.GetStream().Seek(4L, SeekOrigin.Current);
        bmp.Bpp = reader.ReadInt32();
        bmp.BytesPerLine = reader.ReadInt32();
        int dataSize = reader.ReadInt32();
        reader.GetStream().Seek(32L, SeekOrigin.Current);
        if (bmp.Bpp < 24 && bmp.ColorModel != 5 && bmp.ColorModel != 6 && !isMask)
        {
            reader.GetStream().Seek(2L, SeekOrigin.Current);
            ushort paletteSize = (ushort)reader.ReadInt16();
            // The declared palette size is capped by the remaining bytes at three per entry, so
            // 256 entries with 30 bytes left become 10.
            if (paletteSize > reader.GetRemainingLength() / 3)
                paletteSize = (ushort)(reader.GetRemainingLength() / 3);
            bmp.Palette = new int[paletteSize];
            for (int i = 0; i < paletteSize; i++)
            {
                byte red = reader.ReadByteValue();
                byte green = reader.ReadByteValue();
                byte blue = reader.ReadByteValue();
                // Red goes in the low byte, green in the middle and blue in the high byte: 0x10,
                // 0x20, 0x30 give 0x302010.
                bmp.Palette[i] = (red | (green << 8) | (blue << 16));
            }
        }
        if (dataSize == 0)
            return;
        bmp.dqtf = reader.ReadChunk(dataSize);
    }
    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, CdrObject cdrObject, int size)
    {
        CdrBmp bmp = cdrObject as CdrBmp;
        if (bmp == null)
            return;
        int id = reader.ReadIntByWidthCompat(cdrReader.BitDepth);
        // With a page index, the first record for an id only registers this object plus an empty
        // mask and stops. A later record with the same id disposes the new object and fills the
        // registered one instead.
        if (cdrReader.HasPageIndex)
        {
            if (cdrReader.Document.Bmps.ContainsKey(id))
            {
                bmp.Dispose();
                bmp = cdrReader.Document.Bmps[id];
            }
            else
            {
                bmp.Id = id;
                cdrReader.Document.Bmps.Add(id, bmp);
                cdrReader.Document.BmpMasks.Add(id, new CdrBmp() {Id = id});
                return;
            }
        }
        if (cdrReader.Version < 500)
        {
            // Below version 500, a record that does not start with the bytes 66 and 77 stores
            // nothing.
            if (reader.ReadByteValue() != 66)
                return;
            if (reader.ReadByteValue() != 77)
                return;
            int fileSize = reader.ReadInt32();
            // Stepping back over the two signature bytes and the 4-byte size makes the chunk start
            // at the first signature byte, so fileSize covers the whole embedded data.
            reader.GetStream().Seek(-6L, SeekOrigin.Current);
            ByteBufferHolder buffer = reader.ReadChunk(fileSize);
            if (buffer.Buffer.bxlr() == 0L || fileSize != buffer.Buffer.bxlr())
                return;
            bmp.dqtf = buffer;
            bmp.Id = id;
            cdrReader.Document.Bmps.Add(id, bmp);
            return;
        }
        long maskOffset = 0L;
        if (cdrReader.Version < 600)
            reader.GetStream().Seek(14L, SeekOrigin.Current);
        else if (cdrReader.Version < 700)
            reader.GetStream().Seek(46L, SeekOrigin.Current);
        else
        {
            reader.GetStream().Seek(4L, SeekOrigin.Current);
            long start = reader.GetStream().Position;
            reader.GetStream().Seek(12L, SeekOrigin.Current);
            int headerLength = reader.ReadInt32();
            int maskShift = reader.ReadInt32();
            reader.GetStream().Seek(12L, SeekOrigin.Current);
            // The fields read since start take 32 bytes. A longer header carries a color 189 bytes
            // further on, which is stored as a one-item dqtg list before the stream jumps to the
            // header's end.
            if (reader.GetStream().Position != start + headerLength)
            {
                reader.GetStream().Seek(189L, SeekOrigin.Current);
                CdrColor color = reader.ReadColor(cdrReader.Version);
                color.RgbColorValue = ColorConverter4.ConvertColorToArgb(color, cdrReader.GetStreamContainers());
                bmp.dqtg = new List<CdrColor>(new CdrColor[]{color});
                reader.GetStream().Position = start + headerLength;
            }
            reader.GetStream().Seek(14L, SeekOrigin.Current);
            if (maskShift > 0)
                maskOffset = start + maskShift;
        }
        if (cdrReader.HasPageIndex)
        {
            int headerSize = CdrConversion.ReadBitmapHeader(reader, bmp, false);
            CdrConversion.ReadBitmapData(reader, bmp, cdrReader, maskOffset, headerSize);
            return;
        }
        bmp.Id = id;
        ReadBmpHeader(reader, bmp, false);
        cdrReader.Document.Bmps.Add(id, bmp);
        // Only the version 700 branch sets maskOffset, and only when the shift is positive. The
        // mask header starts 14 bytes past that offset.
        if (maskOffset > 0)
        {
            reader.GetStream().Seek(maskOffset, SeekOrigin.Begin);
            reader.GetStream().Seek(14L, SeekOrigin.Current);
            CdrBmp mask = cdrReader.HasPageIndex ? cdrReader.Document.BmpMasks[id] : new CdrBmp();
            ReadBmpHeader(reader, mask, true);
            mask.Id = id;
            cdrReader.Document.BmpMasks.Add(id, mask);
        }
    }
}
