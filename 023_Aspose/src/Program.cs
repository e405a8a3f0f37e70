/*
 * Rotates raster images by 90, 180 or 270 degrees and mirrors them, either as one int per pixel or
 * as byte rows packing 1, 4 or 8 bits per pixel. Each public entry copies the image's width,
 * height, stride and pixel array into a PixelBuffer and picks a private routine by operation (and,
 * for bitmaps, by v()). It then passes the routine's output back through image.QU2iFd or a new
 * Bitmap2. A 180-degree turn reuses the combined horizontal-and-vertical flip. Every routine
 * allocates a fresh zeroed output array and only reads the source array, and the bit- and
 * nibble-packed rotations depend on that zeroing because they OR bits into place.
 */
using System;

internal static class ImageTransforms // Helper for transformations (Rotate/Flip)
{
    /// <summary>
    /// Wraps the int array from image.jkp() without copying it, so the routines below must never
    /// write to the source buffer. Any BlendOperation other than the three rotations throws
    /// ArgumentException.
    /// </summary>
    public static PixelBuffer2 RotateImage(PixelBuffer2 image, BlendOperation operation)
    {
        var i = new PixelBuffer<int>();
        i.SetWidth(image.OriginX());
        i.SetHeight(image.OriginY());
        i.SetStride(image.d());
        i.SetPixels(image.jkp());
        var k = i;
        PixelBuffer<int> result;
        switch (operation)
        {
            case BlendOperation.Rotate90Degrees: result = Rotate90(k); break;
            case BlendOperation.Rotate270Degrees: result = Rotate270(k); break;
            // Turning by 180 degrees equals mirroring both axes, so FlipXY serves this case and
            // keeps the original width, height and stride.
            case BlendOperation.Rotate180Degrees: result = FlipXY(k); break;
            default: throw new System.ArgumentException(ResourceStrings.GetString(-1405787271) + operation.ToString());
        }
        // The result's own width, height and stride are passed on, since for 90 and 270 degrees
        // they differ from the source's.
        return image.QU2iFd(result.Width(), result.Height(), result.Stride(), result.Pixels());
    }

    /// <summary>
    /// Same dispatch as RotateImage over a byte array, with an outer choice on v(): 1, 4 and 8 pick
    /// the bit-, nibble- and byte-level routines. Any other v() value throws
    /// NotImplementedException before the operation is even checked.
    /// </summary>
    public static Bitmap2 RotateBitmap(Bitmap2 image, BlendOperation operation)
    {
        var i = new PixelBuffer<byte>();
        i.SetWidth(image.OriginX());
        i.SetHeight(image.OriginY());
        i.SetStride(image.d());
        i.SetPixels(image.jdc());
        var k = i;
        int bpp = image.v();
        PixelBuffer<byte> result;
        switch (bpp)
        {
            case 1:
                switch (operation)
                {
                    case BlendOperation.Rotate90Degrees: result = Rotate90241(k); break;
                    case BlendOperation.Rotate180Degrees: result = FlipXY241(k); break;
                    case BlendOperation.Rotate270Degrees: result = Rotate270241(k); break;
                    default: throw new System.ArgumentException(ResourceStrings.GetString(-1405787271) + operation.ToString());
                }
                break;
            case 4:
                switch (operation)
                {
                    case BlendOperation.Rotate90Degrees: result = Rotate9024(k); break;
                    case BlendOperation.Rotate180Degrees: result = FlipXY24(k); break;
                    case BlendOperation.Rotate270Degrees: result = Rotate27024(k); break;
                    default: throw new System.ArgumentException(ResourceStrings.GetString(-1405787271) + operation.ToString());
                }
                break;
            case 8:
                switch (operation)
                {
                    case BlendOperation.Rotate90Degrees: result = Rotate9088(k); break;
                    case BlendOperation.Rotate180Degrees: result = FlipXY888(k); break;
                    case BlendOperation.Rotate270Degrees: result = Rotate270888(k); break;
                    default: throw new System.ArgumentException(ResourceStrings.GetString(-1405787271) + operation.ToString());
                }
                break;
            default:
                throw new System.NotImplementedException(ResourceStrings.GetString(-1405780837) + image.v().ToString());
        }
        // v() and jdd() pass through unchanged, and the palette goes through ColorTable so the new
        // bitmap gets its own color array.
        return new Bitmap2(result.Width(), result.Height(), image.v(), result.Stride(), result.Pixels(), ColorTable(image.jde()), image.jdd());
    }

