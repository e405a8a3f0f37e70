[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal abstract partial class TiffPixelDecoder : PixelDataBase
{
    /// <summary>
    /// Maps each packed ARGB pixel to its nearest palette index and stores that index unscaled as a
    /// two-byte big-endian sample, high byte first.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class PaletteSixteenBitReader : IccProfileStage
    {
        /// <summary>
        /// A null palette throws before any field is set. Otherwise the palette is kept and wrapped
        /// in a CachedColorPalette, and every nearest-index lookup in ConvertScanline goes through
        /// that wrapper.
        /// </summary>
        public PaletteSixteenBitReader(SelneNo.ImageOptions.TiffOptions a, int b, int c, int g, SelneNo.IColorPalette l, BufferPool2 m) : base(a, b, c, g, 16, m) { if (l == null) { throw new System.ArgumentNullException(StringDecoder.DecodeString(312879120)); } this.palette = l; this.paletteHash = new CachedColorPalette(l, 262144, false); }
        /// <summary>
        /// a holds packed ARGB pixels, b is the first one to read and c is how many to read. Output
        /// continues at bufferIndex, which is written back at the end so the next call appends
        /// after this one. The other readers use the same parameter scheme.
        /// </summary>
        protected override void ConvertScanline(int[] a, int b, int c)
        {
            int g, l;
            byte[] m;
            int n;
            var o = this.paletteHash;
            m = this.buffer;
            g = this.bufferIndex;
            for (l = 0; l < c; l++)
            {
                n = o.GetNearestColorIndex(a[b++]);
                // Example: index 300 (0x012C) is written as 0x01 followed by 0x2C.
                m[g++] = (byte)(n >> 8);
                m[g++] = (byte)n;
            }

            this.bufferIndex = g;
        }
    }

    /// <summary>
    /// Packs nearest palette indices two per byte, with the earlier pixel in the high nibble.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class FourBitReader : IccProfileStage
    {
        public FourBitReader(SelneNo.ImageOptions.TiffOptions a, int b, int c, int g, SelneNo.IColorPalette l, BufferPool2 m) : base(a, b, c, g, 4, m) { if (l == null) { throw new System.ArgumentNullException(StringDecoder.DecodeString(312879153)); } this.palette = l; this.paletteHash = new CachedColorPalette(l, 262144, false); }
        /// <summary>
        /// bitIndex holds the highest free bit of the current output byte. It is 7 at the start of
        /// a byte and 3 after one nibble, so a byte half filled by one call is finished by the
        /// next.
        /// </summary>
        protected override void ConvertScanline(int[] a, int b, int c)
        {
            int g, l;
            byte m;
            int n, o, p;
            var r = this.paletteHash;
            var s = this.buffer;
            l = this.bufferIndex;
            g = this.bitIndex;
            while (c > 0)
            {
                // (g + 1) >> 2 is how many nibbles still fit: 2 when g is 7 and 1 when g is 3. Min
                // stops early when fewer pixels remain.
                o = System.Math.Min((g + 1) >> 2, c);
                // The current byte is read back from the buffer so a nibble written by an earlier
                // call survives.
                m = this.buffer[l];
                for (n = 0; n < o; n++)
                {
                    int x = r.GetNearestColorIndex(a[b++]);
                    p = g - 3;
                    // Example: with g = 7 the shift p is 4, so bits 4-7 are cleared and then
                    // receive the index. g then drops to 3 and the next nibble uses shift 0.
                    m &= (byte)~(15 << p);
                    m |= (byte)(x << p);
                    g -= 4;
                }

                // The byte is stored even when only half filled. The output index advances only
                // once both nibbles are in.
                s[l] = m;
                c -= o;
                // g reaches -1 after the low nibble, so the reader moves to a fresh byte and
                // starts again at bit 7.
                if (g < 0)
                {
                    g = 7;
                    l++;
                }
            }

            this.bufferIndex = l;
            this.bitIndex = g;
        }
    }

    /// <summary>
    /// Composites each pixel over the background colour from the options and turns it into three
    /// table-derived values. Each value is written as a two-byte sample, value byte then zero byte,
    /// so every pixel takes six bytes.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class BackgroundBlendYCbCrEncoder : TiffYCbCrConverterBase
    {
        protected override void ConvertScanline(int[] a, int b, int c)
        {
            int[] g = this.YCbCrTable;
            int l;
            byte[] m = this.buffer;
            l = this.bufferIndex;
            int n, o, p, r, s, x, y, z;
            // Background red, green and blue are each read from a separate cwoo() result before
            // the loop, so the loop itself only uses locals.
            var @as = this.options.cwoo();
            var by = @as.R; @as = this.options.cwoo();
            var dc = @as.G; @as = this.options.cwoo();
            var @do = @as.B;
            for (z = 0; z < c; z++)
            {
                int dy = a[b++];
                n = (dy >> 24) & 0xFF;
                o = (dy >> 16) & 0xFF;
                p = (dy >> 8) & 0xFF;
                r = dy & 0xFF;
                // Linear blend by alpha. Example: alpha 128, channel 200, background 255 gives
                // (25600 + 32385) / 255 = 227 after integer division. Alpha 255 keeps the channel
                // unchanged and alpha 0 gives the background.
                o = ((o * n) + (by * (255 - n))) / 255;
                p = ((p * n) + (dc * (255 - n))) / 255;
                r = ((r * n) + (@do * (255 - n))) / 255;
                // YCbCrTable is laid out in 256-entry blocks. Each result sums one entry per
                // channel from three blocks, and >> 16 drops the 16 fractional bits. The sum from
                // blocks 0-2 is written first, the one from blocks 6-8 second and the one from
                // blocks 3-5 third.
                s = (g[o] + g[p + 256] + g[r + 512]) >> 16;
                x = (g[o + 1536] + g[p + 1792] + g[r + 2048]) >> 16;
                y = (g[o + 768] + g[p + 1024] + g[r + 1280]) >> 16;
                // The table sums can fall outside 0..255, so each is clamped before it is narrowed
                // to a byte.
                if (s < 0)
                {
                    s = 0;
                }
                else if (s > 255)
                {
                    s = 255;
                }

                if (x < 0)
                {
                    x = 0;
                }
                else if (x > 255)
                {
                    x = 255;
                }

                if (y < 0)
                {
                    y = 0;
                }
                else if (y > 255)
                {
                    y = 255;
                }

                m[l] = (byte)s;
                m[l + 1] = 0;
                m[l + 2] = (byte)x;
                m[l + 3] = 0;
                m[l + 4] = (byte)y;
                m[l + 5] = 0;
                l += 6;
            }

            this.bufferIndex = l;
        }
    }

    /// <summary>
    /// Writes each nearest palette index as one byte, differenced horizontally. Each byte is the
    /// index minus the previous pixel's index, modulo 256.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class HorizontalEightBitReader : IccProfileStage
    {
        /// <summary>
        /// Same null check and palette wrapping as the other palette readers. Here the base
        /// receives 1 and 8 bits per sample.
        /// </summary>
        public HorizontalEightBitReader(SelneNo.ImageOptions.TiffOptions a, int b, int c, SelneNo.IColorPalette g, BufferPool2 l) : base(a, b, c, 1, 8, l) { if (g == null) { throw new System.ArgumentNullException(StringDecoder.DecodeString(312880091)); } this.palette = g; this.paletteHash = new CachedColorPalette(g, 262144, false); }
        protected override void ConvertScanline(int[] a, int b, int c)
        {
            int g;
            byte l;
            int m;
            byte n;
            var o = this.paletteHash;
            var p = this.buffer;
            g = this.bufferIndex;
            l = this.previousByte;
            for (m = 0; m < c; m++)
            {
                n = (byte)o.GetNearestColorIndex(a[b++]);
                // Example: indices 10, 12, 9 become bytes 10, 2, 253, since 9 - 12 = -3 wraps to
                // 253.
                p[g++] = (byte)(n - l);
                l = n;
            }

            this.bufferIndex = g;
            // When this call reaches the end of the row (rowLeft equals c), the predictor resets
            // to 0 so the next row's first byte holds its raw index. Otherwise the last index
            // carries into the next call.
            this.previousByte = (this.rowLeft - c) == 0 ? (byte)0 : l;
        }
    }

    /// <summary>
    /// Horizontal differencing over all four channels: each R, G, B and A byte is stored as the
    /// difference from the same channel of the preceding pixel.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class HorizontalMultiSampleReader : TiffPixelDecoder.TiffChannelRowBase
    {
        /// <summary>
        /// l is kept as samplesPerPixel, the distance in bytes between consecutive pixels in the
        /// buffer.
        /// </summary>
        public HorizontalMultiSampleReader(SelneNo.ImageOptions.TiffOptions a, int b, int c, int g, int l, BufferPool2 m) : base(a, b, c, g, m) { this.samplesPerPixel = l; }
        protected override void ConvertScanline(int[] a, int b, int c)
        {
            var g = this.buffer;
            var l = this.bufferIndex;
            var m = this.oldR;
            var n = this.oldG;
            var o = this.oldB;
            var p = this.oldA;
            for (int r = 0; r < c; r++)
            {
                int dc = a[b++];
                // Packed ARGB layout: alpha is in bits 24-31, red in 16-23, green in 8-15 and blue
                // in 0-7.
                byte s = (byte)((dc >> 24) & 0xFF);
                byte x = (byte)((dc >> 16) & 0xFF);
                byte y = (byte)((dc >> 8) & 0xFF);
                byte z = (byte)(dc & 0xFF);
                // Bytes are written in R, G, B, A order. The byte cast wraps negative differences,
                // so a value of 5 after 10 is stored as 251.
                g[l] = (byte)(x - m);
                g[l + 1] = (byte)(y - n);
                g[l + 2] = (byte)(z - o);
                g[l + 3] = (byte)(s - p);
                // Stepping by samplesPerPixel rather than 4 leaves any bytes beyond the fourth in
                // each slot untouched.
                l += this.samplesPerPixel;
                p = s;
                m = x;
                n = y;
                o = z;
            }

            // The running channel values are stored back so the next call differences its first
            // pixel against this call's last one.
            this.bufferIndex = l;
            this.oldR = m;
            this.oldG = n;
            this.oldB = o;
            this.oldA = p;
            ClearAlphaAtRowEnd(c);
        }
    }

    /// <summary>
    /// Writes three bytes per pixel: red, green and blue premultiplied by alpha. Alpha itself is
    /// not stored.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class RgbReader : IccProfileStage
    {
        protected override void ConvertScanline(int[] a, int b, int c)
        {
            var g = this.buffer;
            var l = this.bufferIndex;
            for (int m = 0; m < c; m++)
            {
                int y = a[b++];
                // Example: alpha 128 gives a factor of about 0.502, so red 200 becomes 100.4 and
                // the cast truncates it to 100. Alpha 0 yields black.
                float n = ((y >> 24) & 0xFF) / 255f;
                byte o = (byte)(((y >> 16) & 0xFF) * n);
                byte p = (byte)(((y >> 8) & 0xFF) * n);
                byte r = (byte)((y & 0xFF) * n);
                g[l++] = o;
                g[l++] = p;
                g[l++] = r;
            }

            this.bufferIndex = l;
        }
    }

    /// <summary>
    /// Same table conversion and clamping as YcbcrReader. Each of the three results is then stored
    /// as the difference from the previous pixel's result.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class YcbcrHorizontalReader : TiffYCbCrConverterBase
    {
        /// <summary>
        /// rowLeft is seeded from the first constructor argument, and the differencing reset below
        /// depends on it.
        /// </summary>
        public YcbcrHorizontalReader(int a, int b, int c, SelneNo.ImageOptions.TiffOptions g, BufferPool2 l) : base(a, b, 1, c, g, l) { base.rowLeft = a; }
        protected override void ConvertScanline(int[] a, int b, int c)
        {
            int[] g = this.YCbCrTable;
            int l, m, n, o;
            byte[] p = this.buffer;
            l = this.bufferIndex;
            byte r = this.oldY;
            byte s = this.oldCb;
            byte x = this.oldCr;
            for (int y = 0; y < c; y++)
            {
                int dw = a[b++];
                // The byte casts take bits 16-23, 8-15 and 0-7. Alpha is ignored.
                var z = (byte)(dw >> 16);
                var @as = (byte)(dw >> 8);
                var by = (byte)dw;
                m = (g[z] + g[@as + 256] + g[by + 512]) >> 16;
                n = (g[z + 1536] + g[@as + 1792] + g[by + 2048]) >> 16;
                o = (g[z + 768] + g[@as + 1024] + g[by + 1280]) >> 16;
                if (m < 0)
                {
                    m = 0;
                }
                else if (m > 255)
                {
                    m = 255;
                }

                if (n < 0)
                {
                    n = 0;
                }
                else if (n > 255)
                {
                    n = 255;
                }

                if (o < 0)
                {
                    o = 0;
                }
                else if (o > 255)
                {
                    o = 255;
                }

                // Differences are taken on the clamped bytes and wrap modulo 256. The previous
                // values are then updated to the undifferenced results.
                p[l++] = (byte)((byte)m - r);
                p[l++] = (byte)((byte)n - s);
                p[l++] = (byte)((byte)o - x);
                r = (byte)m;
                s = (byte)n;
                x = (byte)o;
            }

            this.bufferIndex = l;
            // When this call reaches the row end (rowLeft equals c), all three predictors reset to
            // zero for the next row. Otherwise they carry over into the next call.
            this.oldY = (this.rowLeft - c) == 0 ? (byte)0 : r;
            this.oldCb = (this.rowLeft - c) == 0 ? (byte)0 : s;
            this.oldCr = (this.rowLeft - c) == 0 ? (byte)0 : x;
        }
    }

    /// <summary>
    /// Writes one byte per pixel: the nearest palette index.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class EightBitReader : IccProfileStage
    {
        public EightBitReader(SelneNo.ImageOptions.TiffOptions a, int b, int c, int g, SelneNo.IColorPalette l, BufferPool2 m) : base(a, b, c, g, 8, m) { if (l == null) { throw new System.ArgumentNullException(StringDecoder.DecodeString(312880068)); } this.palette = l; this.paletteHash = new CachedColorPalette(l, 262144, false); }
        protected override void ConvertScanline(int[] a, int b, int c)
        {
            var g = this.paletteHash;
            var l = this.buffer;
            int m = this.bufferIndex;
            for (int n = 0; n < c; n++)
            {
                // The cast keeps only the low eight bits of the index.
                byte o = (byte)g.GetNearestColorIndex(a[b++]);
                l[m++] = o;
            }

            this.bufferIndex = m;
        }
    }

    /// <summary>
    /// Stores each nearest index as a big-endian 16-bit sample, shifted left so the index bits fill
    /// the top of the sample.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class SixteenBitReader : IccProfileStage
    {
        public SixteenBitReader(SelneNo.ImageOptions.TiffOptions a, int b, int c, int g, SelneNo.IColorPalette l, BufferPool2 m) : base(a, b, c, g, 16, m) { if (l == null) { throw new System.ArgumentNullException(StringDecoder.DecodeString(312879133)); } this.palette = l; this.paletteHash = new CachedColorPalette(l, 262144, false); }
        protected override void ConvertScanline(int[] a, int b, int c)
        {
            int g, l;
            var m = this.paletteHash;
            var n = this.buffer;
            g = this.bufferIndex;
            int o;
            // p is the bit count that CeilLog2 reports for the palette size, and r is the number
            // of low bits left over. Example: if p is 8, then r is 8 and index 5 is stored as
            // 0x0500, written as bytes 0x05 and 0x00.
            int p = TiffPixelDecoder.TiffScanlineReader.CeilLog2(m.EntriesCount);
            int r = (16 - p);
            for (l = 0; l < c; l++)
            {
                int s = a[b++];
                // The & 0xFFFF keeps the shifted index within 16 bits.
                o = (m.GetNearestColorIndex(s) << r) & 0xFFFF;
                n[g++] = (byte)(o >> 8);
                n[g++] = (byte)o;
            }

            this.bufferIndex = g;
        }
    }

    /// <summary>
    /// Writes four bytes per pixel: the scaled 16-bit index big-endian, then the pixel's alpha
    /// byte, then a constant 255.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class SixteenBitPairReader : IccProfileStage
    {
        /// <summary>
        /// The base gets 32 bits per pixel. The palette argument is only wrapped in the cache here
        /// and is not stored in the palette field.
        /// </summary>
        public SixteenBitPairReader(SelneNo.ImageOptions.TiffOptions a, int b, int c, int g, SelneNo.IColorPalette l, BufferPool2 m) : base(a, b, c, g, 32, m) { this.paletteHash = new CachedColorPalette(l, 262144, false); }
        protected override void ConvertScanline(int[] a, int b, int c)
        {
            int g;
            byte[] l;
            int m;
            var n = this.paletteHash;
            l = this.buffer;
            g = this.bufferIndex;
            int o, p;
            int r = TiffPixelDecoder.TiffScanlineReader.CeilLog2(n.EntriesCount);
            int s = (16 - r);
            for (m = 0; m < c; m++)
            {
                o = a[b++];
                // Alpha is forced to 0xFF before the lookup so only the colour decides the index.
                // The real alpha is kept in o and written separately.
                p = (n.GetNearestColorIndex(unchecked((int)0xff000000) | o) << s) & 0xFFFF;
                // The arithmetic shift makes x negative when alpha is 128 or more, but the byte
                // cast below keeps only the low eight bits, which are exactly the alpha.
                int x = o >> 24;
                l[g++] = (byte)(p >> 8);
                l[g++] = (byte)p;
                l[g++] = (byte)x;
                l[g++] = 255;
            }

            this.bufferIndex = g;
        }
    }

    /// <summary>
    /// RGB horizontal differencing with three bytes per pixel. Alpha is ignored.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class RgbHorizontalReader : TiffPixelDecoder.TiffChannelRowBase
    {
        protected override void ConvertScanline(int[] a, int b, int c)
        {
            var g = this.buffer;
            var l = this.bufferIndex;
            int m = this.oldR;
            int n = this.oldG;
            int o = this.oldB;
            for (int p = 0; p < c; p++)
            {
                int @as = a[b++];
                int r = (@as >> 16) & 0xFF;
                int s = (@as >> 8) & 0xFF;
                int x = @as & 0xFF;
                // Each byte is the channel minus the previous pixel's channel, wrapping modulo
                // 256.
                g[l] = (byte)(r - m);
                g[l + 1] = (byte)(s - n);
                g[l + 2] = (byte)(x - o);
                l += 3;
                m = r;
                n = s;
                o = x;
            }

            this.bufferIndex = l;
            // The last channel values are saved so the next call continues differencing from them.
            this.oldR = (byte)m;
            this.oldG = (byte)n;
            this.oldB = (byte)o;
            ClearAlphaAtRowEnd(c);
        }
    }

    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed partial class OneBitReader : IccProfileStage
    {
        /// <summary>
        /// Same null check and palette wrapping as the other palette readers, with one bit per
        /// sample.
        /// </summary>
        public OneBitReader(SelneNo.ImageOptions.TiffOptions a, int b, int c, int g, SelneNo.IColorPalette l, BufferPool2 m) : base(a, b, c, g, 1, m) { if (l == null) { throw new System.ArgumentNullException(StringDecoder.DecodeString(312879162)); } this.palette = l; this.paletteHash = new CachedColorPalette(l, 262144, false); }
        /// <summary>
        /// Packs one bit per pixel, most significant bit first. A bit is set only when the nearest
        /// index is exactly 1 and cleared otherwise. The reader's position is copied into a
        /// BitPackState, PackBits is handed to NativeMemory.vui along with the pixel array, and the
        /// updated output position and bit index are copied back.
        /// </summary>
        protected unsafe override void ConvertScanline(int[] a, int b, int c)
        {
            var g = new TiffPixelDecoder.OneBitReader.BitPackState();
            g.brdm = c;
            g.brdp = b;
            g.brds = this.paletteHash;
            g.brdn = this.buffer;
            g.brdo = this.bufferIndex;
            g.brdl = this.bitIndex;
            // A new dictionary for each call caches the nearest index per distinct ARGB value, so
            // repeated colours skip the palette search.
            g.brdq = new System.Collections.Generic.Dictionary<int, int>();
            NativeMemory.vui(a, null, g.PackBits);
            this.bufferIndex = g.brdo;
            this.bitIndex = g.brdl;
        }

        internal sealed partial class BitPackState
        {
            /// <summary>
            /// State fields: brdm is the number of pixels left, brdp the next source position read
            /// through a, brdo the current output byte and brdl the next bit to write, where 7 is
            /// the most significant bit.
            /// </summary>
            internal unsafe void PackBits(int* a, int* b)
            {
                while (this.brdm > 0)
                {
                    int c;
                    byte g;
                    int l, m;
                    // n is the number of bits still free in the current byte, capped by the
                    // remaining pixels. Example: brdl = 7 and brdm = 3 give n = 3, filling bits 7,
                    // 6 and 5 and leaving brdl at 4 for the next call.
                    int n = System.Math.Min(this.brdl + 1, this.brdm);
                    // The existing byte is loaded so bits written by an earlier call are kept.
                    g = this.brdn[this.brdo];
                    for (l = 0; l < n; l++)
                    {
                        c = this.brdp;
                        this.brdp = c + 1;
                        m = a[c];
                        // The cache is checked first; on a miss the palette is searched and the
                        // result is stored.
                        if (!this.brdq.TryGetValue(m, out this.brdr))
                        {
                            this.brdr = this.brds.GetNearestColorIndex(m);
                            this.brdq.Add(m, this.brdr);
                        }

                        byte o = (byte)(((int)1) << this.brdl);
                        if (this.brdr == (int)1)
                        {
                            g |= o;
                        }
                        else
                        {
                            g &= (byte)~o;
                        }

                        c = this.brdl;
                        this.brdl = c - 1;
                    }

                    this.brdn[this.brdo] = g;
                    this.brdm -= n;
                    // The reader moves to the next byte only after all eight bits are used. A
                    // partly filled byte stays current.
                    if (this.brdl < 0)
                    {
                        this.brdl = 7;
                        c = this.brdo;
                        this.brdo = c + 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unpacks each ARGB pixel and writes R, G, B, A into the first four bytes of its slot,
    /// advancing samplesPerPixel bytes per pixel.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class MultiSampleReader : IccProfileStage
    {
        /// <summary>
        /// m is passed to the base as bits per sample, and l is kept as the byte stride between
        /// pixels.
        /// </summary>
        public MultiSampleReader(SelneNo.ImageOptions.TiffOptions a, int b, int c, int g, int l, int m, BufferPool2 n) : base(a, b, c, g, m, n) { this.samplesPerPixel = l; }
        protected override void ConvertScanline(int[] a, int b, int c)
        {
            var g = this.buffer;
            var l = this.bufferIndex;
            for (int m = 0; m < c; m++)
            {
                int y = a[b++];
                byte n = (byte)((y >> 24) & 0xFF);
                byte o = (byte)((y >> 16) & 0xFF);
                byte p = (byte)((y >> 8) & 0xFF);
                byte r = (byte)(y & 0xFF);
                g[l] = o;
                g[l + 1] = p;
                g[l + 2] = r;
                g[l + 3] = n;
                l += this.samplesPerPixel;
            }

            this.bufferIndex = l;
        }
    }

    /// <summary>
    /// Differenced 16-bit palette indices. Each sample is this pixel's index minus the previous
    /// one, shifted by the CeilLog2-based amount and written big-endian.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class HorizontalSixteenBitReader : IccProfileStage
    {
        public HorizontalSixteenBitReader(SelneNo.ImageOptions.TiffOptions a, int b, int c, int g, SelneNo.IColorPalette l, BufferPool2 m) : base(a, b, c, g, 16, m) { if (l == null) { throw new System.ArgumentNullException(StringDecoder.DecodeString(312879143)); } this.palette = l; this.paletteHash = new CachedColorPalette(l, 262144, false); }
        protected override void ConvertScanline(int[] a, int b, int c)
        {
            int g, l;
            long m;
            int n;
            var o = this.paletteHash;
            var p = this.buffer;
            g = this.bufferIndex;
            l = this.prevValue;
            int r, s;
            int x = TiffPixelDecoder.TiffScanlineReader.CeilLog2(o.EntriesCount);
            int y = (16 - x);
            // m counts down the pixels left in the current row, starting from rowLeft.
            m = this.rowLeft;
            for (n = 0; n < c; n++)
            {
                int z = a[b++];
                r = o.GetNearestColorIndex(z);
                // The difference is taken on the raw indices before shifting and then masked, so
                // negative values wrap. Example with shift 8: index 3 after index 5 gives -2 << 8
                // = -512, which masks to 0xFE00.
                s = ((r - l) << y) & 0xFFFF;
                p[g++] = (byte)(s >> 8);
                p[g++] = (byte)s;
                m--;
                // m is a multiple of width right after a pixel ends a row, so the predictor
                // resets. Example: width 4 and rowLeft 4 give m = 0 after the fourth pixel, so the
                // next pixel is differenced against 0.
                if ((m % this.width) == 0)
                {
                    l = 0;
                }
                else
                {
                    l = r;
                }
            }

            this.bufferIndex = g;
            this.prevValue = l;
        }
    }

    /// <summary>
    /// Converts each pixel into three table-derived bytes using the same block scheme as the
    /// blending encoder, with no differencing. Alpha is ignored.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class YcbcrReader : TiffYCbCrConverterBase
    {
        protected override void ConvertScanline(int[] a, int b, int c)
        {
            int[] g = this.YCbCrTable;
            int l, m, n, o;
            byte[] p = this.buffer;
            l = this.bufferIndex;
            for (int r = 0; r < c; r++)
            {
                int dc = a[b++];
                int s = (byte)(dc >> 16);
                int x = (byte)(dc >> 8);
                int y = (byte)dc;
                m = (g[s] + g[x + 256] + g[y + 512]) >> 16;
                n = (g[s + 1536] + g[x + 1792] + g[y + 2048]) >> 16;
                o = (g[s + 768] + g[x + 1024] + g[y + 1280]) >> 16;
                if (m < 0)
                {
                    m = 0;
                }
                else if (m > 255)
                {
                    m = 255;
                }

                if (n < 0)
                {
                    n = 0;
                }
                else if (n > 255)
                {
                    n = 255;
                }

                if (o < 0)
                {
                    o = 0;
                }
                else if (o > 255)
                {
                    o = 255;
                }

                p[l++] = (byte)m;
                p[l++] = (byte)n;
                p[l++] = (byte)o;
            }

            this.bufferIndex = l;
        }
    }
}

internal sealed partial class Rgb16PackConverter : BlockTransformBase
{
    /// <summary>
    /// Picks the unpacking once per configuration: the 5-6-5 path when TargetFormat is Rgb16Bpp565,
    /// and the 5-5-5 path otherwise.
    /// </summary>
    protected override void OnConfigured()
    {
        base.OnConfigured();
        this.brmd = base.TargetFormat == SelneNo.PixelDataFormat.Rgb16Bpp565;
    }

    protected override void TransformBlock(byte[] a, int b, int c, int g, int l, byte[] m, int n, int o, int p)
    {
        if (this.brmd)
        {
            ConvertRgb565(a, b, c, g, l, m, n, o, p);
            return;
        }

        ConvertRgb555(a, b, c, g, l, m, n, o, p);
    }

    /// <summary>
    /// Reads 16-bit pixels, expands them to 8-bit channels, maps them to palette indices and packs
    /// the indices into output bytes from the high bits down. Each row reads from b + TargetStride
    /// * r and writes from n + o * r, starting at shift p. Each pixel sits at x * cpoo bytes into
    /// its row.
    /// </summary>
    private void ConvertRgb555(byte[] a, int b, int c, int g, int l, byte[] m, int n, int o, int p)
    {
        for (int r = 0; r < l; r++)
        {
            int s, x, y, z;
            int @as = b + (base.TargetStride * r);
            int by = (r * o) + n;
            s = p;
            for (x = 0; x < g; x++)
            {
                int dc = x * base.cpoo;
                // The two source bytes form a little-endian 16-bit value.
                y = a[@as + dc] | (a[@as + dc + 1] << 8);
                // 8.2258 is roughly 255 / 31, and adding 0.5 rounds the result: 31 becomes 255, 16
                // becomes 132 and 0 stays 0.
                int @do = (int)((((y & 0x7c00) >> 10) * 8.2258064516129039) + 0.5);
                int dw = (int)((((y & 0x3e0) >> 5) * 8.2258064516129039) + 0.5);
                int dx = (int)(((y & 0x1f) * 8.2258064516129039) + 0.5);
                int dy = (unchecked((int)0xff000000) | (@do << 16) | (dw << 8) | dx);
                z = base.GetSynchronizer().GetNearestColorIndex(dy);
                // An index above GetMask() does not fit the packed field, so ConversionMode is
                // used in its place.
                if (z > base.GetMask())
                {
                    z = this.ConversionMode;
                }

                // The accumulator brmc is a field. Example with 4 bits per index and starting
                // shift 4: the first index fills bits 4-7 and s becomes 0; the second fills bits
                // 0-3 and s becomes -4, so the byte is written.
                byte id = (byte)(z << s);
                this.brmc |= id;
                s -= this.SourceBitsPerPixel;
                // The byte is flushed when full or at the last pixel of a row, so every row starts
                // a new output byte with the shift reset to GetShift().
                if ((s < 0) || ((x + 1) == g))
                {
                    s = base.GetShift();
                    m[by++] = this.brmc;
                    this.brmc = 0;
                }
            }
        }
    }

    /// <summary>
    /// Same packing as the 5-5-5 path, but red comes from bits 11-15, green from 6 bits at 5-10 and
    /// blue from bits 0-4.
    /// </summary>
    private void ConvertRgb565(byte[] a, int b, int c, int g, int l, byte[] m, int n, int o, int p)
    {
        for (int r = 0; r < l; r++)
        {
            int s, x, y, z;
            int @as = b + (base.TargetStride * r);
            int by = (r * o) + n;
            s = p;
            for (x = 0; x < g; x++)
            {
                int dc = x * base.cpoo;
                y = a[@as + dc] | (a[@as + dc + 1] << 8);
                int @do = (int)((((y & 0xf800) >> 11) * 8.2258064516129039) + 0.5);
                // 4.0476 is roughly 255 / 63: green 63 becomes 255 and 32 becomes 130.
                int dw = (int)((((y & 0x7e0) >> 5) * 4.0476190476190474) + 0.5);
                int dx = (int)(((y & 0x1f) * 8.2258064516129039) + 0.5);
                int dy = (unchecked((int)0xff000000) | (@do << 16) | (dw << 8) | dx);
                z = base.GetSynchronizer().GetNearestColorIndex(dy);
                if (z > base.GetMask())
                {
                    z = this.ConversionMode;
                }

                byte id = (byte)(z << s);
                this.brmc |= id;
                s -= this.SourceBitsPerPixel;
                if ((s < 0) || ((x + 1) == g))
                {
                    s = base.GetShift();
                    m[by++] = this.brmc;
                    this.brmc = 0;
                }
            }
        }
    }
}

internal sealed class GrayscaleToYCbCrConverter : PixelRowConverter3
{
    /// <summary>
    /// g pixels per row over l rows. Source rows start at b + TargetStride * r and output rows at n
    /// + o * r; the converters below use the same layout.
    /// </summary>
    protected override void ConvertScanline(byte[] a, int b, int c, int g, int l, byte[] m, int n, int o)
    {
        int p;
        for (int r = 0; r < l; r++)
        {
            int s = b + (base.TargetStride * r);
            p = (r * o) + n;
            for (int x = 0; x < g; x++)
            {
                // Grey becomes luma with both chroma samples at the neutral 128.
                m[p++] = a[s + x];
                m[p++] = 128;
                m[p++] = 128;
            }
        }
    }
}

/// <summary>
/// Reads one 32-bit float per pixel with BitConverter and writes four bytes: the same computed
/// value in the first three and an alpha byte in the fourth.
/// </summary>
internal sealed class Float32ToGrayAlphaConverter : PixelRowConverter3
{
    protected override void ConvertScanline(byte[] a, int b, int c, int g, int l, byte[] m, int n, int o)
    {
        int p;
        for (int r = 0; r < l; r++)
        {
            double s;
            int x;
            double y;
            byte z;
            int @as = b + (base.TargetStride * r);
            p = (r * o) + n;
            for (x = 0; x < g; x++)
            {
                int by = (x * 4) + @as;
                // The float is divided by 255 and capped at 1 to give the alpha. Example: 127.5
                // gives 0.5 and an alpha byte of 127; any value of 255 or more gives 255.
                s = System.BitConverter.ToSingle(a, by) / 255d;
                y = System.Math.Min(1, s);
                if (System.Math.Abs(y - 1) < 0.001)
                {
                    s = 0;
                }
                else
                {
                    s = (s - y) / (1 - y);
                }

                // Clamped to 0..255 before the byte cast.
                z = (byte)System.Math.Max(0, System.Math.Min(255, 255 * s));
                m[p++] = z;
                m[p++] = z;
                m[p++] = z;
                m[p++] = (byte)System.Math.Max(0, System.Math.Min(255, 255 * y));
            }
        }
    }
}

internal sealed partial class PalettePackConverter : ConverterBase2
{
    protected override void ConvertScanline(byte[] a, int b, int c, int g, int l, byte[] m, int n, int o)
    {
        int p, r, x, y, z;
        // c acts as a starting bit offset here. @as is the span's bit count, @is the byte holding
        // its last bit, by the byte holding its first bit and dc the number of bytes read per row.
        // Example: 4 bits per pixel, g = 5 and c = 0 give @as = 20, @is = 2, by = 0 and dc = 3.
        int @as = g * base.TargetBitsPerPixel;
        int @is = ((c + @as) - 1) / 8;
        int by = c / 8;
        int dc = @is - by + 1;
        // s source bytes combine into one output byte, each contributing dx = 8 / s bits. dy is
        // the slot within the output byte where the span begins.
        int s = base.TargetBitsPerPixel / base.SourceBitsPerPixel;
        int dw = s * 8;
        int dx = 8 / s;
        int dy = (c % dw) / 8;
        int dz = ((base.SourceRect.Right * base.TargetBitsPerPixel) - 1) / 8;
        // ea is true when the span reaches the source rectangle's right edge. Only then, or when
        // another row follows, is a partly filled output byte flushed; otherwise it stays in the
        // accumulator.
        var ea = @is == dz;
        for (r = 0; r < l; r++)
        {
            z = b + (base.TargetStride * r);
            x = (r * o) + n;
            p = dy;
            for (y = 0; y < dc; y++)
            {
                byte eb = a[z++];
                // oyd maps each source byte to a value that is shifted right by dx * p into its
                // slot. Example with s = 2: slot 0 is not shifted and slot 1 is shifted by 4.
                var ec = (byte)((this.oyd[eb]) >> (dx * p));
                // bujq is a field, so an output byte left unfinished by one call is continued by
                // the next.
                this.bujq |= ec;
                p++;
                // After s inputs the byte is complete, so it is written and the accumulator
                // cleared.
                if (p == s)
                {
                    p = 0;
                    m[x++] = this.bujq;
                    this.bujq = 0;
                }
            }

            // A partial byte is written without advancing x, and only under the condition given
            // for ea.
            if ((ea || r < l - 1) && (p > 0))
            {
                m[x] = this.bujq;
                this.bujq = 0;
            }
        }
    }
}

/// <summary>
/// Turns four bytes per pixel into a 16-bit 5-5-5 RGB value stored little-endian.
/// </summary>
internal sealed class CmykToRgb16Converter : PixelRowConverter3
{
    protected override void ConvertScanline(byte[] a, int b, int c, int g, int l, byte[] m, int n, int o)
    {
        int p;
        for (int r = 0; r < l; r++)
        {
            int s, x;
            double y;
            int z;
            int @as = b + (base.TargetStride * r);
            s = (r * o) + n;
            x = 0;
            while (x < g)
            {
                p = (x * 4) + @as;
                // by = 1 - byte / 255, so (1 - by) is byte / 255 again. Each channel is therefore
                // one of the first three bytes times the fourth, divided by 255. Example: bytes
                // 255, 0, 255, 255 give red 255, green 0 and blue 255.
                double by = 1 - (a[p++] / 255d);
                double dc = 1 - (a[p++] / 255d);
                double @do = 1 - (a[p++] / 255d);
                y = 1 - (a[p] / 255d);
                byte dw = (byte)System.Math.Max(0, System.Math.Min(255, 255 * (1 - by) * (1 - y)));
                byte dx = (byte)System.Math.Max(0, System.Math.Min(255, 255 * (1 - dc) * (1 - y)));
                byte dy = (byte)System.Math.Max(0, System.Math.Min(255, 255 * (1 - @do) * (1 - y)));
                // Each channel is cut to 5 bits by dividing by about 255 / 31 and rounding. Blue
                // goes in bits 0-4, green in 5-9 and red in 10-14. Continuing the example: 31 | 0
                // | 31 << 10 = 0x7C1F.
                z = (int)(31 & (int)((dy / 8.2258064516129039) + 0.5)) | (int)((31 & (int)((dx / 8.2258064516129039) + 0.5)) << 5) | (int)((31 & (int)((dw / 8.2258064516129039) + 0.5)) << 10);
                // The low byte is written first, so the example gives 0x1F then 0x7C.
                m[s++] = (byte)z;
                m[s++] = (byte)((z & 0xff00) >> 8);
                x++;
            }
        }
    }
}

internal sealed partial class PaletteIndexConverter : BlockTransformBase
{
    /// <summary>
    /// Reads three bytes per pixel as blue, green, red, builds an opaque ARGB value and finds its
    /// nearest palette index. The indices are packed into bytes as in Rgb16PackConverter, and
    /// pixels step by cpoo bytes.
    /// </summary>
    protected override void TransformBlock(byte[] a, int b, int c, int g, int l, byte[] m, int n, int o, int p)
    {
        int s, by = default;
        for (int r = 0; r < l; r++)
        {
            int id = b + (base.TargetStride * r);
            // The output position restarts each row, while the accumulator bwls is a field shared
            // across rows and calls.
            int @if = (r * o) + n;
            by = @if;
            s = p;
            int x, y;
            int z = id;
            for (y = 0; y < g; y++)
            {
                x = z;
                int @as;
                byte dc = a[x++];
                byte @do = a[x++];
                byte dw = a[x];
                int dx = unchecked((int)0xff000000) | (dw << 16) | (@do << 8) | dc;
                @as = base.GetSynchronizer().GetNearestColorIndex(dx);
                // An index above GetMask() is replaced by ConversionMode.
                if (@as > base.GetMask())
                {
                    @as = this.ConversionMode;
                }

                byte dy = (byte)(@as << s);
                this.bwls |= dy;
                s -= this.SourceBitsPerPixel;
                // The byte is flushed when full or at the last pixel of a row, and the shift
                // resets to GetShift().
                if ((s < 0) || ((y + 1) == g))
                {
                    s = base.GetShift();
                    m[by++] = this.bwls;
                    this.bwls = 0;
                }

                z += base.cpoo;
            }
        }
    }
}

internal sealed partial class PixelChannelOrderEncoder : YCbCrDecoderBase
{
    /// <summary>
    /// GetPixelFormat returns the format last applied; SetPixelFormat recomputes the channel
    /// offsets from a new one.
    /// </summary>
    public SelneNo.PixelDataFormat GetPixelFormat() { return this.bwlz; }
    public void SetPixelFormat(SelneNo.PixelDataFormat a) { this.ApplyChannelOrder(a); }
    /// <summary>
    /// Reads three bytes per pixel and converts them to red, green and blue through the static
    /// tables. The results are written at the offsets set by ApplyChannelOrder, and the output
    /// advances bwly bytes per pixel.
    /// </summary>
    protected override void ConvertScanline(byte[] a, int b, int c, int g, int l, byte[] m, int n, int o)
    {
        int p, r, s, x;
        byte[] y;
        int z;
        byte @as, by, dc;
        int @do = bwlt;
        int dw = bwlu;
        int dx = bwlv;
        int dy = bwlw;
        // Every colour lookup indexes Table from SampleRangeLimitOffset plus the first byte plus
        // the chroma term.
        x = this.converter.SampleRangeLimitOffset;
        y = this.converter.Table;
        for (s = 0; s < l; s++)
        {
            p = b + (base.TargetStride * s);
            r = n + (o * s);
            for (z = 0; z < g; z++)
            {
                @as = a[p++];
                by = a[p++];
                dc = a[p++];
                // Red and blue add one table entry directly. Green adds two fixed-point entries
                // and shifts the sum right by 16 first.
                m[r + dw] = y[x + @as + YCbCrDecoderBase.CrToRedTable[dc]];
                m[r + dx] = y[x + @as + ((YCbCrDecoderBase.CbToGreenTable[by] + YCbCrDecoderBase.CrToGreenTable[dc]) >> 16)];
                m[r + dy] = y[x + @as + YCbCrDecoderBase.CbToBlueTable[by]];
                // The byte at offset 3 is set to 255 only for four-channel formats.
                if (bwlx)
                {
                    m[r + @do] = 255;
                }

                r += bwly;
            }
        }
    }

    /// <summary>
    /// The base is configured first, then the channel layout is derived from SourceFormat.
    /// </summary>
    protected override void OnConfigured()
    {
        base.OnConfigured();
        this.SetPixelFormat(base.SourceFormat);
    }

    /// <summary>
    /// Assigns byte offsets: red, green and blue go to 0, 1, 2 by default. For Bgr the counter
    /// starts at 3 and steps -1, giving 2, 1, 0. Alpha is always at 3.
    /// </summary>
    private void ApplyChannelOrder(SelneNo.PixelDataFormat a)
    {
        this.bwlz = a;
        int b = -1;
        int c = 1;
        if (a.PixelFormat == SelneNo.PixelFormat.Bgr)
        {
            b = 3;
            c = -1;
        }

        this.bwlt = 3;
        this.bwlu = b = b + c;
        this.bwlv = b = b + c;
        this.bwlw = b = b + c;
        this.bwlx = a.ChannelsCount == 4;
        this.bwly = a.ChannelsCount;
    }
}

internal sealed partial class RgbToYCbCrLookupConverter : PixelRowConverter3
{
    /// <summary>
    /// Builds eight 256-entry blocks of 16.16 fixed-point products, one per coefficient, so each
    /// output needs only three lookups and a shift.
    /// </summary>
    protected override void OnConfigured()
    {
        this.bxlf = new int[256 * 8];
        for (int a = 0; a <= 255; a++)
        {
            this.bxlf[a + (0 * 256)] = ToFixedPoint(0.29899999999999999) * a;
            this.bxlf[a + (1 * 256)] = ToFixedPoint(0.58699999999999997) * a;
            // 32768 is one half in 16.16 and rounds the first sum.
            this.bxlf[a + (2 * 256)] = (ToFixedPoint(0.114) * a) + 32768;
            this.bxlf[a + (3 * 256)] = -ToFixedPoint(0.16874000000000001) * a;
            this.bxlf[a + (4 * 256)] = -ToFixedPoint(0.33126000000000002) * a;
            // 8388608 is 128 << 16, the chroma offset, and 32767 rounds just under one half. Both
            // chroma sums use this block, so each picks up the offset exactly once.
            this.bxlf[a + (5 * 256)] = (ToFixedPoint(0.5) * a) + 8388608 + 32768 - 1;
            this.bxlf[a + (6 * 256)] = -ToFixedPoint(0.41869000000000001) * a;
            this.bxlf[a + (7 * 256)] = -ToFixedPoint(0.08131) * a;
        }
    }

    protected override void ConvertScanline(byte[] a, int b, int c, int g, int l, byte[] m, int n, int o)
    {
        int r;
        for (int p = 0; p < l; p++)
        {
            int by = b + (base.TargetStride * p);
            int dc = (p * o) + n;
            r = dc;
            int s = by;
            for (int x = 0; x < g; x++)
            {
                byte y = a[s++];
                byte z = a[s++];
                byte @as = a[s++];
                // Example: white (255, 255, 255). The first sum is 65536 * 255 + 32768, giving
                // 255. In each chroma sum the coefficients cancel to zero, leaving 128.
                m[r++] = (byte)((this.bxlf[y] + this.bxlf[z + 256] + this.bxlf[@as + 512]) >> 16);
                m[r++] = (byte)((this.bxlf[y + 768] + this.bxlf[z + 1024] + this.bxlf[@as + 1280]) >> 16);
                m[r++] = (byte)((this.bxlf[y + 1280] + this.bxlf[z + 1536] + this.bxlf[@as + 1792]) >> 16);
            }
        }
    }

    /// <summary>
    /// Rounds a coefficient to 16.16 fixed point; for example 0.299 becomes 19595.
    /// </summary>
    private static int ToFixedPoint(double a) { return (int)((a * 65536) + 0.5); }
}

/// <summary>
/// Reads three bytes per pixel and writes them in reverse order, followed by 255 as the fourth
/// byte.
/// </summary>
internal sealed class BgrToBgra32Converter : PixelRowConverter3
{
    protected override void ConvertScanline(byte[] a, int b, int c, int g, int l, byte[] m, int n, int o)
    {
        int r;
        for (int p = 0; p < l; p++)
        {
            int by = b + (base.TargetStride * p);
            int dc = (p * o) + n;
            r = dc;
            int s = by;
            for (int x = 0; x < g; x++)
            {
                byte y = a[s++];
                byte z = a[s++];
                byte @as = a[s++];
                m[r++] = @as;
                m[r++] = z;
                m[r++] = y;
                m[r++] = 255;
            }
        }
    }
}
