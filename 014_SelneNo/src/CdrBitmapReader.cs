/*
 * Reads bitmap objects from a chunked CDR stream into CdrBmp instances and registers them in the
 * document's bitmap and mask tables by id. ReadObjectBody first reads the id. In optimal-memory
 * mode it then either reuses a bitmap already stored under that id or, on first sight, stores the
 * new bitmap and an empty mask and stops. Version decides the layout: 500 and above uses a header
 * plus an optional mask at a computed offset, and below 500 a raw "BM" blob is copied whole.
 * ReadBitmapHeader clamps every declared length to the bytes left in the stream.
 */
using System.Collections.Generic;
using System.IO;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

internal sealed class CdrBitmapReader : CdrObjectReader
{
    // Methods
    internal static bool MatchesPrecision(
        int record,
        CdrImageLoader options,
        ChunkStreamReader sr,
        CdrObject obj)
    {
        // Fill and outline objects never match, whatever the next value in the stream.
        if (obj is CdrFill
            || obj is CdrOutline)
        {
            return false;
        }

        // Peeks the next value and restores the position, so the check consumes nothing.
        long oldPos = sr.GetStream().Position;
        int nextRecord = sr.ReadSizedValue(options.Precision);
        sr.GetStream().Position = oldPos;
        return nextRecord == record;
    }

    /// <summary>
    /// Fixed layout: color model, 4 skipped bytes, width, height, 4 skipped bytes, bits per pixel,
    /// bytes per line, data size, then 32 skipped bytes.
    /// </summary>
    internal static void ReadBitmapHeader(ChunkStreamReader sr, CdrBmp bmpInCorel, bool isMask)
    {
        bmpInCorel.ColorModel = sr.ReadInt32();
        sr.GetStream().Seek(4, SeekOrigin.Current);
        bmpInCorel.Width = sr.ReadInt32();
        bmpInCorel.Height = sr.ReadInt32();
        sr.GetStream().Seek(4, SeekOrigin.Current);
        bmpInCorel.Bpp = sr.ReadInt32();
        bmpInCorel.BytesPerLine = sr.ReadInt32();
        int bmpSize = sr.ReadInt32();
        sr.GetStream().Seek(32, SeekOrigin.Current);

        if (bmpInCorel.Bpp < 24)
        {
            // A palette is read only below 24 bpp, and never for color models 5 or 6 or for masks.
            if (!(bmpInCorel.ColorModel == 5 || bmpInCorel.ColorModel == 6 || isMask == true))
            {
                sr.GetStream().Seek(2, SeekOrigin.Current);
                ushort colorsCount = (ushort)sr.ReadInt16();
                // A declared count larger than the remaining bytes allows is cut down: 256 colors
                // with 600 bytes left becomes 200.
                if (colorsCount > sr.GetRemainingBytes() / 3)
                {
                    colorsCount = (ushort)(sr.GetRemainingBytes() / 3);
                }

                bmpInCorel.Palette = new int[colorsCount];
                for (int i = 0; i < colorsCount; ++i)
                {
                    byte b = sr.ReadByteValue();
                    byte g = sr.ReadByteValue();
                    byte r = sr.ReadByteValue();
                    // Entries are packed as 0xRRGGBB from the stored B, G, R order, with the alpha
                    // byte left zero.
                    bmpInCorel.Palette[i] = b | (g << 8) | (r << 16);
                }
            }
        }

        if (bmpSize > sr.GetRemainingBytes())
        {
            bmpSize = (int)sr.GetRemainingBytes();
        }

        // A zero or negative size, including one clamped from an empty remainder, leaves Data
        // unset.
        if (bmpSize <= 0)
        {
            return;
        }

        bmpInCorel.Data = sr.ReadBuffer(bmpSize);
    }

