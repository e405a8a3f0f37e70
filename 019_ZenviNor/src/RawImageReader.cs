/*
 * Reads 16-bit grayscale samples for one region of a frame and turns them into opaque gray ARGB
 * pixels. The entry method first scans the whole frame to find the value range and to flag
 * negative values, then rewinds and reads the region through ClippedBlockWriter. Its decoder
 * lambda scales each sample, inverts format 0, and packs the results back into two bytes, shifting
 * them when negatives were seen. ConvertPixels builds a window from eeft's scale and offset and
 * the packed range, then maps each value through a 65536-entry table to 0..255. All four range
 * fields are shared state that each pass overwrites.
 */
using System;

internal sealed class RawImageReader : ImageLoaderBase2
{
    /// <summary>
    /// The smallest value handed to StorePacked in the current block, taken as the full int before
    /// only its low two bytes are stored. It is reset at byte offset 0.
    /// </summary>
    private int minPacked;

    private int maxPacked;

    /// <summary>
    /// The range of scaled samples. ScanValueRange sets it over the whole frame, and StoreValue
    /// then overwrites it for each decoded block.
    /// </summary>
    private int minValue;

    private int maxValue;

    /// <summary>
    /// Validates the request, scans the frame range, resets the stream, then dispatches on
    /// formatCode to read the region.
    /// </summary>
    protected override void __n79bafe6f645ec60b09ddf84a(DicomImage image, ZenviNor.Rectangle rect, int index, IRegionFiller filler)
    {
        Validate(rect, index);

        // The range scan runs first because it sets IsCompressed, and ReadRegion uses that flag to
        // choose the +32768 shift.
        ScanValueRange(index);

        // The scan moved the stream, so it is reset to the base offset eeft.GetCount() before
        // reading.
        eefs.Position = eeft.GetCount();
        // Codes 0 to 2 go to ReadRegion, code 3 throws, and any other value falls through without
        // reading.
        switch (formatCode)
        {
            case 0:
            case 1:
            case 2:
                ReadRegion(image, rect, index, filler); break;
            case 3:
                throw new NotSupportedException(ResourceStrings2.GetString(-923660946));
        }
    }

    private void ReadRegion(DicomImage image, ZenviNor.Rectangle rect, int index, IRegionFiller filler)
    {
        // The filler is wrapped in a CachedPixelLoader only when RasterCheck accepts the image.
        // The finally block disposes that wrapper even if rendering throws.
        IRegionFiller output = RasterCheck.IsSupported(image) ? new CachedPixelLoader(image, filler) : filler;
        try
        {
            // This is the decoder ClippedBlockWriter calls for each block: s is the block
            // rectangle and u holds its raw bytes, two per pixel.
            var _renderer = new ClippedBlockWriter(output, rect, (s, u) =>
            {
                var i = 0;
                var pt_data = new int[s.Width * s.Height];
                for (var r = 0; r < s.Width * s.Height; r++)
                {
                    var uni = r * 2;
                    // Depth 0 reads an unsigned little-endian value in 0..65535; otherwise the
                    // bytes are read as a signed Int16 through BitConverter.
                    var sample = eeft.GetDepth() == 0
                        ? (u[uni + 1] << 8) + (u[uni])
                        : BitConverter.ToInt16(u, uni);
                    // For example, sample 1000 with a multiplier of 2 and a ratio of -100 gives
                    // 1900. The cast truncates toward zero.
                    var pt = (int)((sample * eeft.GetGamma()) + eeft.GetRatio());
                    if (formatCode == 0)
                    {
                        // Format 0 is inverted, so 1900 becomes 63635 and 0 becomes 65535.
                        pt = 65535 - pt;
                    }
                    // StoreValue records this block's min and max while it stores each value.
                    StoreValue(i, pt, pt_data);
                    i++;
                }

                var row_bytes = new byte[pt_data.Length * 2];
                if (eeft.GetIsCompressed())
                {
                    i = 0;
                    foreach (var c in pt_data)
                    {
                        // Negative values were seen during the scan, so they are shifted up by
                        // 32768 to fit the two stored bytes. Only the low two bytes of the int are
                        // kept.
                        StorePacked(i, BitConverter.GetBytes(c + 32768), row_bytes);
                        i += 2;
                    }
                }
                else
                {
                    i = 0;
                    foreach (var c in pt_data)
                    {
                        // Without the shift, only the low two bytes of each int reach row_bytes.
                        StorePacked(i, BitConverter.GetBytes(c), row_bytes);
                        i += 2;
                    }
                }

                // The packed two-byte buffer is turned into ARGB ints for the whole block.
                return ConvertPixels(s.Width, s.Height, row_bytes);
            }, GetSizeFactor());

            // When the rasterizer's check returns true, the writer is passed to it directly.
            // Otherwise a PackedPixelSink, which turns int pixels into bytes, is passed and
            // forwards its output to the writer.
            if (rasterizer.__nee0a286b8c3eb04dbe670b66())
            {
                rasterizer.dgdz(rect, index, null, _renderer);
                return;
            }

            var sink = new PackedPixelSink(_renderer, eeft);
            rasterizer.dgdz(rect, index, sink, null);
        }
        finally
        {
            var loader = output as CachedPixelLoader;
            if (loader != null)
            {
                loader.Dispose();
            }
        }
    }