    /// <summary>
    /// FlipX mirrors each row, FlipY reverses the row order and FlipXY does both; width, height and
    /// stride stay the same in every case.
    /// </summary>
    public static PixelBuffer2 FlipImage(PixelBuffer2 image, FlipType flip)
    {
        var i = new PixelBuffer<int>();
        i.SetWidth(image.OriginX());
        i.SetHeight(image.OriginY());
        i.SetStride(image.d());
        i.SetPixels(image.jkp());
        var k = i;
        PixelBuffer<int> result;
        switch (flip)
        {
            case FlipType.FlipX: result = FlipX(k); break;
            case FlipType.FlipY: result = FlipY(k); break;
            case FlipType.FlipXY: result = FlipXY(k); break;
            default: throw new System.ArgumentException(ResourceStrings.GetString(-1405780789) + flip.ToString());
        }
        return image.QU2iFd(result.Width(), result.Height(), result.Stride(), result.Pixels());
    }

    public static Bitmap2 FlipBitmap(Bitmap2 image, FlipType flip)
    {
        var i = new PixelBuffer<byte>();
        i.SetWidth(image.OriginX());
        i.SetHeight(image.OriginY());
        i.SetStride(image.d());
        i.SetPixels(image.jdc());
        var k = i;
        int bpp = image.v();
        PixelBuffer<byte> result;
        switch (bpp)
        {
            case 1:
                switch (flip)
                {
                    case FlipType.FlipX: result = FlipX241(k); break;
                    // Reversing row order does not depend on how pixels are packed inside a row,
                    // so the one byte FlipY serves all three depths.
                    case FlipType.FlipY: result = FlipY(k); break;
                    case FlipType.FlipXY: result = FlipXY241(k); break;
                    default: throw new System.ArgumentException(ResourceStrings.GetString(-1405780789) + flip.ToString());
                }
                break;
            case 4:
                switch (flip)
                {
                    case FlipType.FlipX: result = FlipX24(k); break;
                    case FlipType.FlipY: result = FlipY(k); break;
                    case FlipType.FlipXY: result = FlipXY24(k); break;
                    default: throw new System.ArgumentException(ResourceStrings.GetString(-1405780789) + flip.ToString());
                }
                break;
            case 8:
                switch (flip)
                {
                    case FlipType.FlipX: result = FlipX888(k); break;
                    case FlipType.FlipY: result = FlipY(k); break;
                    case FlipType.FlipXY: result = FlipXY888(k); break;
                    default: throw new System.ArgumentException(ResourceStrings.GetString(-1405780789) + flip.ToString());
                }
                break;
            default:
                throw new System.NotImplementedException(ResourceStrings.GetString(-1405780767) + image.v().ToString());
        }
        return new Bitmap2(result.Width(), result.Height(), image.v(), result.Stride(), result.Pixels(), ColorTable(image.jde()), image.jdd());
    }

    /// <summary>
    /// Quarter turn for 1-bit pixels: source pixel (x, y) lands at output row x, column H-1-y,
    /// where H is the source height. Source rows are walked from last to first, and the p-th row
    /// visited becomes output column p, stored as bit 7-(p%8) of byte p/8 in each output row.
    /// Pixels are most-significant-bit first, so bit 7 of a source byte is its leftmost pixel.
    /// </summary>
    private static PixelBuffer<byte> Rotate90241(PixelBuffer<byte> source)
    {
        int h;
        byte[] k;
        int o;
        byte next;
        int p, q, r;
        byte chunk;
        int s;

        int w = source.Height();
        int u = source.Width();
        // The output has u = source width rows of w = source height pixels; t, from
        // PaletteBuilder.Stride(1, w), is used as its byte stride.
        int t = PaletteBuilder.Stride(1, w);

        k = new byte[t * u];

        byte[] src = source.Pixels();
        // Example: a 10-pixel-wide row gives fullBytes 1 and extra 2, so one whole byte feeds
        // output rows 0-7 and the top 2 bits of the next byte feed rows 8 and 9.
        int fullBytes = source.Width() / 8;
        int extra = source.Width() % 8;

        q = source.Stride() * (source.Height() - 1);

        for (p = 0; p < source.Height(); p++)
        {
            o = p % 8;
            h = p / 8;
            for (r = 0; r < fullBytes; r++)
            {
                next = src[q + r];
                // Each line moves one source bit to position 7 - o, ORs it into the current output
                // row's byte, then steps h down one output row. The OR works only because k starts
                // zeroed and each output bit is written once.
                k[h] |= (byte)(((next & 128) >> 7) << (7 - o)); h += t;
                k[h] |= (byte)(((next & 64) >> 6) << (7 - o)); h += t;
                k[h] |= (byte)(((next & 32) >> 5) << (7 - o)); h += t;
                k[h] |= (byte)(((next & 16) >> 4) << (7 - o)); h += t;
                k[h] |= (byte)(((next & 8) >> 3) << (7 - o)); h += t;
                k[h] |= (byte)(((next & 4) >> 2) << (7 - o)); h += t;
                k[h] |= (byte)(((next & 2) >> 1) << (7 - o)); h += t;
                k[h] |= (byte)(((next & 1)) << (7 - o)); h += t;
            }
            if (extra != 0)
            {
                chunk = src[q + fullBytes];
                // The partial byte is shifted left after each bit so the next pixel is always read
                // from bit 7; its unused low bits are never read.
                for (s = 0; s < extra; s++) { k[h] |= (byte)(((chunk & 128) >> 7) << (7 - o)); chunk <<= 1; h += t; }
            }
            q -= source.Stride();
        }

        var rotated = new PixelBuffer<byte>();
        rotated.SetWidth(w);
        rotated.SetHeight(u);
        rotated.SetStride(t);
        rotated.SetPixels(k);
        return rotated;
    }

