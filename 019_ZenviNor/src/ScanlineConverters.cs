/*
 * Per-pixel row encoders turn packed 32-bit ints (alpha in bits 24–31, then red, green, blue) into
 * bytes in the shared buffer bxps, and an ordered-dither converter packs palette indices into
 * bytes. Each ConvertRow reads count pixels from p starting at si, writes from bxpt onward and
 * stores the advanced bxpt back, so successive calls append. Bit-packed encoders also resume at
 * bit position bxpu, and differencing encoders carry their previous-pixel predictors in fields
 * between calls. The variants differ in sample depth, palette lookup, premultiplication,
 * lookup-table colour transform and horizontal differencing.
 */
using System;
using System.Text;

internal abstract partial class ScanlineConverters : RowEncoderBase
{
    /// <summary>
    /// Blends each pixel over a fixed background colour by its alpha, runs the result through the
    /// lookup-table colour transform, and writes six bytes per pixel.
    /// </summary>
    private sealed class AlphaBlendRgb48Encoder : RgbRowEncoderBase
    {
        public AlphaBlendRgb48Encoder(int width, int height, int samplesPerPixel, EncodeContext context, 
            DecoderOptions options) : 
            base(width, height, samplesPerPixel, 48, context, options)
        {
        }
        protected  override void ConvertRow(int[] p, int si, int count)
        {
            // byvw holds nine 256-entry segments; each output channel sums one segment per input
            // channel, indexed by that channel's 0–255 value, and shifts right by 16, so the
            // entries are fixed-point with 16 fractional bits.
            int[] table = this.byvw;
            int outIndex;
            byte[] outData =  this.bxps;

            // Output data
            outIndex = bxpt;
            // The background colour comes from bxpv.cutr(), called once per channel; only R, G and
            // B of the returned colours are used.
            ZenviNor.Color cmap = this.bxpv.cutr();
            int cmap_Red = cmap.R;
            cmap = this.bxpv.cutr();
            int cmap_Green = cmap.G;
            cmap = this.bxpv.cutr();
            int cmap_Blue = cmap.B;
            for (int i = 0; i < count;)
            {
                int color = p[si++];
                int a = (color >> 24) & 0xff;
                int r = (color >> 16) & 0xff;
                int g = (color >> 8) & 0xff;
                int b = color & 0xff;
                // Over-blend with integer division: r=200 at a=128 over background red 0 gives
                // 25600/255 = 100; a=255 keeps the pixel and a=0 gives the background.
                r = ((r * a) + (cmap_Red * (255 - a))) / 255;
                g = ((g * a) + (cmap_Green * (255 - a))) / 255;
                b = ((b * a) + (cmap_Blue * (255 - a))) / 255;
                // Red sums the segments at 0, 256 and 512, blue those at 768–1280 and green those
                // at 1536–2048, so the table's segment order is not R, G, B.
                int cr = (((table[r] + table[g + 256] + table[b + 512]) >> 16));
                int cg = (((table[r + 1536] + table[g + 1792] + table[b + 2048]) >> 16));
                int cb = (((table[r + 768] + table[g + 1024] + table[b + 1280]) >> 16));
                // The fixed-point sums can fall outside 0–255, so each result is clamped before it
                // is narrowed to a byte.
                if (cr < 0) cr = 0;
                else if (cr > 255) cr = 255;
                if (cg < 0) cg = 0;
                else if (cg > 255) cg = 255;
                if (cb < 0) cb = 0;
                else if (cb > 255) cb = 255;
                // Each channel fills a two-byte slot: the 8-bit result first, then a zero byte.
                outData[outIndex++] = (byte) cr;
                outData[outIndex++] = 0;
                outData[outIndex++] = (byte) cg;
                outData[outIndex++] = 0;
                outData[outIndex++] = (byte) cb;
                outData[outIndex++] = 0;
                i++;
            }
            // Save state
            bxpt = outIndex;
        }
    }
    private sealed partial class DifferencingRgbaEncoder : DeltaRowEncoderBase
    {
        public DifferencingRgbaEncoder(EncodeContext context, int height, int width, 
            int bitsPerSample, int samplesPerPixel, DecoderOptions options) : 
            base(context, height, width, bitsPerSample, options)
        {
            // samplesPerPixel is kept in bxpa as the output step per pixel, since the base
            // constructor here does not receive it.
            this.bxpa = samplesPerPixel;
        }
        protected  override void ConvertRow(int[] p,
            int si, int count)
        {
            byte[] outData = this.bxps;

            // Save local state
            int outIndex = this.bxpt;
            // The four predictors persist in bxql–bxqo, so the first pixel of a call is
            // differenced against the last pixel of the previous call, not against zero.
            byte prevR = this.bxql;
            byte prevG = this.bxqm;
            byte prevB = this.bxqn;
            byte prevA = this.bxqo;

            for (int i = 0; i < count; i++)
            {
                int color = p[si++];
                // Each output byte below is this channel minus the previous pixel's, keeping the
                // low eight bits: r=5 after prevR=250 gives -245, stored as 11. Output order is R,
                // G, B, A although the input packs alpha highest.
                byte a = (byte) (color >> 24);
                byte r = (byte) (color >> 16);
                byte g = (byte) (color >> 8);
                byte b = (byte) (color);

                // Use predictor
                outData[outIndex] = (byte) (r - prevR);
                outData[outIndex + 1] = (byte) (g - prevG);
                outData[outIndex + 2] = (byte) (b - prevB);
                outData[outIndex + 3] = (byte) (a - prevA);
                // Stepping by bxpa leaves any bytes after the fourth untouched when
                // samplesPerPixel exceeds four.
                outIndex += bxpa;

                // Save predictor for next round
                prevA = a;
                prevR = r;
                prevG = g;
                prevB =  b;
            }
            // Save state
            bxpt = outIndex;
            bxql = prevR;
            bxqm = prevG;
            bxqn = prevB;
            bxqo = prevA;

            // Write this row
            bxqp(count);
        }
    }
    private sealed partial class Palette16BitEncoder : PackedRowEncoderBase
    {
        public Palette16BitEncoder(EncodeContext context, int height, int width, 
            int bitsPerSample, ZenviNor.IColorPalette palette, DecoderOptions options) : 
            base(context, height, width, bitsPerSample, 16, options)
        {
            // A null palette is rejected here because every ConvertRow call looks up indices
            // through the matcher built from it.
            if (palette == null)
            {
                throw new ArgumentNullException(StringTable.GetString(-933784873));
            }
            this.bxpb = palette;
            this.bxpc = new IColorMatcher(palette);
        }
        protected  override void ConvertRow(int[] p, 
            int si, int count)
        {
            int outIndex,
                i;
            IColorMatcher colorCache = this.bxpc;
            byte[] buf = this.bxps;
            
            // Save state
            outIndex = bxpt;
            for (i = 0; i < count; i++)
            {
                // Each index is written high byte first: index 300 becomes 1 then 44.
                int index = colorCache.GetNearestColorIndex(p[si++]);
                buf[outIndex++] = (byte) (index >> 8);
                buf[outIndex++] = (byte) index;
            }
            bxpt = outIndex;
        }
    }
    private sealed partial class Palette4BitEncoder : PackedRowEncoderBase
    {
        public Palette4BitEncoder(EncodeContext context, int height, int width, 
            int bitsPerSample, ZenviNor.IColorPalette palette, DecoderOptions options) : 
            base(context, height, width, bitsPerSample, 4, options)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(StringTable.GetString(-933784906));
            }
            this.bxpd = palette;
            this.bxpe = new IColorMatcher(palette);
        }
        protected  override void ConvertRow(int[] p, int si, 
            int count)
        {
            int outIndex, outOffset, i;
            byte cur;
            IColorMatcher colorCache = this.bxpe;
            byte[] buf = this.bxps;

            // Save state
            outIndex = bxpt;
            outOffset = bxpu;

            while (count > 0)
            {
                // outOffset is the highest bit of the next free nibble, 7 or 3, so n is how many
                // nibbles still fit in the current byte (2 or 1), capped by the pixels left.
                int n = Math.Min((outOffset + 1) >> 2, count);
                // The current byte is read first so a nibble written by an earlier call stays in
                // place when this call resumes at the low half.
                cur = buf[outIndex];
                for (i = 0; i < n; i++)
                {
                    int index = colorCache.GetNearestColorIndex(p[si++]);
                    // shift is 4 for the high nibble and 0 for the low one; the nibble is cleared
                    // before the index is ORed in.
                    int shift = outOffset - 3;
                    cur = (byte) (cur & ~(0xf << shift));
                    cur = (byte) (cur | (index << shift));
                    outOffset -= 4;
                }
                buf[outIndex] = cur;
                count -= n;
                // After the low nibble outOffset is -1, so the position wraps to the high nibble
                // of the next byte; a byte left half full keeps outIndex, with outOffset 3, for
                // the next call.
                if(outOffset < 0) 
                {
                    outOffset = 7;
                    outIndex++;
                }
            }
            // Save state
            bxpt = outIndex;
            bxpu =  outOffset;
        }
    }
    private sealed partial class DeltaRgb48Encoder : PackedRowEncoderBase
    {
        public DeltaRgb48Encoder(EncodeContext context, int height, int width, 
            int bitsPerSample, DecoderOptions options) : 
            base(context, height, width, bitsPerSample, 48, options)
        {
        }
        protected  override void ConvertRow(int[] p, 
            int si, int count)
        {
            int outIndex;
            byte[] outData = this.bxps;

            // Save state
            outIndex = bxpt;
            // Predictors persist in bxpf–bxph but are also reset to zero by the pixel countdown
            // below.
            int prevR = bxpf;
            int prevG = bxpg;
            int prevB = bxph;
            // col starts from bxpr on every call and is not written back; it drops by one per
            // pixel.
            long col = bxpr;
            for (int i = 0; i < count; i++)
            {
                int color = p[si++];

                // Collect data
                int r = (((int) ((uint) (color) >> 16)) & 0xff);
                int g = (((int) ((uint) (color) >> 8)) & 0xff);
                int b = (color & 0xff);

                // Use predictor
                outData[outIndex] = unchecked((byte) (r - prevR));
                outData[outIndex + 1] = 0;
                outData[outIndex + 2] = unchecked((byte) (g - prevG));
                outData[outIndex + 3] = 0;
                outData[outIndex + 4] = unchecked((byte) (b - prevB));
                outData[outIndex + 5] = 0;
                outIndex += 6;

                // Save predictor for next round
                col--;
                // When col reaches a multiple of bxpq the predictors return to zero, so the next
                // pixel is written as its raw value: with bxpr=10 and bxpq=5, pixel 5 brings col
                // to 5 and pixel 6 is written undifferenced.
                if ((col % bxpq) == 0)
                {
                    prevR = 0;
                    prevG = 0;
                    prevB = 0;
                }
                else
                {
                    prevR = r;
                    prevG = g;
                    prevB = b;
                }
            }
            // Save state
            bxpt = outIndex;
            bxpf = prevR;
            bxpg = prevG;
            bxph = prevB;
        }
    }
    private sealed partial class Bgra32Encoder : PackedRowEncoderBase
    {
        public Bgra32Encoder(EncodeContext context, int height, int width, 
            int bitsPerSample, int samplesPerPixel, int bitsPerPixel, 
            DecoderOptions options) : 
            base(context, height, width, bitsPerSample, bitsPerPixel, options)
        {
            // bxpi is the per-pixel step, so with samplesPerPixel above four the extra bytes are
            // left as they were.
            this.bxpi = samplesPerPixel;
        }
        protected  override void ConvertRow(int[] p, 
            int si, int count)
        {
            byte[] outData = this.bxps;
            int outIndex = this.bxpt;

            // Write the data
            for (int i = 0; i < count; i++)
            {
                int color = p[si++];
                var a = (byte) (color >> 24);
                var r = (byte) (color >> 16);
                var g = (byte) (color >> 8);
                var b = (byte) (color);

                // Bytes are written R, G, B, A, moving alpha from the top of the packed int to the
                // last byte.
                outData[outIndex] = r;
                outData[outIndex + 1] = g;
                outData[outIndex + 2] = b;
                outData[outIndex + 3] = a;
                outIndex += bxpi;
            }

            // Save state
            bxpt = outIndex;
        }
    }
    private sealed partial class PremultipliedRgba32Encoder : PackedRowEncoderBase
    {
        public PremultipliedRgba32Encoder(EncodeContext context, int height, int width, 
            int bitsPerSample, int samplesPerPixel, int bitsPerPixel, 
            DecoderOptions options) : 
            base(context, height, width, bitsPerSample, bitsPerPixel, options)
        {
            this.bxpj = samplesPerPixel;
            // bxpk is true only when the stored alpha is associated, and then the colour channels
            // are premultiplied before writing.
            this.bxpk = this.bxpv.cuva() == ZenviNor.FileFormats.Tiff.Enums.TiffAlphaStorage.Associated;
        }
        protected  override void ConvertRow(int[] p,
            int si, int count)
        {
            int outIndex;
            byte[] outData = this.bxps;
            outIndex = this.bxpt;

            // Each sample takes two bytes, so with four samples a pixel advances eight bytes.
            int outStep = 2 * bxpj;
            // Write the data
            for (int i = 0; i < count; i++)
            {
                int color = p[si++];
                int a = (((int) ((uint) color) >> 24) & 0xff);
                int r = (((int) ((uint) color) >> 16) & 0xff);
                int g = (((int) ((uint) color) >> 8) & 0xff);
                int b = (color & 0xff);
                if (bxpk)
                {
                    // Integer premultiply truncates: r=255 at a=128 gives 32640/255 = 128, and a=0
                    // zeroes the colour.
                    r = r * a / 255;
                    g = g * a / 255;
                    b = b * a / 255;
                }
                // Alpha follows blue in its own slot; every slot is the 8-bit value followed by a
                // zero byte.
                outData[outIndex] = unchecked((byte) r);
                outData[outIndex + 1] = 0;
                outData[outIndex + 2] = unchecked((byte) g);
                outData[outIndex + 3] = 0;
                outData[outIndex + 4] = unchecked((byte) b);
                outData[outIndex + 5] = 0;
                outData[outIndex + 6] = unchecked((byte) a);
                outData[outIndex + 7] = 0;
                outIndex += outStep;
            }
            // Save state
             this.bxpt = outIndex;
        }
    }
    /// <summary>
    /// Applies the same lookup-table colour transform as the alpha-blend encoder, without blending,
    /// and writes three clamped bytes per pixel.
    /// </summary>
    private sealed class TableRgb24Encoder : RgbRowEncoderBase
    {
        public TableRgb24Encoder(int width, int height, int samplesPerPixel, EncodeContext context,
            DecoderOptions options) : 
            base(width, height, samplesPerPixel, 24, context, options)
        {
        }
        protected  override void ConvertRow(int[] p, int si, 
            int count)
        {
            int[] table = this.byvw;
            byte[] outData = this.bxps;

            // Save local state
            int outIndex = this.bxpt;

            for (int i = 0; i < count; i++)
            {
                int color = p[si++];
                int r = unchecked((byte) (color >> 16));
                int g = unchecked((byte) (color >> 8));
                int b = unchecked((byte) (color));

                // Alpha is ignored; the results are clamped because the fixed-point sums can fall
                // outside 0–255.
                int cr = (((table[r] + table[g + 256] + table[b + 512]) >> 16));
                int cg = (((table[r + 1536] + table[g + 1792] + table[b + 2048]) >> 16));
                int cb = (((table[r + 768] + table[g + 1024] + table[b + 1280]) >> 16));

                if (cr < 0) cr = 0;
                else if (cr > 255) cr = 255;
                if (cg < 0) cg = 0;
                else if (cg > 255) cg = 255;
                if (cb < 0) cb = 0;
                else if (cb > 255) cb = 255;
                outData[outIndex++] = (byte) cr;
                outData[outIndex++] = (byte) cg;
                outData[outIndex++] = (byte) cb;
            }
            // Save state
            bxpt = outIndex;
        }
    }
    /// <summary>
    /// Writes each pixel's R, G and B unchanged into two-byte slots, the second byte zero, ignoring
    /// alpha.
    /// </summary>
    private sealed class Rgb48Encoder : PackedRowEncoderBase
    {
        public Rgb48Encoder(EncodeContext context, int height, int width, 
            int bitsPerSample,
            DecoderOptions options) : 
            base(context, height, width, bitsPerSample, 48, options)
        {
        }
        protected  override void ConvertRow(int[] p, int si,
            int count)
        {
            int outIndex;
            byte[] outData = this.bxps;

            // Save state
            outIndex = bxpt;
            for (int i = 0; i < count; i++)
            {
                int color = p[si++];
                int r = (((int) ((uint) (color) >> 16)) & 0xff);
                int g = (((int) ((uint) (color) >> 8)) & 0xff);
                int b = (color & 0xff);

                outData[outIndex] = unchecked((byte) r);
                outData[outIndex + 1] = 0;
                outData[outIndex + 2] = unchecked((byte) g);
                outData[outIndex + 3] = 0;
                outData[outIndex + 4] = unchecked((byte) b);
                outData[outIndex + 5] = 0;
                outIndex += 6;
            }
            // Save state
            bxpt = outIndex;
        }
    }
    private sealed partial class Palette8BitEncoder : PackedRowEncoderBase
    {
        public Palette8BitEncoder(EncodeContext context, int height, int width, 
            int bitsPerSample, ZenviNor.IColorPalette palette, DecoderOptions options) : 
            base(context, height, width, bitsPerSample, 8, options)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(StringTable.GetString(-933784949));
            }
            this.bxpl = palette;
            this.bxpm = new IColorMatcher(palette);
        }
        protected  override void ConvertRow(int[] p, int si, 
            int count)
        {
            IColorMatcher colorCache = this.bxpm;
            byte[] outData = this.bxps;

            // Save state
            int outIndex = bxpt;
            for (int i = 0; i < count; i++)
            {
                // The cast keeps only the low eight bits, so each index must fit in a byte to be
                // written as found.
                byte index = (byte) colorCache.GetNearestColorIndex(p[si++]);
                outData[outIndex++] = index;
            }
            bxpt = outIndex;
        }
    }
    private sealed partial class Palette1BitEncoder : PackedRowEncoderBase
    {
        public Palette1BitEncoder(EncodeContext context, int height, int width, 
            int bitsPerSample, ZenviNor.IColorPalette palette, DecoderOptions options) : 
            base(context, height, width, bitsPerSample, 1, options)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(StringTable.GetString(-933784899));
            }
            this.bxpn = palette;
            this.bxpo = new IColorMatcher(palette);
        }
        protected  override void ConvertRow(int[] p, int si, 
            int count)
        {
            int outIndex, outOffset, i;
            byte cur;
            IColorMatcher colorCache = this.bxpo;
            byte[] outData = this.bxps;

            // Save state
            outIndex = bxpt;
            outOffset = bxpu;

            while (count > 0)
            {
                // outOffset is the next bit to write, counting down from 7 (most significant) to
                // 0; n is how many bits remain in the current byte, capped by the pixels left.
                int n = Math.Min(outOffset + 1, count);
                cur = outData[outIndex];
                for (i = 0; i < n; i++)
                {
                    int index = (colorCache.GetNearestColorIndex(p[si++]));
                    byte mask = unchecked((byte) (1 << outOffset));
                    // Only index 1 sets the bit; every other index, including anything above 1,
                    // clears it.
                    if (index == 1)
                        cur |= mask;
                    else
                        cur &= (byte) ~mask;
                    outOffset--;
                }
                outData[outIndex] = cur;
                count -= n;
                // Example: starting at outOffset 7 with count 3, bits 7, 6 and 5 are written,
                // outOffset ends at 4, and the next call continues the same byte.
                if(outOffset < 0) 
                {
                    outOffset = 7;
                    outIndex++;
                }
            }
            // Save state
            bxpt = outIndex;
            bxpu = outOffset;
        }
    }
    private sealed partial class PaletteDeltaEncoder16 : PackedRowEncoderBase
    {
        public PaletteDeltaEncoder16(EncodeContext context, int height, int width, 
            int bitsPerSample, ZenviNor.IColorPalette palette, DecoderOptions options) : 
            base(context, height, width, bitsPerSample, 16, options)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(StringTable.GetString(-933784920));
            }
            this.bxqg = palette;
            this.bxqh = new IColorMatcher(palette);
        }
        protected  override void ConvertRow(int[] p, int si, 
            int count)
        {
            int actualRead, newVal, r;
            IColorMatcher cache = this.bxqh;
            byte[] outData = this.bxps;

            // Write 16-bit PALETTE color
            // Save state
            int outIndex0 = bxpt;
            int prevVal = bxqi;
            // nbits comes from bxqb applied to the palette size, and diff is the shift that
            // left-aligns an nbits-wide value in 16 bits.
            int nbits = PackedRowEncoderBase.bxqb(cache.EntriesCount);
            int diff = 16 - nbits;
            long col = bxpr;

            for (int i = 0; i < count; i++)
            {
                r = p[si++];

                actualRead = cache.GetNearestColorIndex(r);

                // The index difference is shifted and masked to 16 bits, so negatives wrap: if
                // nbits were 8, index 5 after 3 gives 2<<8 = 0x0200 and 3 after 5 gives 0xFE00,
                // each written high byte first.
                newVal = (actualRead - prevVal) << diff & 0xffff;
                outData[outIndex0++] = (byte) (newVal >> 8);
                outData[outIndex0++] = (byte) newVal;

                // As in the RGB countdown encoders, col restarts from bxpr each call and a
                // multiple of bxpq resets the predictor to zero.
                col--;
                if (col % bxpq == 0)
                    prevVal = 0;
                else
                    prevVal = actualRead;
            }
            // Save state
            bxpt = outIndex0;
            bxqi = prevVal;
        }
    }
    private sealed partial class Palette16Encoder : PackedRowEncoderBase
    {
        public Palette16Encoder(EncodeContext context, int height, int width, 
            int bitsPerSample, ZenviNor.IColorPalette palette, DecoderOptions options) : 
            base(context, height, width, bitsPerSample, 16, options)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(StringTable.GetString(-933784894));
            }
            this.bxqj = palette;
            this.bxqk = new IColorMatcher(palette);
        }
        protected  override void ConvertRow(int[] p, int si, 
            int count)
        {
            int outIndex0;
            IColorMatcher cache = this.bxqk;
            byte[] outData = this.bxps;

            // Write 16-bit PALETTE color
            // Save state
            outIndex0 = bxpt;
            int nbits = PackedRowEncoderBase.bxqb(cache.EntriesCount);
            int diff = 16 - nbits;
            for (int i = 0; i < count; i++)
            {
                int color = p[si++];
                int index = cache.GetNearestColorIndex(color);
                // The index is left-aligned in 16 bits by diff, then written high byte first.
                int newVal = (index << diff) & 0xffff;
                outData[outIndex0++] = (byte) (newVal >> 8);
                outData[outIndex0++] = (byte) newVal;
            }
            bxpt = outIndex0;
        }
    }
    private sealed partial class ErrorDiffusionRgb24Encoder : RgbRowEncoderBase
    {
        /// <summary>
        /// The base receives 1 as samplesPerPixel and bitsPerSample in the slot where the other RGB
        /// encoders pass 24 or 48.
        /// </summary>
        public ErrorDiffusionRgb24Encoder(int width, int height, int bitsPerSample, EncodeContext context, DecoderOptions options) : 
            base(width, height, 1, bitsPerSample, context, options)
        {
            // bxpr holds the width so ConvertRow can tell whether a call covered a full row.
            this.bxpr = width;
        }
        protected  override void ConvertRow(int[] p, int si, 
            int count)
        {
            // Each pixel goes through the lookup-table transform and is then differenced against
            // the previous transformed pixel, keeping the low eight bits, so predictors hold
            // clamped output values, not input values.
            int[] table = this.byvw;

            // Save local state
            int outIndex =  this.bxpt;
            byte prevR =  this.bxqq;
            byte prevG =  this.bxqr;
            byte prevB =  this.bxqs;

            for (int i = 0; i < count; i++)
            {
                int color = p[si++];
                byte r = (byte) (color >> 16);
                byte g = (byte) (color >> 8);
                byte b = (byte) (color);

                int cr = (((table[r] + table[g + 256] + table[b + 512]) >> 16));
                int cg = (((table[r + 1536] + table[g + 1792] + table[b + 2048]) >> 16));
                int cb = (((table[r + 768] + table[g + 1024] + table[b + 1280]) >> 16));

                if (cr < 0) cr = 0;
                else if (cr > 255) cr = 255;
                if (cg < 0) cg = 0;
                else if (cg > 255) cg = 255;
                if (cb < 0) cb = 0;
                else if (cb > 255) cb = 255;

                // Use predictor
                this.bxps[outIndex++] = unchecked((byte) ((byte) cr - prevR));
                this.bxps[outIndex++] = unchecked((byte) ((byte) cg - prevG));
                this.bxps[outIndex++] = unchecked((byte) ((byte) cb - prevB));

                // Save predictor for next round
                prevR = unchecked((byte) (cr));
                prevG = unchecked((byte) (cg));
                prevB =  unchecked((byte) (cb));
            }
            // Save state
            bxpt = outIndex;
            // When count equals the width the whole row was converted in one call, so the
            // predictors are cleared and the next row starts from zero; a shorter call keeps them
            // to continue the same row.
            if (bxpr - count == 0)
            {
                bxqq = 0;
                bxqr = 0;
                bxqs = 0;
            }
            else
            {
                bxqq = prevR;
                bxqr = prevG;
                bxqs = prevB;
            }
        }
    }

    /// <summary>
    /// Plain horizontal differencing of 24-bit RGB, with predictors carried in bxql–bxqn across
    /// calls.
    /// </summary>
    private sealed class DeltaRgb24Encoder : DeltaRowEncoderBase
    {
        public DeltaRgb24Encoder(EncodeContext context, int height,
            int width, DecoderOptions options) : 
            base(context, height, width, 24, options)
        {
        }
        protected  override void ConvertRow(int[] p, int si,
            int count)
        {
            byte[] outData = this.bxps;

            // Save local state
            int outIndex = bxpt;
            byte prevR = bxql;
            byte prevG = bxqm;
            byte prevB = bxqn;

            for (int i = 0; i < count; i++)
            {
                // Each output byte below is the channel minus the previous pixel's, low eight bits
                // kept; alpha is dropped.
                int color = p[si++];
                var r = (byte) (color >> 16);
                var g = (byte) (color >> 8);
                var b = (byte) (color);
                // Use predictor
                outData[outIndex] = (byte) (r - prevR);
                outData[outIndex + 1] = (byte) (g - prevG);
                outData[outIndex + 2] = (byte) (b - prevB);
                outIndex += 3;

                // Save predictor for next round
                prevR = r;
                prevG = g;
                prevB = b;
            }
            // Save state
            bxpt = outIndex;
            bxql = prevR;
            bxqm = prevG;
            bxqn = prevB;

            // Write this row
            bxqp(count);
        }
    }
    private sealed partial class DeltaRgba64Encoder : PackedRowEncoderBase
    {
        public DeltaRgba64Encoder(EncodeContext context, int height, 
            int width, int bitsPerSample, int bitsPerPixel, int samplesPerPixel, 
            DecoderOptions options) : 
            base(context, height, width, bitsPerSample, bitsPerPixel, options)
        {
            this.bxqt = samplesPerPixel;
            // Premultiplication applies only when the stored alpha is associated, as in the
            // non-differencing 64-bit encoder.
            this.bxqy = this.bxpv.cuva() == ZenviNor.FileFormats.Tiff.Enums.TiffAlphaStorage.Associated;
        }
        protected  override void ConvertRow(int[] p, 
            int si, int count)
        {
            int outIndex;
            byte[] outData = this.bxps;

            outIndex = bxpt;

            int r, g, b, a;
            int outStep = 2 * bxqt;
            // Predictors come from bxqu–bxqx and are saved back at the end, while col restarts
            // from bxpr each call.
            byte prevR = bxqv, prevG = bxqw, prevB = bxqx, prevA = bxqu;
            long col = this.bxpr;
            for (int i = 0; i < count; i++)
            {
                int color = p[si++];
                a = (((int) ((uint) color) >> 24) & 0xff);
                r = (((int) ((uint) color) >> 16) & 0xff);
                g = (((int) ((uint) color) >> 8) & 0xff);
                b = (color & 0xff);
                // Premultiplication happens before differencing, so predictors hold premultiplied
                // values: r=255 at a=128 stores 128.
                if (bxqy)
                {
                    r = r * a / 255;
                    g = g * a / 255;
                    b = b * a / 255;
                }

                // r is an int and prevR a byte; the unchecked cast keeps the low eight bits of the
                // difference, written in the first byte of a two-byte slot.
                outData[outIndex] = unchecked((byte) (r - prevR));
                outData[outIndex + 1] = 0;
                outData[outIndex + 2] = unchecked((byte) (g - prevG));
                outData[outIndex + 3] = 0;
                outData[outIndex + 4] = unchecked((byte) (b - prevB));
                outData[outIndex + 5] = 0;
                outData[outIndex + 6] = unchecked((byte) (a - prevA));
                outData[outIndex + 7] = 0;
                outIndex += outStep;

                // A col multiple of bxpq zeroes all four predictors so the next pixel is written
                // as its raw values.
                col--;
                // Save predictor for next round
                if (col % bxpq == 0)
                {
                    prevA = 0;
                    prevR = 0;
                    prevG = 0;
                    prevB = 0;
                }
                else
                {
                    prevA = unchecked((byte) (a));
                    prevR = unchecked((byte) (r));
                    prevG = unchecked((byte) (g));
                    prevB = unchecked((byte) (b));
                }
            }
            // Save state
            bxpt = outIndex;
            bxqv = prevR;
            bxqw = prevG;
            bxqx = prevB;
            bxqu = prevA;
        }
    }
    private sealed partial class DeltaPalette1BitEncoder : PackedRowEncoderBase
    {
        /// <summary>
        /// The base gets 1 as bitsPerSample and 8 as bits per pixel; ConvertRow writes one byte per
        /// pixel.
        /// </summary>
        public DeltaPalette1BitEncoder(EncodeContext context, int height, int width, 
            ZenviNor.IColorPalette palette, DecoderOptions options) : 
            base(context, height, width, 1, 8, options)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(StringTable.GetString(-933784932));
            }
            this.bxqz = palette;
            this.bxrb = new IColorMatcher(palette);
        }
        protected  override void ConvertRow(int[] p, int si,
            int count)
        {
            int outIndex, i;
            byte prev;
            IColorMatcher colorCache = this.bxrb;
            byte[] outData = bxps;

            // Save state
            outIndex = bxpt;
            prev = bxra;
            for (i = 0; i < count; i++)
            {
                byte index = (byte) colorCache.GetNearestColorIndex(p[si++]);
                // Each byte is the index minus the previous index modulo 256: index 2 after 5 is
                // stored as 253.
                outData[outIndex++] = (byte) (index - prev);
                prev = unchecked((byte) index);
            }
            bxpt = outIndex;
            // The predictor is cleared only when this call covered bxpr pixels, otherwise kept for
            // the next call.
            if (bxpr - count == 0)
                bxra = 0;
            else
                bxra = prev;
        }
    }
    private sealed partial class CompressedBlockEncoder : PackedRowEncoderBase
    {
        public CompressedBlockEncoder(EncodeContext context, int height, int width, 
            int bitsPerSample,
            DecoderOptions options) : 
            base(context, height, width, bitsPerSample, 32, options)
        {
            // bxrc is read once from the context and selects the compression call used for every
            // row.
            this.bxrc = context.cuue();
        }
        protected  override void ConvertRow(int[] p, int si,
            int count)
        {
            byte[] encod;
            // With no bxrc the three-argument cquj is used; otherwise cquo also receives the
            // stream of DefaultProfiles.bnek() and bxrc.
            if (this.bxrc == null)
                encod = BlockCompressor.cquj(p, si, count);
            else
                encod = BlockCompressor.cquo(p, si, count, DefaultProfiles.bnek().Stream, this.bxrc);

            // The compressed block is appended at bxpt and bxpt moves by its length, so output
            // size varies per row and bxps must have room for it, or Array.Copy throws.
            Array.Copy(encod, 0, bxps, bxpt, encod.Length);
            bxpt += encod.Length;
        }
    }
    private sealed class PremultipliedRgb24Encoder : PackedRowEncoderBase
    {
        public PremultipliedRgb24Encoder(EncodeContext context, int height, int width, 
            int bitsPerSample, DecoderOptions options) : 
            base(context, height, width, bitsPerSample, 24, options)
        {
        }
        protected  override void ConvertRow(int[] p, int si, 
            int count)
        {
            byte[] outData = bxps;

            // Save state
            int outIndex = bxpt;

            for (int i = 0; i < count; i++)
            {
                int color = p[si++];
                // Premultiplies with a float factor and truncates on the byte cast: a=255 keeps
                // each channel, a=0 gives 0; alpha itself is not written.
                float alpha = ((int) ((uint) (color) >> 24) & 0xff) / 255f;
                var r = (byte) (((int) ((uint) (color) >> 16) & 0xff) * alpha);
                var g = (byte) (((int) ((uint) (color) >> 8) & 0xff) * alpha);
                var b = (byte) ((color & 0xff) * alpha);

                outData[outIndex++] = r;
                outData[outIndex++] = g;
                outData[outIndex++] = b;
            }
            // Save state
            bxpt = outIndex;
        }
    }
}

