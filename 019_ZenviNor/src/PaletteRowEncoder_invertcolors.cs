/*
 * Converts pixels given as 32-bit ints into packed TIFF sample bytes. Each int holds alpha in bits
 * 24–31, red in 16–23, green in 8–15 and blue in 0–7. Every nested class overrides EncodeScanline:
 * it reads count pixels from data starting at index, writes them into the shared Buffer from
 * BufferOffset, then stores the advanced offset back so the next call continues where this one
 * stopped. Palette classes map pixels through ColorPaletteAdapter.GetNearestColorIndex, and lookup
 * classes run channels through an int table. Difference-coding classes keep the previous pixel in
 * fields between calls and reset it to zero at row boundaries derived from RemainingBytes.
 */
using System;

internal abstract partial class PaletteRowEncoder : PixelWriter3
{
    private sealed partial class Horizontal16BitGrayDecoder : PaletteRowEncoder.TiffDecoderBase
    {
        /// <summary>
        /// Passes 16 bits per sample to the base. Keeps the palette and wraps it in an adapter that
        /// EncodeScanline uses for nearest-colour lookups. A null palette throws before either
        /// field is set.
        /// </summary>
        public Horizontal16BitGrayDecoder(TiffImageOptions options, int width, int height, int samplesPerPixel, ZenviNor.IColorPalette palette, CacheNode cacheNode) : base(options, width, height, samplesPerPixel, 16, cacheNode)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923769079));
            }
            this.ctqm = palette;
            this.ctqn = new ColorPaletteAdapter(palette);
        }

        protected override void EncodeScanline(int[] data, int index, int count)
        {
            int offset, previousIndex;
            long remaining;
            int i;
            ColorPaletteAdapter adapter = this.ctqn;
            byte[] buffer = this.Buffer;
            offset = this.BufferOffset;
            previousIndex = this.ctqo;
            int colorIndex;
            int value;
            // The index is left-aligned in a 16-bit sample. The shift is 16 minus whatever
            // CeilLog2 returns for the palette size, so a result of 4 gives a shift of 12.
            int bits = PaletteRowEncoder.TiffDecoderBase.CeilLog2(adapter.EntriesCount);
            int shift = 16 - bits;
            remaining = this.RemainingBytes;
            for (i = 0; i < count; i++)
            {
                var color = data[index++];
                colorIndex = adapter.GetNearestColorIndex(color);
                // Each sample stores the difference from the previous index, not the index itself.
                // Masking with 65535 keeps the low 16 bits, so negative differences wrap. With a
                // shift of 12, index 5 after 3 gives 2 << 12 = 0x2000. Index 1 after 3 gives -8192
                // & 0xFFFF = 0xE000.
                value = (colorIndex - previousIndex) << shift & 65535;
                // The high byte is written first, then the low byte.
                buffer[offset++] = (byte)(value >> 8);
                buffer[offset++] = (byte)value;
                // Only the local copy of RemainingBytes counts down here; the property itself is
                // not changed by this method.
                remaining--;
                // When the count left is a multiple of ctri, the next pixel starts a new row and
                // must difference against zero. For example, with ctri 100 and 201 left on entry,
                // the first pixel brings it to 200 and resets previousIndex. A ctri of zero makes
                // the modulo throw DivideByZeroException.
                if (remaining % this.ctri == 0L)
                {
                    previousIndex = 0;
                }
                else
                {
                    previousIndex = colorIndex;
                }
            }
            this.BufferOffset = offset;
            // Saving the carry lets a row split over several calls keep differencing against its
            // true predecessor.
            this.ctqo = previousIndex;
        }
    }

    private sealed partial class PalettePairEncoder : PaletteRowEncoder.TiffDecoderBase
    {
        public PalettePairEncoder(TiffImageOptions options, int width, int height, int samplesPerPixel, ZenviNor.IColorPalette palette, CacheNode cacheNode) : base(options, width, height, samplesPerPixel, 16, cacheNode)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923769084));
            }
            this.ctqp = palette;
            this.ctqq = new ColorPaletteAdapter(palette);
        }

        /// <summary>
        /// Writes each nearest palette index as a 16-bit value, high byte first. There is no
        /// shifting and no differencing. Only bits 0–15 of the index reach the buffer.
        /// </summary>
        protected override void EncodeScanline(int[] data, int index, int count)
        {
            int offset;
            ColorPaletteAdapter adapter = this.ctqq;
            byte[] buffer = this.Buffer;
            offset = this.BufferOffset;
            for (int i = 0; i < count; i++)
            {
                int colorIndex = adapter.GetNearestColorIndex(data[index++]);
                buffer[offset++] = (byte)(colorIndex >> 8);
                buffer[offset++] = (byte)colorIndex;
            }
            this.BufferOffset = offset;
        }
    }

    private sealed partial class DeltaRgbaEncoder : PaletteRowEncoder.TiffDecoderBase
    {
        /// <summary>
        /// ctqw is set once from the directory's alpha storage. When it is Associated, colour
        /// channels are premultiplied before encoding.
        /// </summary>
        public DeltaRgbaEncoder(TiffImageOptions options, int width, int height, int samplesPerPixel, int bitsPerSample, int pixelStride, CacheNode cacheNode) : base(options, width, height, samplesPerPixel, bitsPerSample, cacheNode)
        {
            this.ctqr = pixelStride;
            this.ctqw = (this.Directory.GetAlphaStorage() == ZenviNor.FileFormats.Tiff.Enums.TiffAlphaStorage.Associated);
        }

        protected override void EncodeScanline(int[] data, int index, int count)
        {
            int offset;
            byte[] buffer = this.Buffer;
            offset = this.BufferOffset;
            int alpha;
            byte previousRed;
            byte previousGreen;
            byte previousBlue;
            byte previousAlpha;
            int red;
            int green;
            int blue;
            long remaining;
            int i;
            // Each sample occupies two bytes, so the step is twice pixelStride. The loop writes 8
            // bytes per pixel, so a stride of 4 packs pixels back to back, and larger strides
            // leave gaps that this method does not touch.
            int step = this.ctqr * 2;
            previousRed = this.ctqt;
            previousGreen = this.ctqu;
            previousBlue = this.ctqv;
            previousAlpha = this.ctqs;
            remaining = this.RemainingBytes;
            for (i = 0; i < count; i++)
            {
                var color = data[index++];
                alpha = color >> 24 & 255;
                red = color >> 16 & 255;
                green = color >> 8 & 255;
                blue = color & 255;
                if (this.ctqw)
                {
                    // Integer premultiply truncates. For example, red 200 at alpha 128 gives 25600
                    // / 255 = 100.
                    red = red * alpha / 255;
                    green = green * alpha / 255;
                    blue = blue * alpha / 255;
                }
                // Each channel is the difference from the previous pixel, wrapped to a byte,
                // followed by a zero byte. For example, 10 after 250 gives -240, stored as 16.
                // Because previousRed holds the premultiplied value, differences are taken between
                // premultiplied channels.
                buffer[offset] = (byte)(red - previousRed);
                buffer[offset + 1] = 0;
                buffer[offset + 2] = (byte)(green - previousGreen);
                buffer[offset + 3] = 0;
                buffer[offset + 4] = (byte)(blue - previousBlue);
                buffer[offset + 5] = 0;
                buffer[offset + 6] = (byte)(alpha - previousAlpha);
                buffer[offset + 7] = 0;
                offset += step;
                remaining--;
                // This uses the same row-boundary reset as the 16-bit palette encoder: all four
                // carries go to zero so the first pixel of the next row is encoded against zero.
                if (remaining % this.ctri == 0L)
                {
                    previousAlpha = 0;
                    previousRed = 0;
                    previousGreen = 0;
                    previousBlue = 0;
                }
                else
                {
                    previousAlpha = (byte)alpha;
                    previousRed = (byte)red;
                    previousGreen = (byte)green;
                    previousBlue = (byte)blue;
                }
            }
            this.BufferOffset = offset;
            this.ctqt = previousRed;
            this.ctqu = previousGreen;
            this.ctqv = previousBlue;
            this.ctqs = previousAlpha;
        }
    }

    private sealed partial class AlphaBlendedBgrEncoder : PaletteRowEncoder.TiffDecoderBase
    {
        /// <summary>
        /// Premultiplies in float and truncates through the byte cast, then writes 3 bytes per
        /// pixel in the order red, green, blue; alpha itself is dropped. For example, alpha 128
        /// gives a factor of about 0.502, so red 200 becomes 100.39 and is stored as 100.
        /// </summary>
        protected override void EncodeScanline(int[] data, int index, int count)
        {
            byte[] buffer = this.Buffer;
            int offset = this.BufferOffset;
            for (int i = 0; i < count; i++)
            {
                var color = data[index++];
                float alpha = (color >> 24 & 255) / 255f;
                byte red = (byte)((float)(color >> 16 & 255) * alpha);
                byte green = (byte)((float)(color >> 8 & 255) * alpha);
                byte blue = (byte)((float)(color & 255) * alpha);
                buffer[offset++] = red;
                buffer[offset++] = green;
                buffer[offset++] = blue;
            }
            this.BufferOffset = offset;
        }
    }

    private sealed partial class Bit1GrayDecoder : PaletteRowEncoder.TiffDecoderBase
    {
        public Bit1GrayDecoder(TiffImageOptions options, int width, int height, int samplesPerPixel, ZenviNor.IColorPalette palette, CacheNode cacheNode) : base(options, width, height, samplesPerPixel, 1, cacheNode)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923769058));
            }
            this.ctqx = palette;
            this.ctqy = new ColorPaletteAdapter(palette);
        }

        /// <summary>
        /// Packs one bit per pixel, most significant bit first. bitOffset is the next bit to fill
        /// in the current byte, where 7 is the top bit. Pixels whose nearest index is 1 set their
        /// bit, and every other index clears it.
        /// </summary>
        protected override void EncodeScanline(int[] data, int index, int count)
        {
            int bitOffset, offset;
            byte current;
            int i;
            byte[] buffer;
            int run;
            byte mask;
            ColorPaletteAdapter adapter = this.ctqy;
            buffer = this.Buffer;
            offset = this.BufferOffset;
            bitOffset = this.BitOffset;
            while (count > 0)
            {
                // The run is the number of bits still free in the current byte, capped by the
                // pixels left. Starting at bitOffset 7 with count 3, the run is 3: bits 7, 6 and 5
                // are written, bitOffset ends at 4 and the offset stays on the same byte for the
                // next call.
                run = Math.Min(bitOffset + 1, count);
                // The existing byte is read first so that bits written by an earlier call into the
                // same byte are kept.
                current = buffer[offset];
                for (i = 0; i < run; i++)
                {
                    var color = data[index++];
                    int nearestColorIndex = adapter.GetNearestColorIndex(color);
                    mask = (byte)(1 << bitOffset);
                    if (nearestColorIndex == 1)
                    {
                        current |= mask;
                    }
                    else
                    {
                        current &= (byte)~mask;
                    }
                    bitOffset--;
                }
                buffer[offset] = current;
                count -= run;
                // Once all eight bits are used, the next pixel goes to the top bit of the
                // following byte.
                if (bitOffset < 0)
                {
                    bitOffset = 7;
                    offset++;
                }
            }
            this.BufferOffset = offset;
            this.BitOffset = bitOffset;
        }
    }

    private sealed partial class Rgb16Decoder : PaletteRowEncoder.TiffDecoderBase
    {
        /// <summary>
        /// Writes 6 bytes per pixel at a fixed stride. Red, green and blue each go into the first
        /// byte of a two-byte slot, with the second byte set to zero. Alpha is discarded.
        /// </summary>
        protected override void EncodeScanline(int[] data, int index, int count)
        {
            byte[] buffer = this.Buffer;
            int offset = this.BufferOffset;
            for (int i = 0; i < count; i++)
            {
                var color = data[index++];
                int red = color >> 16 & 255;
                int green = color >> 8 & 255;
                int blue = color & 255;
                buffer[offset] = (byte)red;
                buffer[offset + 1] = 0;
                buffer[offset + 2] = (byte)green;
                buffer[offset + 3] = 0;
                buffer[offset + 4] = (byte)blue;
                buffer[offset + 5] = 0;
                offset += 6;
            }
            this.BufferOffset = offset;
        }
    }

    private sealed partial class Horizontal8BitGrayDecoder : PaletteRowEncoder.TiffDecoderBase
    {
        /// <summary>
        /// Fixes samples per pixel at 1 and bits per sample at 8. Keeps the palette and an adapter
        /// over it, and rejects a null palette.
        /// </summary>
        public Horizontal8BitGrayDecoder(TiffImageOptions options, int width, int height, ZenviNor.IColorPalette palette, CacheNode cacheNode) : base(options, width, height, 1, 8, cacheNode)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923764483));
            }
            this.ctqz = palette;
            this.ctrb = new ColorPaletteAdapter(palette);
        }

        protected override void EncodeScanline(int[] data, int index, int count)
        {
            int offset;
            byte previous;
            int i;
            byte current;
            ColorPaletteAdapter adapter = this.ctrb;
            byte[] buffer = this.Buffer;
            offset = this.BufferOffset;
            previous = this.ctra;
            for (i = 0; i < count; i++)
            {
                // The byte cast keeps only the low 8 bits of the palette index.
                current = (byte)adapter.GetNearestColorIndex(data[index++]);
                // The difference wraps modulo 256. For example, index 2 after 5 is stored as 253.
                buffer[offset++] = (byte)(current - previous);
                previous = current;
            }
            this.BufferOffset = offset;
            // RemainingBytes is not decremented here, so this compares it with the pixels just
            // written. If this call used them all, as with 10 remaining and count 10, the carry
            // resets to zero for the next strip. Otherwise the last index carries over.
            if (this.RemainingBytes - count == 0L)
            {
                this.ctra = 0;
                return;
            }
            this.ctra = previous;
        }
    }

    private sealed partial class Planar16Decoder : PaletteRowEncoder.TiffDecoderBase
    {
        /// <summary>
        /// The argument order is pixelStride before bitsPerSample. The base receives bitsPerSample,
        /// and the stride is kept for stepping through Buffer.
        /// </summary>
        public Planar16Decoder(TiffImageOptions options, int width, int height, int samplesPerPixel, int pixelStride, int bitsPerSample, CacheNode cacheNode) : base(options, width, height, samplesPerPixel, bitsPerSample, cacheNode)
        {
            this.ctrc = pixelStride;
            this.ctrd = (this.Directory.GetAlphaStorage() == ZenviNor.FileFormats.Tiff.Enums.TiffAlphaStorage.Associated);
        }

        /// <summary>
        /// Writes the same two-byte-per-sample layout as DeltaRgbaEncoder, with optional
        /// premultiplication. The difference is that it stores absolute channel values rather than
        /// differences, so no carry fields are needed.
        /// </summary>
        protected override void EncodeScanline(int[] data, int index, int count)
        {
            int offset;
            byte[] buffer = this.Buffer;
            offset = this.BufferOffset;
            int alpha;
            int i;
            int red;
            int green;
            int blue;
            // The step is twice the stride because each sample takes two bytes. Eight bytes are
            // written per pixel whatever the stride is.
            int step = this.ctrc * 2;
            for (i = 0; i < count; i++)
            {
                var color = data[index++];
                alpha = color >> 24 & 255;
                red = color >> 16 & 255;
                green = color >> 8 & 255;
                blue = color & 255;
                if (this.ctrd)
                {
                    red = red * alpha / 255;
                    green = green * alpha / 255;
                    blue = blue * alpha / 255;
                }
                buffer[offset] = (byte)red;
                buffer[offset + 1] = 0;
                buffer[offset + 2] = (byte)green;
                buffer[offset + 3] = 0;
                buffer[offset + 4] = (byte)blue;
                buffer[offset + 5] = 0;
                buffer[offset + 6] = (byte)alpha;
                buffer[offset + 7] = 0;
                offset += step;
            }
            this.BufferOffset = offset;
        }
    }

    private sealed partial class DeltaRgb16Encoder : PaletteRowEncoder.TiffDecoderBase
    {
        /// <summary>
        /// Differences red, green and blue against the previous pixel and writes 6 bytes per pixel.
        /// Each channel byte is followed by a zero, and alpha is ignored. Carries are held as ints,
        /// and the byte casts wrap each difference modulo 256.
        /// </summary>
        protected override void EncodeScanline(int[] data, int index, int count)
        {
            int offset;
            byte[] buffer = this.Buffer;
            offset = this.BufferOffset;
            int difference;
            int previousRed = this.ctre;
            int previousGreen = this.ctrf;
            int previousBlue = this.ctrg;
            long remaining = this.RemainingBytes;
            for (int i = 0; i < count; i++)
            {
                var color = data[index++];
                int red = color >> 16 & 255;
                int green = color >> 8 & 255;
                int blue = color & 255;
                difference = red - previousRed;
                buffer[offset] = (byte)difference;
                buffer[offset + 1] = 0;
                difference = green - previousGreen;
                buffer[offset + 2] = (byte)difference;
                buffer[offset + 3] = 0;
                difference = blue - previousBlue;
                buffer[offset + 4] = (byte)difference;
                buffer[offset + 5] = 0;
                offset += 6;
                remaining--;
                // At a row boundary, where the count left is a multiple of ctri, the carries reset
                // so the next row's first pixel differences against zero.
                if (remaining % this.ctri == 0L)
                {
                    previousRed = 0;
                    previousGreen = 0;
                    previousBlue = 0;
                }
                else
                {
                    previousRed = red;
                    previousGreen = green;
                    previousBlue = blue;
                }
            }
            this.BufferOffset = offset;
            this.ctre = previousRed;
            this.ctrf = previousGreen;
            this.ctrg = previousBlue;
        }
    }

    private sealed partial class DeltaArgbEncoder : PaletteRowEncoder.TiffSampleDecoderBase
    {
        /// <summary>
        /// Uses the sample-decoder base. ctry is the distance in bytes between pixels in Buffer.
        /// </summary>
        public DeltaArgbEncoder(TiffImageOptions options, int width, int height, int samplesPerPixel, int pixelStep, CacheNode cacheNode) : base(options, width, height, samplesPerPixel, cacheNode)
        {
            this.ctry = pixelStep;
        }

        /// <summary>
        /// Writes red, green, blue and alpha differences into 4 consecutive bytes per pixel, then
        /// advances by ctry. Unlike the 16-bit delta classes, nothing resets inside the loop, so
        /// every pixel in the call differences against its predecessor.
        /// </summary>
        protected override void EncodeScanline(int[] data, int index, int count)
        {
            byte[] buffer = this.Buffer;
            int offset = this.BufferOffset;
            byte previousRed = this.PixelCarry0;
            byte previousGreen = this.ctsi;
            byte previousBlue = this.PixelCarry2;
            byte previousAlpha = this.PixelCarry3;
            for (int i = 0; i < count; i++)
            {
                var color = data[index++];
                byte alpha = (byte)(color >> 24);
                byte red = (byte)(color >> 16);
                byte green = (byte)(color >> 8);
                byte blue = (byte)color;
                buffer[offset] = (byte)(red - previousRed);
                buffer[offset + 1] = (byte)(green - previousGreen);
                buffer[offset + 2] = (byte)(blue - previousBlue);
                buffer[offset + 3] = (byte)(alpha - previousAlpha);
                offset += this.ctry;
                previousAlpha = alpha;
                previousRed = red;
                previousGreen = green;
                previousBlue = blue;
            }
            this.BufferOffset = offset;
            this.PixelCarry0 = previousRed;
            this.ctsi = previousGreen;
            this.PixelCarry2 = previousBlue;
            this.PixelCarry3 = previousAlpha;
            // ResetCarryIfDone runs after the carries are stored, so anything it does to them is
            // not overwritten by this method.
            this.ResetCarryIfDone(count);
        }
    }

    private sealed partial class DitheredRgbEncoder : YCbCrConverterBase2
    {
        /// <summary>
        /// Passes 1 as the third base argument and sets RemainingBytes to byteCount. EncodeScanline
        /// relies on that value to decide when to clear its carries.
        /// </summary>
        public DitheredRgbEncoder(int byteCount, int width, int height, TiffImageOptions options, CacheNode cacheNode) : base(byteCount, width, 1, height, options, cacheNode)
        {
            this.RemainingBytes = byteCount;
        }

        protected override void EncodeScanline(int[] data, int index, int count)
        {
            int[] table = this.Table;
            int offset, first, second, third;
            byte[] buffer = this.Buffer;
            offset = this.BufferOffset;
            byte previousFirst = this.ctrz;
            byte previousSecond = this.ctsa;
            byte previousThird = this.ctsb;
            for (int i = 0; i < count; i++)
            {
                var color = data[index++];
                byte red = (byte)(color >> 16);
                byte green = (byte)(color >> 8);
                byte blue = (byte)color;
                // Addition binds tighter than >>, so the three table entries are summed first and
                // then shifted right 16, a fixed-point sum. The nine 256-entry blocks are used as
                // follows: the first output uses the blocks at 0, 256 and 512, the third uses
                // 768–1280, and the second uses 1536–2048. The table therefore needs at least 2304
                // entries. For example, a sum of 0x00804000 gives 128.
                first = (table[(int)red] + table[green + 256] + table[blue + 512] >> 16);
                second = (table[red + 1536] + table[green + 1792] + table[blue + 2048] >> 16);
                third = (table[red + 768] + table[green + 1024] + table[blue + 1280] >> 16);
                // The shifted sum can fall outside 0..255, since an arithmetic shift keeps
                // negatives negative. Each output is clamped before it is narrowed to a byte.
                if (first < 0)
                {
                    first = 0;
                }
                else if (first > 255)
                {
                    first = 255;
                }
                if (second < 0)
                {
                    second = 0;
                }
                else if (second > 255)
                {
                    second = 255;
                }
                if (third < 0)
                {
                    third = 0;
                }
                else if (third > 255)
                {
                    third = 255;
                }
                // Each output byte is the difference from the previous pixel's clamped value and
                // wraps modulo 256. Outputs are written in the order first, second, third.
                buffer[offset++] = (byte)((byte)first - previousFirst);
                buffer[offset++] = (byte)((byte)second - previousSecond);
                buffer[offset++] = (byte)((byte)third - previousThird);
                previousFirst = (byte)first;
                previousSecond = (byte)second;
                previousThird = (byte)third;
            }
            this.BufferOffset = offset;
            // As in the 8-bit palette encoder, the carries clear when this call uses up
            // RemainingBytes. Otherwise they carry into the next call.
            if (this.RemainingBytes - count == 0L)
            {
                this.ctrz = 0;
                this.ctsa = 0;
                this.ctsb = 0;
                return;
            }
            this.ctrz = previousFirst;
            this.ctsa = previousSecond;
            this.ctsb = previousThird;
        }
    }

    private sealed partial class PaletteIndex16ShiftEncoder : PaletteRowEncoder.TiffDecoderBase
    {
        public PaletteIndex16ShiftEncoder(TiffImageOptions options, int width, int height, int samplesPerPixel, ZenviNor.IColorPalette palette, CacheNode cacheNode) : base(options, width, height, samplesPerPixel, 16, cacheNode)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923769025));
            }
            this.ctsc = palette;
            this.ctsd = new ColorPaletteAdapter(palette);
        }

        /// <summary>
        /// Left-aligns each nearest palette index in a 16-bit sample and writes it high byte first.
        /// It uses the same shift rule as the 16-bit differencing encoder but stores plain indexes.
        /// </summary>
        protected override void EncodeScanline(int[] data, int index, int count)
        {
            int offset;
            ColorPaletteAdapter adapter = this.ctsd;
            byte[] buffer = this.Buffer;
            offset = this.BufferOffset;
            int value;
            int bits = PaletteRowEncoder.TiffDecoderBase.CeilLog2(adapter.EntriesCount);
            int shift = 16 - bits;
            for (int i = 0; i < count; i++)
            {
                var color = data[index++];
                value = adapter.GetNearestColorIndex(color) << shift & 65535;
                buffer[offset++] = (byte)(value >> 8);
                buffer[offset++] = (byte)value;
            }
            this.BufferOffset = offset;
        }
    }

    private sealed partial class LookupRgbEncoder : YCbCrConverterBase2
    {
        protected override void EncodeScanline(int[] data, int index, int count)
        {
            int[] table = this.Table;
            int offset, first, second, third;
            byte[] buffer = this.Buffer;
            offset = this.BufferOffset;
            for (int i = 0; i < count; i++)
            {
                var color = data[index++];
                byte red = (byte)(color >> 16);
                byte green = (byte)(color >> 8);
                byte blue = (byte)color;
                first = (table[(int)red] + table[green + 256] + table[blue + 512] >> 16);
                second = (table[red + 1536] + table[green + 1792] + table[blue + 2048] >> 16);
                third = (table[red + 768] + table[green + 1024] + table[blue + 1280] >> 16);
                if (first < 0)
                {
                    first = 0;
                }
                else if (first > 255)
                {
                    first = 255;
                }
                if (second < 0)
                {
                    second = 0;
                }
                else if (second > 255)
                {
                    second = 255;
                }
                if (third < 0)
                {
                    third = 0;
                }
                else if (third > 255)
                {
                    third = 255;
                }
                buffer[offset++] = (byte)first;
                buffer[offset++] = (byte)second;
                buffer[offset++] = (byte)third;
            }
            this.BufferOffset = offset;
        }
    }

    private sealed partial class Bit4GrayDecoder : PaletteRowEncoder.TiffDecoderBase
    {
        public Bit4GrayDecoder(TiffImageOptions options, int width, int height, int samplesPerPixel, ZenviNor.IColorPalette palette, CacheNode cacheNode) : base(options, width, height, samplesPerPixel, 4, cacheNode)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923764509));
            }
            this.ctse = palette;
            this.ctsf = new ColorPaletteAdapter(palette);
        }

        /// <summary>
        /// Packs two 4-bit indexes per byte, high nibble first. bitOffset 7 means the high nibble
        /// is next, and 3 means the low nibble is next.
        /// </summary>
        protected override void EncodeScanline(int[] data, int index, int count)
        {
            int bitOffset, offset;
            byte current;
            int i, run, shift;
            ColorPaletteAdapter adapter = this.ctsf;
            byte[] buffer = this.Buffer;
            offset = this.BufferOffset;
            bitOffset = this.BitOffset;
            while (count > 0)
            {
                // (bitOffset + 1) >> 2 gives 2 free nibbles at offset 7 and 1 at offset 3, capped
                // by the pixels left.
                run = Math.Min(bitOffset + 1 >> 2, count);
                current = this.Buffer[offset];
                for (i = 0; i < run; i++)
                {
                    var color = data[index++];
                    int nearestColorIndex = adapter.GetNearestColorIndex(color);
                    // The shift is 4 for the high nibble and 0 for the low nibble. The target
                    // nibble is cleared and the index is ORed in, so the other nibble, possibly
                    // written by an earlier call, is preserved.
                    shift = bitOffset - 3;
                    current &= (byte)~(15 << shift);
                    current |= (byte)((int)nearestColorIndex << shift);
                    bitOffset -= 4;
                }
                buffer[offset] = current;
                count -= run;
                // After the low nibble, bitOffset becomes -1, which wraps it to 7 on the next
                // byte.
                if (bitOffset < 0)
                {
                    bitOffset = 7;
                    offset++;
                }
            }
            this.BufferOffset = offset;
            this.BitOffset = bitOffset;
        }
    }

    private sealed partial class CompressedEncoder : PaletteRowEncoder.TiffDecoderBase
    {
        /// <summary>
        /// Passes 32 bits per sample to the base and takes the ICC profile from the options once,
        /// at construction.
        /// </summary>
        public CompressedEncoder(TiffImageOptions options, int width, int height, int samplesPerPixel, CacheNode cacheNode) : base(options, width, height, samplesPerPixel, 32, cacheNode)
        {
            this.ctsg = options.GetIccProfile();
        }

        /// <summary>
        /// When no profile is set, the bytes come from GetCmykBytes. Otherwise an embedded source
        /// stream is opened for each call and disposed once GetCmykBytesIcc returns. Either way,
        /// the converter decides how many bytes come back; all of them are copied and the offset
        /// advances by that length.
        /// </summary>
        protected override void EncodeScanline(int[] data, int index, int count)
        {
            byte[] bytes;
            if (this.ctsg == null)
            {
                bytes = ColorConverter4.GetCmykBytes(data, index, count);
            }
            else
            {
                using (var sourceProfile = EmbeddedSourceFactory.CreateSecondEmbeddedSource().Stream)
                {
                    bytes = ColorConverter4.GetCmykBytesIcc(data, index, count, sourceProfile, this.ctsg);
                }
            }
            Array.Copy(bytes, 0, this.Buffer, this.BufferOffset, bytes.Length);
            this.BufferOffset += bytes.Length;
        }
    }

    private sealed partial class BackgroundBlendEncoder : YCbCrConverterBase2
    {
        /// <summary>
        /// Composites each pixel over the directory's background colour, then applies the same
        /// table transform and clamping as the lookup encoders. Outputs are written into 6-byte
        /// pixels with a zero after each value.
        /// </summary>
        protected override void EncodeScanline(int[] data, int index, int count)
        {
            int[] table = this.Table;
            int offset;
            byte[] buffer = this.Buffer;
            offset = this.BufferOffset;
            int alpha, red, green, blue, first, second, third, i;
            // The background is read before the loop, one channel per call, so it stays constant
            // for the whole scanline.
            ZenviNor.Color background = this.Directory.GetBackgroundColor();
            int backgroundRed = background.R;
            background = this.Directory.GetBackgroundColor();
            int backgroundGreen = background.G;
            background = this.Directory.GetBackgroundColor();
            int backgroundBlue = background.B;
            for (i = 0; i < count; i++)
            {
                var color = data[index++];
                alpha = color >> 24 & 255;
                red = color >> 16 & 255;
                green = color >> 8 & 255;
                blue = color & 255;
                // This is an integer blend: alpha 0 gives the background and alpha 255 gives the
                // pixel. For example, red 200 at alpha 128 over background 0 gives 25600 / 255 =
                // 100.
                red = (red * alpha + backgroundRed * (255 - alpha)) / 255;
                green = (green * alpha + backgroundGreen * (255 - alpha)) / 255;
                blue = (blue * alpha + backgroundBlue * (255 - alpha)) / 255;
                first = (table[red] + table[green + 256] + table[blue + 512] >> 16);
                second = (table[red + 1536] + table[green + 1792] + table[blue + 2048] >> 16);
                third = (table[red + 768] + table[green + 1024] + table[blue + 1280] >> 16);
                if (first < 0)
                {
                    first = 0;
                }
                else if (first > 255)
                {
                    first = 255;
                }
                if (second < 0)
                {
                    second = 0;
                }
                else if (second > 255)
                {
                    second = 255;
                }
                if (third < 0)
                {
                    third = 0;
                }
                else if (third > 255)
                {
                    third = 255;
                }
                buffer[offset] = (byte)first;
                buffer[offset + 1] = 0;
                buffer[offset + 2] = (byte)second;
                buffer[offset + 3] = 0;
                buffer[offset + 4] = (byte)third;
                buffer[offset + 5] = 0;
                offset += 6;
            }
            this.BufferOffset = offset;
        }
    }

    private sealed partial class Argb32Encoder : PaletteRowEncoder.TiffDecoderBase
    {
        /// <summary>
        /// ctsm is the byte step between pixels. bitsPerSample goes to the base unchanged.
        /// </summary>
        public Argb32Encoder(TiffImageOptions options, int width, int height, int samplesPerPixel, int pixelStep, int bitsPerSample, CacheNode cacheNode) : base(options, width, height, samplesPerPixel, bitsPerSample, cacheNode)
        {
            this.ctsm = pixelStep;
        }

        /// <summary>
        /// Copies red, green, blue and alpha bytes in that order to each pixel position. There is
        /// no premultiplication and no differencing.
        /// </summary>
        protected override void EncodeScanline(int[] data, int index, int count)
        {
            byte[] buffer = this.Buffer;
            int offset = this.BufferOffset;
            for (int i = 0; i < count; i++)
            {
                var color = data[index++];
                byte alpha = (byte)(color >> 24);
                byte red = (byte)(color >> 16);
                byte green = (byte)(color >> 8);
                byte blue = (byte)color;
                buffer[offset] = red;
                buffer[offset + 1] = green;
                buffer[offset + 2] = blue;
                buffer[offset + 3] = alpha;
                offset += this.ctsm;
            }
            this.BufferOffset = offset;
        }
    }

    private sealed partial class DeltaRgbEncoder : PaletteRowEncoder.TiffSampleDecoderBase
    {
        /// <summary>
        /// Writes red, green and blue differences in 3 consecutive bytes per pixel. It shares the
        /// carry fields PixelCarry0, ctsi and PixelCarry2 with DeltaArgbEncoder's layout, and alpha
        /// is not encoded.
        /// </summary>
        protected override void EncodeScanline(int[] data, int index, int count)
        {
            byte[] buffer = this.Buffer;
            int offset = this.BufferOffset;
            byte previousRed = this.PixelCarry0;
            byte previousGreen = this.ctsi;
            byte previousBlue = this.PixelCarry2;
            for (int i = 0; i < count; i++)
            {
                var color = data[index++];
                byte red = (byte)(color >> 16);
                byte green = (byte)(color >> 8);
                byte blue = (byte)color;
                buffer[offset] = (byte)(red - previousRed);
                buffer[offset + 1] = (byte)(green - previousGreen);
                buffer[offset + 2] = (byte)(blue - previousBlue);
                offset += 3;
                previousRed = red;
                previousGreen = green;
                previousBlue = blue;
            }
            this.BufferOffset = offset;
            this.PixelCarry0 = previousRed;
            this.ctsi = previousGreen;
            this.PixelCarry2 = previousBlue;
            // The carries are saved before ResetCarryIfDone is called, as in DeltaArgbEncoder.
            this.ResetCarryIfDone(count);
        }
    }

    private sealed partial class Byte8GrayDecoder : PaletteRowEncoder.TiffDecoderBase
    {
        public Byte8GrayDecoder(TiffImageOptions options, int width, int height, int samplesPerPixel, ZenviNor.IColorPalette palette, CacheNode cacheNode) : base(options, width, height, samplesPerPixel, 8, cacheNode)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923764504));
            }
            this.ctsn = palette;
            this.ctso = new ColorPaletteAdapter(palette);
        }

        /// <summary>
        /// Writes one byte per pixel: the low 8 bits of the nearest palette index, with no
        /// differencing.
        /// </summary>
        protected override void EncodeScanline(int[] data, int index, int count)
        {
            ColorPaletteAdapter adapter = this.ctso;
            byte[] buffer = this.Buffer;
            int offset = this.BufferOffset;
            byte colorIndex;
            for (int i = 0; i < count; i++)
            {
                colorIndex = (byte)adapter.GetNearestColorIndex(data[index++]);
                buffer[offset++] = colorIndex;
            }
            this.BufferOffset = offset;
        }
    }
}