    /// <summary>
    /// Quarter turn for 4-bit pixels with the same mapping as Rotate90241. Each source byte holds
    /// pixel 2r in its high nibble and pixel 2r+1 in its low nibble, and these go to output rows 2r
    /// and 2r+1. The parity of the visit count q picks the output nibble: even visits fill the high
    /// nibble of byte q/2, odd visits the low one.
    /// </summary>
    private static PixelBuffer<byte> Rotate9024(PixelBuffer<byte> source)
    {
        int h;
        byte[] k;
        int p, q, r;
        byte g;
        int w = source.Height();
        int u = source.Width();
        int t = PaletteBuilder.Stride(4, w);

        k = new byte[t * u];

        byte[] src = source.Pixels();
        int fullBytes = source.Width() / 2;
        bool evenRow;
        byte last;
        bool oddWidth = source.Width() % 2 == 1;

        p = source.Stride() * (source.Height() - 1);

        int twoRows = 2 * t;

        for (q = 0; q < source.Height(); q++)
        {
            h = q / 2;
            evenRow = (q & 1) == 0;

            for (r = 0; r < fullBytes; r++)
            {
                g = src[p + r];
                if (evenRow)
                {
                    k[h] |= HighNibble(g);
                    // LowNibble keeps bits 0-3, so it is shifted up into the high nibble; on odd
                    // visits the high nibble is shifted down instead. Example: byte 0xAB on an
                    // even visit ORs 0xA0 into row 2r and 0xB0 into row 2r+1.
                    k[h + t] |= (byte)(LowNibble(g) << 4);
                }
                else
                {
                    k[h] |= (byte)(HighNibble(g) >> 4);
                    k[h + t] |= LowNibble(g);
                }
                // Two output rows were filled, so h skips both.
                h += twoRows;
            }
            // With an odd width, only the high nibble of the last byte is a pixel; h now points at
            // the final output row, W-1.
            if (oddWidth)
            {
                last = src[p + fullBytes];
                if (evenRow)
                {
                    k[h] |= HighNibble(last);
                }
                else
                {
                    k[h] |= (byte)(HighNibble(last) >> 4);
                }
            }
            p -= source.Stride();
        }

        var rotated = new PixelBuffer<byte>();
        rotated.SetWidth(w);
        rotated.SetHeight(u);
        rotated.SetStride(t);
        rotated.SetPixels(k);
        return rotated;
    }

    /// <summary>
    /// Quarter turn for 8-bit pixels: source row h is copied byte by byte down output column w - h
    /// - 1, advancing one output stride per pixel. Example: with a 3-row source, row 0 fills column
    /// 2 and row 2 fills column 0.
    /// </summary>
    private static PixelBuffer<byte> Rotate9088(PixelBuffer<byte> source)
    {
        int h;
        int w = source.Height();
        int o, p;
        int u = source.Width();
        int t = PaletteBuilder.Stride(8, w);

        byte[] k = new byte[t * u];

        for (h = 0; h < source.Height(); h++)
        {
            o = h * source.Stride();
            p = w - h - 1;
            int inc = 1;
            int stride = t;
            for (int q = 0; q < source.Width(); q++) { k[p] = source.Pixels()[o]; o += inc; p += stride; }
        }

        var rotated = new PixelBuffer<byte>();
        rotated.SetWidth(w);
        rotated.SetHeight(u);
        rotated.SetStride(t);
        rotated.SetPixels(k);
        return rotated;
    }

    /// <summary>
    /// Same column-filling walk as Rotate9088 over int pixels; source.Stride() is added directly as
    /// an int offset between rows.
    /// </summary>
    private static PixelBuffer<int> Rotate90(PixelBuffer<int> source)
    {
        int h;
        int w = source.Height();
        int o, p;
        int u = source.Width();
        // k is an int array, so the value from PaletteBuilder.Stride(32, w) is divided by 4 to
        // give t in array elements.
        int t = PaletteBuilder.Stride(32, w) / 4;

        int[] k = new int[t * u];

        for (h = 0; h < source.Height(); h++)
        {
            o = h * source.Stride();
            p = w - h - 1;
            int inc = 1;
            int stride = t;
            for (int q = 0; q < source.Width(); q++) { k[p] = source.Pixels()[o]; o += inc; p += stride; }
        }

        var rotated = new PixelBuffer<int>();
        rotated.SetWidth(w);
        rotated.SetHeight(u);
        rotated.SetStride(t);
        rotated.SetPixels(k);
        return rotated;
    }