    /// <summary>
    /// Formats 0 and 1 produce ARGB pixels, formats 2 and 3 throw, and any other code returns null.
    /// </summary>
    private int[] ConvertPixels(int width, int height, byte[] data)
    {
        int[] pt_data = null;

        Validate(width, height, data);

        switch (formatCode)
        {
            case 0:
            case 1:
                pt_data = BuildArgbPixels(width, height, data); break;
            case 2:
                throw new NotSupportedException(ResourceStrings2.GetString(-923660566));
            case 3:
                throw new NotSupportedException(ResourceStrings2.GetString(-923660676));
        }

        return pt_data;
    }

    private byte[] BuildGrayBytes(int width, int height, byte[] data)
    {
        // Subtracting -32768 adds 32768, which moves the scale into the same shifted space as the
        // packed values. This is undone once nMax and nMin are computed.
        if (eeft.GetIsCompressed())
        {
            eeft.SetScale(eeft.GetScale() - -32768);
        }

        // An offset near zero is replaced by the packed range; for example, min 100 and max 900
        // give 800.
        if (Math.Abs(eeft.GetOffset()) < 0.001)
        {
            eeft.SetOffset(maxPacked - minPacked);
        }

        // A zero scale, or one outside the packed range, is replaced by the midpoint of that
        // range, for example 500 for 100..900.
        if ((eeft.GetScale() == 0) || (minPacked > eeft.GetScale()) || (maxPacked < eeft.GetScale()))
        {
            eeft.SetScale((maxPacked + minPacked) / 2f);
        }

        // The window is centered on the scale: scale 500 with offset 800 gives nMax 900 and nMin
        // 100.
        var nMax = Convert.ToInt32(eeft.GetScale() + (0.5 * eeft.GetOffset()));
        var nMin = nMax - Convert.ToInt32(eeft.GetOffset());
        if (eeft.GetIsCompressed())
        {
            eeft.SetScale(eeft.GetScale() - 32768);
        }

        var nRange = (int)(nMax - nMin);
        // The range is kept at 1 or more so that span never divides by zero.
        if (nRange < 1)
        {
            nRange = 1;
        }

        // A range of 800 gives 255/800 = 0.31875 per step.
        var span = (double)((1.0 * 255) / nRange);

        var imgData = new byte[65536];
        // Values at or below nMin map to 0 and values at or above nMax map to 255. Values between
        // are linear; for example, i = 500 gives 400 * 0.31875 = 127.5, stored as 127.
        for (int i = 0; i < 65536; i++)
        {
            if (i <= nMin)
            {
                imgData[i] = 0;
            }
            else if (i >= nMax)
            {
                imgData[i] = 255;
            }
            else
            {
                imgData[i] = (byte)((i - nMin) * span);
            }
        }

        var outData = new byte[height * width * 4];
        var outPt = 0;
        var x = 0;
        byte rr;
        for (var y = 0; y < height; y++)
        {
            for (x = 0; x < width; x++)
            {
                // outPt/4 is the pixel number, which selects that pixel's two little-endian bytes
                // in data. The mapped gray byte then fills all four output bytes.
                rr = imgData[((data[(outPt / 4) * 2 + 1] << 8) + (data[(outPt / 4) * 2]))];
                outData[outPt++] = rr;
                outData[outPt++] = rr;
                outData[outPt++] = rr;
                outData[outPt++] = rr;
            }
        }

        return outData;
    }

