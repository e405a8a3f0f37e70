using System;

/// <summary>
/// Base indexed pixel converter.
/// </summary>
internal partial class PaletteDitherConverter : RowConverterBase
{
    /// <summary>
    /// Creates the conversion lookup table.
    /// </summary>
    protected override void BuildLookupTable()
    {
        // Both palettes must be set before the table is built, or it throws.
        if (ckbt == null)
        {
            throw new ArgumentNullException(ResourceStrings.wgn(37573326));
        }

        if (ckbu == null)
        {
            throw new ArgumentNullException(ResourceStrings.wgn(37573370));
        }

        int i;
        int j;
        int m;
        int sx;
        // For example, 4-bit source and 2-bit destination: 16 values, 2 pixels per byte, mask 15.
        int w1 = (int)Math.Pow(2, ckbq);
        j = 8 / ckbq;
        m = w1 - 1;

        int hBits = (int)Math.Pow(2, ckbj);
        int hMask = hBits - 1;
        int count = 8 / ckbj;

        // This is how many table bytes one source byte expands to. When the destination is
        // narrower than the source, it is 0 and is raised to 1, and all of the source's pixels
        // then pack into one byte.
        ColumnsPerByte = j / count;

        i = count;
        if (ColumnsPerByte == 0)
        {
            ColumnsPerByte = 1;
            i = j;
        }

        BitsPerEntry = 8 / ColumnsPerByte;
        int width = 256 * ColumnsPerByte;

        // The table is laid out as ColumnsPerByte blocks of 256 entries, one block per output
        // byte, indexed by k + 256 * block.
        LookupTable = new byte[width];

        if (ckbv == SelneNo.DitheringMethods.PaletteConversion)
        {
            PaletteColorHash obj = new PaletteColorHash(ckbu);
            int[] entries = RowConverterBase.ckcg(ckbt, ckbq).Argb32Entries;
            for (int k = 0; k < 256; k++)
            {
                int n = 8 - ckbq;
                int l = 0;

                int p = 0;
                while (l < j)
                {
                    byte h = 0;
                    int q = 8 - ckbj;

                    for (int r = 0; r < i; r++)
                    {
                        int idx = (k >> n) & m;
                        int argb32 = entries[idx];
                        int nearest = obj.GetNearestColorIndex(argb32);
                        // Indices that do not fit into the destination bit depth are replaced by
                        // the background index.
                        if (nearest > hMask)
                        {
                            nearest = ckbx; // error - lets fill it with background
                        }

                        h |= (byte)(nearest << q); // dest pixel
                        n -= ckbq; // getting next pixel from source
                        q -= ckbj; // setting next pixel bits to dest pixel
                    }

                    LookupTable[k + p] = h;
                    l += i;
                    p += 256;
                }
            }
            return;
        }
        else if (ckbv == SelneNo.DitheringMethods.None)
        {
            for (int s = 0; s < 256; s++)
            {
                int t = 8 - ckbq;
                int i1 = 0;

                int j1 = 0;
                while (i1 < j)
                {
                    byte h1 = 0;
                    int k1 = 8 - ckbj;

                    for (int l1 = 0; l1 < i; l1++)
                    {
                        if ((sx = (s >> t) & m) > hMask)
                        {
                            sx = ckbx;
                        }

                        h1 |= (byte)(sx << k1); // dest pixel
                        t -= ckbq; // getting next pixel from source
                        k1 -= ckbj; // setting next pixel bits to dest pixel
                    }

                    LookupTable[s + j1] = h1;
                    i1 += i;
                    j1 += 256;
                }
            }
            return;
        }

        // Any other dithering method maps source indices through a precomputed table of
        // destination indices.
        byte[] conversionTable = ckch(ckbw, ckbp, ckbh, w1, hBits);

        for (int i2 = 0; i2 < 256; i2++)
        {
            int j2 = 8 - ckbq;
            int k2 = 0;

            int m2 = 0;
            while (k2 < j)
            {
                byte n2 = 0;
                int p2 = 8 - ckbj;

                for (int q2 = 0; q2 < i; q2++)
                {
                    int idx = (i2 >> j2) & m;
                    int value = conversionTable[idx];
                    n2 |= (byte)(value << p2);
                    j2 -= ckbq;
                    p2 -= ckbj;
                }

                LookupTable[i2 + m2] = n2;
                k2 += i;
                m2 += 256;
            }
        }
    }

    /// <summary>
    /// Applies conversion of indexed pixels through the lookup table.
    /// </summary>
    /// <param name="data">Pixel to convert.</param>
    /// <param name="sourceOffset">Start source data byte offset.</param>
    /// <param name="startColumn">Position of byte to extract. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="width">Length of data to process. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="height">Count of lines to process.</param>
    /// <param name="dest">Destination (processing) pixel array.</param>
    /// <param name="destOffset">Start destination data byte offset.</param>
    /// <param name="destStride">Offset to the next horizontal line in destination.</param>
    protected override void UnpackIndexedPixels(byte[] data, int sourceOffset, int startColumn, int width, int height, byte[] dest, int destOffset, int destStride)
    {
        int rl;
        int q, j, i, k;
        int pn = width * ckbq;
        // These are the first and last source bytes of the span, from which the number of bytes to
        // read per row is worked out.
        int width1 = (startColumn + pn - 1) / 8;
        int w123 = startColumn / 8;
        int w14 = width1 - w123 + 1;
        int bl = startColumn * ColumnsPerByte / 8;
        int bl1 = ((pn + startColumn) * ColumnsPerByte - 1) / 8 - bl + 1;
        int r1 = startColumn / BitsPerEntry % ColumnsPerByte;
        for (q = 0; q < height; q++)
        {
            int p = sourceOffset + ckbn * q;
            int linestride = q * destStride + destOffset;
            // The first source byte may start partway through, so its output starts from a later
            // table block.
            rl = r1 * 256;
            int x = 0;
            int rb = r1;
            for (j = 0; j < w14; j++)
            {
                byte h = data[p++];
                i = Math.Min(ColumnsPerByte, ColumnsPerByte - rb);
                // The last byte stops at the number of output bytes that are still needed.
                i = Math.Min(i, bl1 - x);
                for (k = 0; k < i; k++)
                {
                    byte a = LookupTable[rl + h];
                    dest[linestride + x++] = a;
                    rl += 256;
                }

                rl = 0;
                rb = 0;
            }
        }
    }
}