    /// <summary>
    /// Opposite quarter turn for 1-bit pixels: source pixel (x, y) lands at output row W-1-x,
    /// column y, with W the source width. Source rows are walked top-down, and h starts in the last
    /// output row and steps up one stride per pixel. Bit placement within bytes matches
    /// Rotate90241.
    /// </summary>
    private static PixelBuffer<byte> Rotate270241(PixelBuffer<byte> source)
    {
        int h;
        byte[] k;
        int o;
        byte next;
        int p, q, r;
        byte chunk;
        int s;

        int w = source.Height();
        int u = source.Width();
        int t = PaletteBuilder.Stride(1, w);

        k = new byte[t * u];

        int fullBytes = source.Width() / 8;
        int extra = source.Width() % 8;

        p = 0;

        for (q = 0; q < source.Height(); q++)
        {
            o = q % 8;
            // q / 8 picks the byte holding column q, and (u - 1) * t is the start of the last
            // output row. Example: q = 11, u = 5, t = 4 gives h = 1 + 16 = 17, with the bit at
            // position 7 - 3 = 4.
            h = q / 8 + (u - 1) * t;
            for (r = 0; r < fullBytes; r++)
            {
                next = source.Pixels()[p + r];
                k[h] |= (byte)(((next & 128) >> 7) << (7 - o)); h -= t;
                k[h] |= (byte)(((next & 64) >> 6) << (7 - o)); h -= t;
                k[h] |= (byte)(((next & 32) >> 5) << (7 - o)); h -= t;
                k[h] |= (byte)(((next & 16) >> 4) << (7 - o)); h -= t;
                k[h] |= (byte)(((next & 8) >> 3) << (7 - o)); h -= t;
                k[h] |= (byte)(((next & 4) >> 2) << (7 - o)); h -= t;
                k[h] |= (byte)(((next & 2) >> 1) << (7 - o)); h -= t;
                k[h] |= (byte)(((next & 1)) << (7 - o)); h -= t;
            }
            if (extra != 0)
            {
                chunk = source.Pixels()[p + fullBytes];
                for (s = 0; s < extra; s++) { k[h] |= (byte)(((chunk & 128) >> 7) << (7 - o)); chunk <<= 1; h -= t; }
            }
            p += source.Stride();
        }

        var rotated = new PixelBuffer<byte>();
        rotated.SetWidth(w);
        rotated.SetHeight(u);
        rotated.SetStride(t);
        rotated.SetPixels(k);
        return rotated;
    }

    /// <summary>
    /// Opposite quarter turn for 4-bit pixels. The last source pixel must reach output row 0, so
    /// each source row is read backwards: the odd trailing pixel first (if the width is odd), then
    /// whole bytes from last to first, low nibble (pixel 2r+1) before high nibble (pixel 2r). The
    /// output nibble is chosen by parity as in Rotate9024.
    /// </summary>
    private static PixelBuffer<byte> Rotate27024(PixelBuffer<byte> source)
    {
        int h;
        byte[] k;
        int p, q, r;
        byte g;
        int w = source.Height();
        int u = source.Width();
        int t = PaletteBuilder.Stride(4, w);

        k = new byte[t * u];

        int fullBytes = source.Width() / 2;
        bool evenRow;
        byte last;
        bool oddWidth = source.Width() % 2 == 1;

        p = 0;

        int twoRows = 2 * t;

        for (q = 0; q < source.Height(); q++)
        {
            h = q / 2;
            evenRow = (q & 1) == 0;

            if (oddWidth)
            {
                last = source.Pixels()[p + fullBytes];
                if (evenRow)
                {
                    k[h] |= HighNibble(last);
                }
                else
                {
                    k[h] |= (byte)(HighNibble(last) >> 4);
                }
                // The trailing pixel used output row 0, so the byte pairs start one row lower.
                h += t;
            }

            for (r = fullBytes - 1; r >= 0; r--)
            {
                g = source.Pixels()[p + r];
                if (evenRow)
                {
                    k[h] |= (byte)(LowNibble(g) << 4);
                    k[h + t] |= HighNibble(g);
                }
                else
                {
                    k[h] |= LowNibble(g);
                    k[h + t] |= (byte)(HighNibble(g) >> 4);
                }
                h += twoRows;
            }

            p += source.Stride();
        }

        var rotated = new PixelBuffer<byte>();
        rotated.SetWidth(w);
        rotated.SetHeight(u);
        rotated.SetStride(t);
        rotated.SetPixels(k);
        return rotated;
    }

