/*
 * Reads and writes a WMF create-pattern-brush record. Reading runs the base select-object
 * handling, deserializes the 16-bit bitmap, derives the pattern length from its width, bits per
 * pixel and height, then reads 18 reserved bytes and the pattern. Writing emits the bitmap, 18
 * reserved bytes and the pattern.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class PatternBrushRecordHandler : WmfSelectObjectRecordHandler
{
    public override void ProcessRecord(WmfObject obj, BinaryStreamReader reader, WmfRecord record)
    {
        WmfCreatePatternBrush casted = obj as WmfCreatePatternBrush;
        if (casted == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + obj.GetType().Name);
        }

        base.ProcessRecord(obj, reader, record);
        WmfBitmap16Serializer.Read(casted.Bitmap, reader, true);
        // Bits per row are rounded up to a multiple of 16 and turned into bytes, then multiplied
        // by the row count. Example: width 10 at 1 bit per pixel gives (10+15)>>4 = 1, and <<1
        // gives 2 bytes per row. Height 8 then gives 16 bytes. The long cast keeps width times
        // bits per pixel from overflowing int.
        long size = ((long)casted.Bitmap.Width * casted.Bitmap.BitsPixel + 15 >> 4 << 1) * casted.Bitmap.Height;
        casted.Reserved = reader.ReadBytes(18);
        casted.Pattern = ReadPattern(reader, size);
    }

    private static byte[] ReadPattern(BinaryStreamReader reader, long size)
    {
        // Rejects a negative or larger-than-int size before any byte is read.
        if (size < 0 || size > int.MaxValue)
        {
            throw new ArgumentOutOfRangeException("size");
        }

        const int ChunkSize = 81920;
        // Sizes up to 81920 are read in one call. Larger ones are read in chunks, so the buffer
        // grows with the bytes actually returned rather than with the declared size.
        if (size <= ChunkSize)
        {
            return reader.ReadBytes((int)size);
        }

        using (MemoryStream buffer = new MemoryStream())
        {
            long remaining = size;
            while (remaining > 0)
            {
                int requested = (int)Math.Min(remaining, ChunkSize);
                byte[] chunk = reader.ReadBytes(requested);
                buffer.Write(chunk, 0, chunk.Length);
                remaining -= chunk.Length;
                // A chunk shorter than requested ends the loop, so the returned array can be
                // shorter than size.
                if (chunk.Length < requested)
                {
                    break;
                }
            }

            return buffer.ToArray();
        }
    }

    public override void SelectObjectHandle(WmfObject obj, WmfWriter writer)
    {
        WmfCreatePatternBrush casted = obj as WmfCreatePatternBrush;
        if (casted == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + obj.GetType().Name);
        }

        WmfBitmap16Serializer.Write(casted.Bitmap, writer);

        // Only an 18-byte Reserved array is copied. Anything else is replaced by 18 zero bytes, so
        // the record layout stays fixed.
        if ((casted.Reserved != null) && (casted.Reserved.Length == 18))
        {
            writer.cjgw(casted.Reserved);
        }
        else
        {
            writer.cjgw(new byte[18]);
        }

        writer.cjgw(casted.Pattern);
    }
}