internal sealed partial class OrderedDitherConverter : LookupRowConverterBase
{
    public OrderedDitherConverter()
    {
    }
    protected override void ConvertRow(byte[] input, int startX, int startY, int width, int height, byte[] output, int outOffset, int outRowPadding)
    {
        // outYStart is the bit shift for the row's first pixel: (startY / ctpz) % ctqb picks a
        // slot counted down from ctqb - 1, times ctps. With ctqb=2, ctpz=1 and ctps=4, startY=0
        // gives 4 and startY=1 gives 0.
        int outYStart = (ctqb - startY / ctpz % ctqb - 1) * ctps;
        DitherRow(input, startX, startY, width, height, output, outOffset, outRowPadding, outYStart);
    }
    protected override void InitializeEncoder()
    {
        // Base initialisation runs first so the fields checked below are read after it.
        base.InitializeEncoder();
        // A palette is required when ctps is 8 or less.
        if (ctps <= 8 && ctqd == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-934185344));
        }
        bylc = new ColorPaletteMap(ctqd);
        // With ctps=4, colorMask is 16, so byld=15 is the largest index that fits and byle=4 is
        // the shift for the first value in a fresh byte.
        int colorMask = (int)Math.Pow(2, ctps);
        byld = colorMask - 1;
        byle = 8 - ctps;
    }
    protected void DitherRow(byte[] inData, int startX, int startY, int width, int height, byte[] outData, int outOffset, 
        int outRowPadding, int outYStart)
    {
        int y = 0;
        while (y < height)
        {
            // Input rows are ctpw bytes apart with three bytes per pixel; output rows start
            // outRowPadding bytes apart.
            int inOffset = startX + ctpw * y;
            int oy = y * outRowPadding + outOffset;

            // Each row starts packing at outYStart, while later bytes of the row restart at byle.
            int shift = outYStart;

            var hclut = ColorTableProvider.chqe();
            var sclut = ColorTableProvider.chqg();
            int counter = 0;
            while (counter < width)
            {
                byte r = inData[inOffset++];
                byte g = inData[inOffset++];
                byte b = inData[inOffset++];
                // h, s and li are read from sclut at offset hclut plus the red value plus
                // per-channel table terms; s combines two terms through BitMath.dzsz with 16.
                int h = sclut[hclut + r + cyiy[b]];
                int s = sclut[hclut + r + BitMath.dzsz(cyiw[g] + cyix[b], 16)];
                int li = sclut[hclut + r + cyiv[g]];
                // The three values fill the low three bytes with the top byte all ones, and the
                // packed value is matched to the nearest palette index.
                int argb = -16777216 | h << 16 | s << 8 | li;
                int val = bylc.GetNearestColorIndex(argb);
                // An index too large for ctps bits is replaced by ctqg.
                if (val > byld)
                {
                    val = ctqg;
                }
                // The index is shifted into place and ORed into the accumulator bylb; the byte
                // cast drops anything shifted past bit 7.
                var sval = (byte)(val << shift);
                bylb |= sval;
                shift -= ctps;
                // The byte is flushed when the next shift would go below zero or at the row's last
                // pixel, so every row ends on a byte boundary and bylb is empty for the next row.
                if (shift < 0 || counter + 1 == width)
                {
                    shift = byle;
                    outData[oy++] = bylb;
                    bylb = 0;
                }

                counter++;
            }
            y++;
        }
    }
}