    /// <summary>
    /// Opposite quarter turn for 8-bit pixels: source row r fills output column r from the last
    /// output row upward, so source pixel x lands in row u - 1 - x. h walks the source linearly and
    /// skips the Stride - Width padding bytes at each row end.
    /// </summary>
    private static PixelBuffer<byte> Rotate270888(PixelBuffer<byte> source)
    {
        int h, r;
        byte[] k;
        int o, q;
        int w = source.Height();
        int u = source.Width();
        int t = PaletteBuilder.Stride(8, w);

        k = new byte[t * u];

        h = 0;

        int inc = 1;
        int step = -t;

        for (r = 0; r < source.Height(); r++)
        {
            // k.Length - t is the start of the last output row. Example: t = 4 and u = 3 give 8,
            // so source row r starts at byte 8 + r.
            o = k.Length - t + r;
            for (q = 0; q < source.Width(); q++) { k[o] = source.Pixels()[h]; h += inc; o += step; }
            h += source.Stride() - source.Width();
        }

        var rotated = new PixelBuffer<byte>();
        rotated.SetWidth(w);
        rotated.SetHeight(u);
        rotated.SetStride(t);
        rotated.SetPixels(k);
        return rotated;
    }

    /// <summary>
    /// Int-pixel version of Rotate270888; as in Rotate90, t counts ints and source.Stride() is used
    /// as an int offset.
    /// </summary>
    private static PixelBuffer<int> Rotate270(PixelBuffer<int> source)
    {
        int h, r;
        int[] k;
        int o, q;
        int w = source.Height();
        int u = source.Width();
        int t = PaletteBuilder.Stride(32, w) / 4;

        k = new int[t * u];

        h = 0;

        for (r = 0; r < source.Height(); r++)
        {
            o = k.Length - t + r;
            int inc = 1;
            int step = -t;
            for (q = 0; q < source.Width(); q++) { k[o] = source.Pixels()[h]; h += inc; o += step; }
            h += source.Stride() - source.Width();
        }

        var rotated = new PixelBuffer<int>();
        rotated.SetWidth(w);
        rotated.SetHeight(u);
        rotated.SetStride(t);
        rotated.SetPixels(k);
        return rotated;
    }

    /// <summary>
    /// Mirrors each row of a 1-bit buffer into a new array of the same stride and size. Widths that
    /// are a multiple of 8 reverse whole bytes; other widths need ShiftReverseBitsRow to move bits
    /// across byte boundaries. Output bytes past each row's data stay zero.
    /// </summary>
    private static PixelBuffer<byte> FlipX241(PixelBuffer<byte> source)
    {
        int h;
        int r = source.Width();
        int w = source.Height();
        int u = source.Stride();
        byte[] k;
        int p, o, q;

        byte[] src = source.Pixels();
        k = new byte[u * w];

        bool t = (r & 7) == 0;
        // n is the row length in bits, which at one bit per pixel equals the width.
        int n = r;
        h = 0; q = 0;
        if (t)
        {
            for (p = 0; p < w; p++)
            {
                ReverseBitsRow(src, h, k, q, n);

                h += u;
                q += u;
            }
        }
        else
        {
            for (o = 0; o < w; o++)
            {
                ShiftReverseBitsRow(src, h, k, q, n);

                h += u;
                q += u;
            }
        }

        var flipped = new PixelBuffer<byte>();
        flipped.SetWidth(r);
        flipped.SetHeight(w);
        flipped.SetStride(u);
        flipped.SetPixels(k);
        return flipped;
    }

    /// <summary>
    /// Mirrors each row of a 4-bit buffer, with n = width * 4 bits. An even width fills whole
    /// bytes, so reversing bytes and swapping nibbles suffices; an odd width takes
    /// ShiftReverseNibbleRow.
    /// </summary>
    private static PixelBuffer<byte> FlipX24(PixelBuffer<byte> source)
    {
        int h;
        int r = source.Width();
        int w = source.Height();
        int u = source.Stride();
        byte[] k;
        int p, o, q;

        byte[] src = source.Pixels();
        k = new byte[u * w];

        bool t = (r & 1) == 0;
        int n = r * 4;
        h = 0; q = 0;
        if (t)
        {
            for (p = 0; p < w; p++)
            {
                ReverseNibbleRow(src, h, k, q, n);

                h += u;
                q += u;
            }
        }
        else
        {
            for (o = 0; o < w; o++)
            {
                ShiftReverseNibbleRow(src, h, k, q, n);

                h += u;
                q += u;
            }
        }

        var flipped = new PixelBuffer<byte>();
        flipped.SetWidth(r);
        flipped.SetHeight(w);
        flipped.SetStride(u);
        flipped.SetPixels(k);
        return flipped;
    }

