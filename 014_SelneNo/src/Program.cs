/*
 * Holds a registrar and two BitPackedPixelWriter subclasses that turn source bytes into 32-bit int
 * pixels. CadPolylineRegistrar registers itself with GetFill(), adds ten property handlers under
 * one string key and sets its entity type to POLYLINE. PackedIndexDecoder keeps a running palette
 * index in lastIndex across calls and resets it in BeginRow, so the calls for one row must come in
 * pixel order.
 */
using System;
using System.IO;

[Label]
internal sealed class CadPolylineRegistrar : PolylineEntry
{
    public CadPolylineRegistrar()
    {
        GetFill().Register(StringTable.GetString(1522676940), this);

        // All ten handlers use the same key as the registration above, and they are added in the
        // order of these lines.
        AddEntity(StringTable.GetString(1522676940), PropertyHandler1);
        AddEntity(StringTable.GetString(1522676940), PropertyHandler10);
        AddEntity(StringTable.GetString(1522676940), PropertyHandler3);
        AddEntity(StringTable.GetString(1522676940), PropertyHandler6);
        AddEntity(StringTable.GetString(1522676940), PropertyHandler2);
        AddEntity(StringTable.GetString(1522676940), PropertyHandler4);
        AddEntity(StringTable.GetString(1522676940), PropertyHandler5);
        AddEntity(StringTable.GetString(1522676940), PropertyHandler7);
        AddEntity(StringTable.GetString(1522676940), PropertyHandler8);
        AddEntity(StringTable.GetString(1522676940), PropertyHandler9);

        SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.POLYLINE);
    }
}

internal class ArgbRowDecoder : BitPackedPixelWriter
{
    /// <summary>
    /// Byte stride between pixels; for example, 40 bits per pixel gives 5. Each pixel reads bytes
    /// offset to offset + 4, so a stride below 5 makes neighbouring pixels overlap.
    /// </summary>
    protected readonly int bytesPerPixel;
    private MemoryStream sourceStream;

    public ArgbRowDecoder(MemoryStream stream, int bitsPerPixel, int stride, int rowCount, SelneNo.Rectangle bounds)
        : base(bitsPerPixel, stride, rowCount, bounds)
    {
        bytesPerPixel = bitsPerPixel / 8;
        sourceStream = stream;
    }

    protected override void WritePixels(object destination, ref int index, byte[] source, int offset, int bitOffset, int count)
    {
        int[] pixels = (int[])destination;

        // A non-null stream only selects this branch; the stream itself is never read in this
        // class.
        if (sourceStream != null)
        {
            for (int i = 0; i < count; i++)
            {
                // The fifth byte acts as alpha: zero gives the int 255 in this branch but 0 in the
                // ink branch below.
                int alpha = source[offset + 4];
                if (alpha == 0)
                {
                    pixels[index++] = 255;
                }
                else
                {
                    int first = source[offset] << 24;
                    int second = source[offset + 1] << 16;
                    int third = source[offset + 2] << 8;
                    int fourth = source[offset + 3];

                    pixels[index++] = first | second | third | fourth;
                }

                offset += bytesPerPixel;
            }

            return;
        }

        for (int i = 0; i < count; i++)
        {
            int alpha = source[offset + 4];
            if (alpha == 0)
            {
                pixels[index++] = 0;
            }
            else
            {
                int cyan = source[offset];
                int magenta = source[offset + 1];
                int yellow = source[offset + 2];
                int black = source[offset + 3];

                // Each channel is (255 - ink) * (255 - black) / alpha with integer division; for
                // example, cyan 155, black 55 and alpha 255 give 100 * 200 / 255 = 78.
                int red = (255 - cyan) * (255 - black) / alpha;
                int green = (255 - magenta) * (255 - black) / alpha;
                int blue = (255 - yellow) * (255 - black) / alpha;

                // A small alpha can push the quotient above 255, so each channel is capped to fit
                // one byte.
                if (red > 255)
                {
                    red = 255;
                }

                if (green > 255)
                {
                    green = 255;
                }

                if (blue > 255)
                {
                    blue = 255;
                }

                pixels[index++] = alpha << 24 | red << 16 | green << 8 | blue;
            }

            offset += bytesPerPixel;
        }
    }
}

internal sealed class PackedIndexDecoder : BitPackedPixelWriter
{
    private byte lastIndex;
    private readonly byte mask;
    private readonly int[] palette;

    public PackedIndexDecoder(int bitsPerPixel, int stride, int rowCount, int[] palette, SelneNo.Rectangle bounds)
        : base(bitsPerPixel, stride, rowCount, bounds)
    {
        // Low-bit mask for one field; for example, 4 bits gives 0x0F. Because of this mask,
        // colors[current] needs mask + 1 palette entries.
        mask = (byte)((1 << bitsPerPixel) - 1);
        this.palette = palette;
    }

    protected override void WritePixels(object destination, ref int index, byte[] source, int offset, int bitOffset, int count)
    {
        int[] pixels = destination as int[];
        int step = GetCursor();
        int bitsPerPixel = GetBitsPerPixel();
        int bitsPerUnit = bitsPerPixel <= 8 ? 8 : bitsPerPixel;
        byte valueMask = mask;
        byte current = lastIndex;
        int[] colors = palette;

        while (count > 0)
        {
            // Number of fields left in the current unit; for example, 4 bits per pixel at
            // bitOffset 4 leaves (8 - 4) / 4 = 1.
            int taken = Math.Min(count, (bitsPerUnit - bitOffset) / bitsPerPixel);
            byte packed = source[offset];
            for (int i = 1; i <= taken; i++)
            {
                // Fields are read from the most significant end: with bitOffset 0 and 4 bits, i =
                // 1 shifts by 4 and takes the high nibble.
                byte delta = (byte)(packed >> bitsPerUnit - bitOffset - i * bitsPerPixel & valueMask);
                // Each field is a delta added to the previous index and wraps at the mask; for
                // example, 14 + 3 with mask 15 gives 1.
                current += delta;
                current &= valueMask;
                pixels[index++] = colors[current];
            }

            bitOffset += taken * bitsPerPixel;
            if (bitOffset == bitsPerUnit)
            {
                bitOffset = 0;
                offset += step;
            }

            count -= taken;
        }

        lastIndex = current;
    }

    protected override void BeginRow()
    {
        // Resets the index so that deltas never carry from one row into the next.
        lastIndex = 0;
    }

    /// <summary>
    /// Walks the same deltas as WritePixels but writes no pixels. It only advances lastIndex, so
    /// later pixels in the row still decode correctly.
    /// </summary>
    protected override void CopyPixels(byte[] source, int offset, int bitOffset, int count)
    {
        int step = GetCursor();
        int bitsPerPixel = GetBitsPerPixel();
        int bitsPerUnit = bitsPerPixel <= 8 ? 8 : bitsPerPixel;
        byte valueMask = mask;
        byte current = lastIndex;
        while (count > 0)
        {
            int taken = Math.Min(count, (bitsPerUnit - bitOffset) / bitsPerPixel);
            byte packed = source[offset];
            for (int i = 1; i <= taken; i++)
            {
                byte delta = (byte)(packed >> bitsPerUnit - bitOffset - i * bitsPerPixel & valueMask);
                current += delta;
                current &= valueMask;
            }

            bitOffset += taken * bitsPerPixel;
            if (bitOffset == bitsPerUnit)
            {
                bitOffset = 0;
                offset += step;
            }

            count -= taken;
        }

        lastIndex = current;
    }
}