    private int[] BuildArgbPixels(int width, int height, byte[] data)
    {
        var grayPixels = BuildGrayBytes(width, height, data);
        var grayOffset = 0;

        var k = 0;
        var ptData = new int[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Bytes 1 to 3 of each group of four become R, G and B under an alpha of 0xFF. A
                // gray level of 127 gives 0xFF7F7F7F.
                ptData[k] = unchecked((int)0xFF000000 |
                    (grayPixels[grayOffset + 1] << 16) |
                    (grayPixels[grayOffset + 2] << 8) |
                    grayPixels[grayOffset + 3]);
                grayOffset += 4;
                k++;
            }
        }

        return ptData;
    }

    /// <summary>
    /// Reads the whole frame tile by tile, applying the same scaling and inversion as the decoder,
    /// and tracks the min and max. A negative minimum sets IsCompressed.
    /// </summary>
    private void ScanValueRange(int index)
    {
        if (formatCode == 0 || formatCode == 1 || formatCode == 2)
        {
            try
            {
                // eeft.GetLeft() and eeft.GetTop() are used here as the width and height of the
                // scanned area.
                var r1 = new ZenviNor.Rectangle(0, 0, eeft.GetLeft(), eeft.GetTop());

                var u1 = rasterizer.GetMemoryStrategy().cxcm(2, r1, this);
                var overAllRowCount = eeft.GetLeft() * eeft.GetTop();
                // Frames are stored back to back at two bytes per sample, so frame 2 of a 512 by
                // 512 image starts 1,048,576 bytes past GetCount().
                eefs.Position = eeft.GetCount() + (index * overAllRowCount * 2);
                var n = u1.Width * u1.Height;
                var tiles = RectangleSplitter.SplitIntoTiles(r1, u1);

                var bytes = new byte[n * 2];
                var first = true;
                foreach (var _ in tiles)
                {
                    // Bytes read are halved to give a sample count, so a short read near the end
                    // scans only the samples that arrived.
                    var num = eefs.Read(bytes, 0, n * 2) >> 1;
                    var i = 0;
                    while (i < num)
                    {
                        var pos = i << 1;

                        int curVal;
                        if (eeft.GetDepth() == 0)
                        {
                            curVal = (int)((((bytes[pos + 1] << 8) + bytes[pos]) * eeft.GetGamma()) + eeft.GetRatio());
                            if (formatCode == 0)
                            {
                                curVal = 65535 - curVal;
                            }
                        }
                        else
                        {
                            curVal = (int)((BitConverter.ToInt16(bytes, pos) * eeft.GetGamma()) + eeft.GetRatio());
                            if (formatCode == 0)
                            {
                                curVal = 65535 - curVal;
                            }
                        }

                        // The range starts from the first sample of the first tile and covers
                        // every tile read.
                        if (first)
                        {
                            minValue = curVal;
                            maxValue = curVal;
                            first = false;
                        }
                        else
                        {
                            if (minValue > curVal)
                            {
                                minValue = curVal;
                            }
                            if (maxValue < curVal)
                            {
                                maxValue = curVal;
                            }
                        }
                        i++;
                    }
                }

                // This is the only place IsCompressed is set. The decoder and BuildGrayBytes read
                // it to decide on the 32768 shift.
                eeft.SetIsCompressed(minValue < 0);
            }
            finally
            {
                // The memory strategy's cxco is called for this reader even when the scan throws.
                rasterizer.GetMemoryStrategy().cxco(this);
            }
        }
        else if (formatCode == 3)
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-923660946));
        }
    }

    /// <summary>
    /// a is the position within the block; position 0 restarts the range, so minValue and maxValue
    /// cover only the current block.
    /// </summary>
    private void StoreValue(int a, int b, int[] c)
    {
        if (a == 0)
        {
            minValue = b;
            maxValue = b;
        }
        else
        {
            if (minValue > b)
            {
                minValue = b;
            }
            if (maxValue < b)
            {
                maxValue = b;
            }
        }

        c[a] = b;
    }

    /// <summary>
    /// a is a byte offset, and offset 0 restarts the packed range. b is the int in BitConverter
    /// byte order, and only its first two bytes are copied into c.
    /// </summary>
    private void StorePacked(int a, byte[] b, byte[] c)
    {
        var value = BitConverter.ToInt32(b, 0);
        if (a == 0)
        {
            minPacked = value;
            maxPacked = value;
        }
        else
        {
            if (minPacked > value)
            {
                minPacked = value;
            }
            if (maxPacked < value)
            {
                maxPacked = value;
            }
        }

        c[a] = b[0];
        c[a + 1] = b[1];
    }

    private int GetSizeFactor()
    {
        // This constant is the per-pixel factor given to ClippedBlockWriter, which multiplies it
        // by the count passed to its converter method.
        return 14;
    }

    /// <summary>
    /// Converts int pixel blocks into bytes and forwards them to a byte writer. Bytes per pixel is
    /// (state height + 7) / 8, so 16 gives 2 and 8 gives 1.
    /// </summary>
    sealed class PackedPixelSink : IRegionFiller, ILongConverter
    {
        private readonly IRenderOptions2 output;

        private readonly ImageDecodeState state;

        public PackedPixelSink(IRenderOptions2 a, ImageDecodeState b)
        {
            output = a;
            state = b;
        }

        public void FillRegion(ZenviNor.Rectangle a, int[] b, ZenviNor.Point c, ZenviNor.Point g)
        {
            output.WriteBlock(a, Pack(b), c, g);
        }

        private byte[] Pack(int[] a)
        {
            var i = (int)((state.GetHeight() + 7) / 8);
            var j = new byte[i * a.Length];
            var k = 0;
            for (int r = 0; r < a.Length; r++)
            {
                // The first byte takes bits 16 to 23. With two or more bytes per pixel, the last
                // two take bits 8 to 15 and 0 to 7, so at exactly 2 the first byte is overwritten.
                j[k] = (byte)(a[r] >> 16);
                if (i > 1)
                {
                    j[k + i - 2] = (byte)(a[r] >> 8);
                    j[k + i - 1] = (byte)a[r];
                }

                k += i;
            }

            return j;
        }

        public long __n8d1eceb33eda5d99babace0e(long a)
        {
            // This stage's byte count for a pixels is added to the next stage's count when the
            // output also implements ILongConverter.
            var delta = a * ((state.GetHeight() + 7) / 8);
            var c = output as ILongConverter;
            if (c != null)
            {
                delta += c.__n8d1eceb33eda5d99babace0e(a);
            }
            return delta;
        }
    }

    /// <summary>
    /// Clips each incoming block to bounds, decodes it, copies out the visible rows and hands them
    /// to the target filler.
    /// </summary>
    sealed class ClippedBlockWriter : IRenderOptions2, ILongConverter
    {
        public delegate int[] PixelDecoder(ZenviNor.Rectangle p0, byte[] p1);

        private readonly IRegionFiller target;

        private readonly ZenviNor.Rectangle bounds;

        private readonly ClippedBlockWriter.PixelDecoder decoder;

        private readonly int sizeFactor;

        public ClippedBlockWriter(IRegionFiller a, ZenviNor.Rectangle b, ClippedBlockWriter.PixelDecoder aot, int c)
        {
            target = a;
            bounds = b;
            decoder = aot;
            sizeFactor = c;
        }

        public void WriteBlock(ZenviNor.Rectangle clip, byte[] rawData, ZenviNor.Point start, ZenviNor.Point end)
        {
            WriteBlock(clip, rawData, start, end, null);
        }

        public void WriteBlock(ZenviNor.Rectangle region, byte[] data, ZenviNor.Point start, ZenviNor.Point end, EntityAppearance appearance)
        {
            var visible = ZenviNor.Rectangle.Intersect(region, bounds);
            // Blocks that lie entirely outside bounds are skipped without being decoded.
            if (visible.Width <= 0 || visible.Height <= 0)
            {
                return;
            }

            var array = decoder(region, data);
            int[] array2;
            // When nothing was clipped, the decoded array is passed through without copying.
            if (visible == region)
            {
                array2 = array;
            }
            else
            {
                array2 = new int[visible.Width * visible.Height];
                // This is the index of the first visible pixel. For example, a region at (0,0) of
                // width 10 with the visible area starting at (2,3) gives 2 + 30 = 32.
                var num = (visible.Left - region.Left) + (visible.Top - region.Top) * region.Width;
                var num2 = 0;
                for (var k = 0; k < visible.Height; k++)
                {
                    // Row k starts at the visible column and row offsets within region, plus
                    // k*region.Width.
                    var num3 = num + k * region.Width;
                    var sourceIndex = num2++ * visible.Width;
                    Array.Copy(array, num3, array2, sourceIndex, visible.Width);
                }
            }

            // The end point is the visible area's right and bottom edges.
            target.FillRegion(visible, array2, visible.Location, new ZenviNor.Point(visible.Right, visible.Bottom));
        }

        public long __n8d1eceb33eda5d99babace0e(long a)
        {
            return sizeFactor * a;
        }
    }
}