    /// <summary>
    /// Mirrors 8-bit rows by reversing their first width bytes; padding bytes in the output stay
    /// zero. n is given in bits because ReverseBytes divides by 8.
    /// </summary>
    private static PixelBuffer<byte> FlipX888(PixelBuffer<byte> source)
    {
        int h;
        int r = source.Width();
        int w = source.Height();
        int u = source.Stride();
        byte[] k;
        int p, q;

        byte[] src = source.Pixels();
        k = new byte[u * w];

        int n = r * 8;
        h = 0; q = 0;
        for (p = 0; p < w; p++)
        {
            ReverseBytes(src, h, k, q, n);

            h += u;
            q += u;
        }

        var flipped = new PixelBuffer<byte>();
        flipped.SetWidth(r);
        flipped.SetHeight(w);
        flipped.SetStride(u);
        flipped.SetPixels(k);
        return flipped;
    }

    private static PixelBuffer<int> FlipX(PixelBuffer<int> source)
    {
        int h;
        int r = source.Width();
        int w = source.Height();
        int u = source.Stride();
        int[] k;
        int p, o, q;

        int[] src = source.Pixels();
        k = new int[u * w];

        p = 0;
        o = 0;

        for (q = 0; q < w; q++)
        {
            for (h = 0; h < r; h++)
            {
                // Output element h of each row is source element r - h - 1 of the same row; only
                // the first r elements are written, so padding stays zero.
                int color = src[p + r - h - 1];
                k[o + h] = color;
            }

            p += u;
            o += u;
        }

        var flipped = new PixelBuffer<int>();
        flipped.SetWidth(r);
        flipped.SetHeight(w);
        flipped.SetStride(u);
        flipped.SetPixels(k);
        return flipped;
    }

    /// <summary>
    /// Reverses row order by copying each full stride, padding included, from the top of the source
    /// to the bottom of the output; pixel order within rows is untouched.
    /// </summary>
    private static PixelBuffer<byte> FlipY(PixelBuffer<byte> source)
    {
        int u = source.Width();
        int r = source.Height();
        int w = source.Stride();
        byte[] k;
        int o;

        int p = 0;

        byte[] src = source.Pixels();
        k = new byte[w * r];

        int h = k.Length - w;

        for (o = 0; o < r; o++)
        {
            Array.Copy(src, p, k, h, w);
            p += w;
            h -= w;
        }

        var flipped = new PixelBuffer<byte>();
        flipped.SetWidth(u);
        flipped.SetHeight(r);
        flipped.SetStride(w);
        flipped.SetPixels(k);
        return flipped;
    }

    /// <summary>
    /// Int version of the row-order reversal above: r is the stride in ints, and whole rows,
    /// padding included, are copied.
    /// </summary>
    private static PixelBuffer<int> FlipY(PixelBuffer<int> source)
    {
        int[] w;
        int o, p, q;

        int u = source.Width();
        q = source.Height();
        int r = source.Stride();

        int[] src = source.Pixels();
        w = new int[r * q];

        o = 0;

        p = w.Length - r;

        for (int n = 0; n < q; n++)
        {
            Array.Copy(src, o, w, p, r);

            o += r;
            p -= r;
        }

        var flipped = new PixelBuffer<int>();
        flipped.SetWidth(u);
        flipped.SetHeight(q);
        flipped.SetStride(r);
        flipped.SetPixels(w);
        return flipped;
    }

    /// <summary>
    /// Mirrors both axes of a 1-bit buffer: the same per-row bit reversal as FlipX241, but result
    /// rows are written from the last output row upward, so source row y becomes output row H-1-y.
    /// </summary>
    private static PixelBuffer<byte> FlipXY241(PixelBuffer<byte> source)
    {
        int h;
        int r = source.Width();
        int w = source.Height();
        int u = source.Stride();
        byte[] k;
        int p, o, q;

        byte[] src = source.Pixels();
        k = new byte[u * w];

        bool t = (r & 7) == 0;
        int n = r;
        h = 0; q = k.Length - u;
        if (t)
        {
            for (p = 0; p < w; p++)
            {
                ReverseBitsRow(src, h, k, q, n);

                h += u;
                q -= u;
            }
        }
        else
        {
            for (o = 0; o < w; o++)
            {
                ShiftReverseBitsRow(src, h, k, q, n);

                h += u;
                q -= u;
            }
        }

        var flipped = new PixelBuffer<byte>();
        flipped.SetWidth(r);
        flipped.SetHeight(w);
        flipped.SetStride(u);
        flipped.SetPixels(k);
        return flipped;
    }