    protected override void ReadObjectBody(
        ChunkStreamReader sr,
        CdrImageLoader options,
        CdrObject obj,
        int completeConstStructObjectLength)
    {
        CdrBmp bmp = obj as CdrBmp;

        if (bmp == null)
        {
            return;
        }

        int id = sr.ReadSizedValue(options.Precision);
        // In optimal mode a repeated id disposes the new object and reads into the stored one. A
        // first sighting only registers the bitmap and a placeholder mask and returns without
        // reading pixel data.
        if (options.OptimalMemoryUsage)
        {
            if (options.CdrDocument.Bmps.ContainsKey(id))
            {
                bmp.Dispose();
                bmp = options.CdrDocument.Bmps[id];
            }
            else
            {
                bmp.Id = id;
                options.CdrDocument.Bmps.Add(id, bmp);

                options.CdrDocument.BmpMasks.Add(id, new CdrBmp() { Id = id });
                return;
            }
        }

        // Versions 500–599 skip 14 bytes and 600–699 skip 46. From 700 on, a sized block is
        // parsed, and an offset to a mask may follow it.
        if (options.Version >= 500)
        {
            long end = 0;
            if (options.Version < 600)
            {
                sr.GetStream().Seek(14, SeekOrigin.Current);
            }
            else if (options.Version < 700)
            {
                sr.GetStream().Seek(46, SeekOrigin.Current);
            }
            else
            {
                sr.GetStream().Seek(4, SeekOrigin.Current);
                // pos anchors both dataSize and the mask offset, which are measured from here.
                long pos = sr.GetStream().Position;
                sr.GetStream().Seek(12, SeekOrigin.Current);
                int dataSize = sr.ReadInt32();
                int mask = sr.ReadInt32();
                sr.GetStream().Seek(12, SeekOrigin.Current);
                // When the block is longer than the fixed fields, it carries a color 189 bytes
                // further on; the color is converted to RGB and the stream then jumps to the
                // block's end.
                if (sr.GetStream().Position != pos + dataSize)
                {
                    sr.GetStream().Seek(189, SeekOrigin.Current);
                    CdrColor color = sr.ReadColor(options.Version);
                    color.RgbColorValue = ColorConverter3.ConvertToRgb(color, options.GetColorProfiles());
                    bmp.Colors = new List<CdrColor> { color };
                    sr.GetStream().Position = pos + dataSize;
                }

                sr.GetStream().Seek(14, SeekOrigin.Current);
                // A positive mask value marks where a mask bitmap starts; zero or less means there
                // is no mask.
                if (mask > 0)
                {
                    end = pos + mask;
                }
            }

            if (options.OptimalMemoryUsage)
            {
                int stride = CdrConversion.ReadBmpHeader(sr, bmp, false);
                CdrConversion.ReadBitmapData(sr, bmp, options, end, stride);

                return;
            }

            bmp.Id = id;
            ReadBitmapHeader(sr, bmp, false);
            options.CdrDocument.Bmps.Add(id, bmp);

            // The mask header sits 14 bytes past its offset and is read with isMask set, so no
            // palette is read for it.
            if (end > 0)
            {
                sr.GetStream().Seek(end, SeekOrigin.Begin);
                sr.GetStream().Seek(14, SeekOrigin.Current);
                CdrBmp bmpMask = options.OptimalMemoryUsage
                    ? options.CdrDocument.BmpMasks[id]
                    : new CdrBmp();
                ReadBitmapHeader(sr, bmpMask, true);

                bmpMask.Id = id;
                options.CdrDocument.BmpMasks.Add(id, bmpMask);
            }

            return;
        }

        // Pre-500 data must start with 'B','M'; if the first byte differs, the second is not read,
        // and the bitmap is left unregistered.
        if ((sr.ReadByteValue() != 'B') || (sr.ReadByteValue() != 'M'))
            return;

        int dataLength = sr.ReadInt32();
        // Steps back over the signature and length field so the buffer holds the complete BMP,
        // header included.
        sr.GetStream().Seek(-6, SeekOrigin.Current);

        if ((dataLength <= 0) || (dataLength > sr.GetRemainingBytes()))
            return;

        ImageBufferHolder data = sr.ReadBuffer(dataLength);

        // A short or empty read is rejected rather than stored as a truncated bitmap.
        if ((data.Buffer.GetLength() == 0) || (dataLength != data.Buffer.GetLength()))
            return;

        bmp.Data = data;

        bmp.Id = id;
        options.CdrDocument.Bmps.Add(id, bmp);
    }
}