    /// <summary>
    /// Nibble-level counterpart of FlipXY241, with the even/odd width choice of FlipX24.
    /// </summary>
    private static PixelBuffer<byte> FlipXY24(PixelBuffer<byte> source)
    {
        int h;
        int r = source.Width();
        int w = source.Height();
        int u = source.Stride();
        byte[] k;
        int p, o, q;

        byte[] src = source.Pixels();
        k = new byte[u * w];

        bool t = (r & 1) == 0;
        int n = r * 4;
        h = 0; q = k.Length - u;
        if (t)
        {
            for (p = 0; p < w; p++)
            {
                ReverseNibbleRow(src, h, k, q, n);

                h += u;
                q -= u;
            }
        }
        else
        {
            for (o = 0; o < w; o++)
            {
                ShiftReverseNibbleRow(src, h, k, q, n);

                h += u;
                q -= u;
            }
        }

        var flipped = new PixelBuffer<byte>();
        flipped.SetWidth(r);
        flipped.SetHeight(w);
        flipped.SetStride(u);
        flipped.SetPixels(k);
        return flipped;
    }

    /// <summary>
    /// Byte-level counterpart: each row is byte-reversed and stored bottom-up.
    /// </summary>
    private static PixelBuffer<byte> FlipXY888(PixelBuffer<byte> source)
    {
        int h;
        int r = source.Width();
        int w = source.Height();
        int u = source.Stride();
        byte[] k;
        int p, q;

        byte[] src = source.Pixels();
        k = new byte[u * w];

        int n = r * 8;
        h = 0; q = k.Length - u;
        for (p = 0; p < w; p++)
        {
            ReverseBytes(src, h, k, q, n);

            h += u;
            q -= u;
        }

        var flipped = new PixelBuffer<byte>();
        flipped.SetWidth(r);
        flipped.SetHeight(w);
        flipped.SetStride(u);
        flipped.SetPixels(k);
        return flipped;
    }

    /// <summary>
    /// Int counterpart: each row is reversed element by element into the output row counted from
    /// the bottom; RotateImage also uses it for 180 degrees.
    /// </summary>
    private static PixelBuffer<int> FlipXY(PixelBuffer<int> source)
    {
        int h;
        int r = source.Width();
        int w = source.Height();
        int u = source.Stride();
        int[] k;
        int p, o, q;

        int[] src = source.Pixels();
        k = new int[u * w];

        p = 0;
        o = k.Length - u;

        for (q = 0; q < w; q++)
        {
            for (h = 0; h < r; h++)
            {
                int color = src[p + r - h - 1];
                k[o + h] = color;
            }

            p += u;
            o -= u;
        }

        var flipped = new PixelBuffer<int>();
        flipped.SetWidth(r);
        flipped.SetHeight(w);
        flipped.SetStride(u);
        flipped.SetPixels(k);
        return flipped;
    }

    /// <summary>
    /// Returns null when there is no palette or its d() is null. Otherwise it builds a new
    /// ColorPalette2 with a new Channel array, filled element by element from the source's, plus
    /// the source's mdt() value.
    /// </summary>
    private static ColorPalette2 ColorTable(ColorPalette2 palette)
    {
        if (palette != null && palette.d() != null)
        {
            var copy = new ColorPalette2();
            var colors = new Channel[palette.d().Length];
            for (int i = 0; i < colors.Length; i++)
                colors[i] = palette.d()[i];
            copy.d(colors);
            copy.d(palette.mdt());
            return copy;
        }

        return null;
    }

    /// <summary>
    /// Writes the first bits / 8 bytes from srcIndex to dst in reverse order; bits is a bit count,
    /// so any remainder under 8 is dropped.
    /// </summary>
    static void ReverseBytes(byte[] src, int srcIndex, byte[] dst, int dstIndex, int bits)
    {
        var fullBytes = bits / 8;
        for (int z = 0; z < fullBytes; z++)
        {
            byte value = src[srcIndex + fullBytes - z - 1];
            dst[dstIndex + z] = value;
        }
    }

    /// <summary>
    /// Reversing byte order alone would leave each byte's two pixels in their old order, so each
    /// byte's nibbles are also swapped. Example: bytes 0x12 0x34 become 0x43 0x21.
    /// </summary>
    static void ReverseNibbleRow(byte[] src, int srcIndex, byte[] dst, int dstIndex, int bits)
    {
        var fullBytes = bits / 8;
        for (int z = 0; z < fullBytes; z++)
        {
            byte value = src[srcIndex + fullBytes - z - 1];
            value = SwapNibbles(value);
            dst[dstIndex + z] = value;
        }
    }

    /// <summary>
    /// For an odd pixel count the row ends in a half byte, so a plain reversal would put the empty
    /// nibble first. Each output byte joins one source byte's low nibble with the high nibble
    /// carried from the byte after it, then swaps the two. Example: pixels 1, 2, 3 stored as 0x12
    /// 0x30 give 0x32 0x10.
    /// </summary>
    static void ShiftReverseNibbleRow(byte[] src, int srcIndex, byte[] dst, int dstIndex, int bits)
    {
        var fullBytes = bits / 8;
        int extra = bits - (fullBytes * 8);

        if (extra == 0)
        {
            ReverseNibbleRow(src, srcIndex, dst, dstIndex, bits);
            return;
        }

        byte mask = (byte)((src[srcIndex + fullBytes]) >> 4);
        for (int z = 0; z < fullBytes; z++)
        {
            byte val = src[srcIndex + fullBytes - z - 1];
            // The (byte) cast drops the source byte's high nibble; that nibble reaches the next
            // output byte through mask instead.
            byte extra1 = (byte)((val << 4) | mask);
            extra1 = SwapNibbles(extra1);
            dst[dstIndex + z] = extra1;
            mask = (byte)(val >> 4);
        }

        dst[dstIndex + fullBytes] = SwapNibbles(mask);
    }

    /// <summary>
    /// Bit-level counterpart of ReverseNibbleRow: bytes are taken in reverse order and each byte's
    /// eight bits are reversed.
    /// </summary>
    static void ReverseBitsRow(byte[] src, int srcIndex, byte[] dst, int dstIndex, int bits)
    {
        var fullBytes = bits / 8;
        for (int z = 0; z < fullBytes; z++)
        {
            byte value = src[srcIndex + fullBytes - z - 1];
            value = ReverseBits(value);
            dst[dstIndex + z] = value;
        }
    }

    /// <summary>
    /// Handles rows whose width is not a multiple of 8, where shift is the number of pixels in the
    /// partial last byte. Each output byte joins a source byte's low 8 - shift bits, moved up, with
    /// the top shift bits of the byte after it, and the whole byte is bit-reversed. Example: width
    /// 10 gives shift 2, so output byte 0 holds pixels 9 down to 2 and byte 1 holds pixels 1 and 0
    /// in its top two bits.
    /// </summary>
    static void ShiftReverseBitsRow(byte[] src, int srcIndex, byte[] dst, int dstIndex, int bits)
    {
        var fullBytes = bits / 8;
        int shift = bits - (fullBytes * 8);

        if (shift == 0)
        {
            ReverseBitsRow(src, srcIndex, dst, dstIndex, bits);
            return;
        }

        // The partial byte's valid pixels sit at its top; shifting by 8 - shift moves them down to
        // the low bits.
        byte mask = (byte)((src[srcIndex + fullBytes]) >> (8 - shift));
        for (int z = 0; z < fullBytes; z++)
        {
            byte value = src[srcIndex + fullBytes - z - 1];
            byte extra1 = (byte)((value << shift) | mask);
            extra1 = ReverseBits(extra1);
            dst[dstIndex + z] = extra1;
            mask = (byte)(value >> (8 - shift));
        }

        // The carry left after the loop holds the row's first shift pixels; reversing puts them at
        // the top of the last output byte, with zeros below.
        dst[dstIndex + fullBytes] = ReverseBits(mask);
    }

    private static byte LowNibble(byte x)
    {
        return (byte)(x & 0x0F);
    }

    private static byte HighNibble(byte x)
    {
        return (byte)(x & 0xF0);
    }

    /// <summary>
    /// Reverses bit order in three swaps: nibbles, then bit pairs, then single bits. Example: 0xB0
    /// (10110000) becomes 0x0D (00001101).
    /// </summary>
    private static byte ReverseBits(byte x)
    {
        x = (byte)(((x & 0xF0) >> 4) | ((x & 0x0F) << 4));
        x = (byte)(((x & 0xCC) >> 2) | ((x & 0x33) << 2));
        x = (byte)(((x & 0xAA) >> 1) | ((x & 0x55) << 1));

        return x;
    }

    /// <summary>
    /// Example: 0x1F becomes 0xF1.
    /// </summary>
    private static byte SwapNibbles(byte x)
    {
        return (byte)(((x & 0x0F) << 4) | ((x & 0xF0) >> 4));
    }

    /// <summary>
    /// Holds width, height, stride and pixel array with no checks. SetPixels keeps the given array
    /// reference, so a buffer built from an image shares that image's array.
    /// </summary>
    private sealed class PixelBuffer<T>
    {
        private int width;
        private int height;
        /// <summary>
        /// Stride is counted in array elements, since the routines add it directly to indexes into
        /// the T array.
        /// </summary>
        private int stride;
        private T[] pixels;

        public int Width()
        {
            return width;
        }

        public void SetWidth(int value)
        {
            width = value;
        }

        public int Height()
        {
            return height;
        }

        public void SetHeight(int value)
        {
            height = value;
        }

        public int Stride()
        {
            return stride;
        }

        public void SetStride(int value)
        {
            stride = value;
        }

        public T[] Pixels()
        {
            return pixels;
        }

        public void SetPixels(T[] value)
        {
            pixels = value;
        }
    }
}
