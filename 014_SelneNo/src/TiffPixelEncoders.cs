/*
 * Holds the encoders that turn rows of 32-bit ARGB pixels (alpha in the top byte, then red, green,
 * blue) into TIFF sample bytes. Each EncodeRow copies buffer and bufferIndex into locals, writes
 * count pixels starting at bufferIndex, and stores the advanced index back, so consecutive calls
 * append to the same buffer. The palette encoders build a PaletteColorHash once in the constructor
 * and map pixels to their nearest indexes. The differencing encoders keep previous samples in
 * fields between calls, and the YCbCr encoders convert colours through the fixed-point YCbCrTable.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

/// <summary>
/// Row encoders that write ARGB pixels into TIFF sample layouts.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal abstract partial class TiffPixelEncoders : TiffEncoderBase
{
    /// <summary>
    /// Writes 16-bit palette indexes.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class IndexedPalette16Encoder : TiffRowEncoder
    {
        /// <summary>
        /// A null palette is rejected up front, and the hash built here is reused for every row.
        /// </summary>
        public IndexedPalette16Encoder(TiffOptions options, int width, int height, int sampleCount, IColorPalette palette, StreamSink sink)
            : base(options, width, height, sampleCount, 16, sink)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(37468070));
            }

            this.palette = palette;
            paletteHash = new PaletteColorHash(palette);
        }

        protected override void EncodeRow(int[] pixels, int offset, int count)
        {
            PaletteColorHash hash = paletteHash;
            byte[] data = buffer;
            int index = bufferIndex;
            for (int i = 0; i < count; i++)
            {
                // Each index is written high byte first; e.g. index 300 becomes 0x01, 0x2C.
                int colorIndex = hash.GetNearestColorIndex(pixels[offset++]);
                data[index++] = (byte)(colorIndex >> 8);
                data[index++] = (byte)colorIndex;
            }

            bufferIndex = index;
        }
    }

    /// <summary>
    /// Writes 8-bit RGBA samples.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class Argb32Encoder : TiffRowEncoder
    {
        /// <summary>
        /// bitsPerSample goes to the base, while samplesPerPixel sets the byte step between pixels
        /// in EncodeRow.
        /// </summary>
        public Argb32Encoder(TiffOptions options, int width, int height, int sampleCount, int samplesPerPixel, int bitsPerSample, StreamSink sink)
            : base(options, width, height, sampleCount, bitsPerSample, sink)
        {
            this.samplesPerPixel = samplesPerPixel;
        }

        /// <summary>
        /// Each channel is pulled out with a shift and a byte cast, which keeps only the low eight
        /// bits.
        /// </summary>
        protected override void EncodeRow(int[] pixels, int offset, int count)
        {
            byte[] data = buffer;
            int index = bufferIndex;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                byte alpha = (byte)(pixel >> 24);
                byte red = (byte)(pixel >> 16);
                byte green = (byte)(pixel >> 8);
                byte blue = (byte)pixel;
                // Samples go out in R, G, B, A order; when samplesPerPixel is above 4, the bytes
                // past the fourth are stepped over without being written.
                data[index] = red;
                data[index + 1] = green;
                data[index + 2] = blue;
                data[index + 3] = alpha;
                index += samplesPerPixel;
            }

            bufferIndex = index;
        }
    }

    /// <summary>
    /// Writes 4-bit palette indexes.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class Palette4BitEncoder : TiffRowEncoder
    {
        public Palette4BitEncoder(TiffOptions options, int width, int height, int sampleCount, IColorPalette palette, StreamSink sink)
            : base(options, width, height, sampleCount, 4, sink)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(37466177));
            }

            this.palette = palette;
            paletteHash = new PaletteColorHash(palette);
        }

        /// <summary>
        /// bit is the highest unused bit of the current byte, 7 or 3, and is kept in bitIndex so
        /// that a half-filled byte carries over to the next call.
        /// </summary>
        protected override void EncodeRow(int[] pixels, int offset, int count)
        {
            PaletteColorHash hash = paletteHash;
            byte[] data = buffer;
            int index = bufferIndex;
            int bit = bitIndex;
            while (count > 0)
            {
                // (bit + 1) >> 2 is the number of nibbles still free: 2 when bit is 7, and 1 when
                // bit is 3.
                int batch = Math.Min(bit + 1 >> 2, count);
                // The byte is read back first, so a high nibble written by an earlier call is
                // kept.
                byte value = buffer[index];
                for (int i = 0; i < batch; i++)
                {
                    int colorIndex = hash.GetNearestColorIndex(pixels[offset++]);
                    // shift is 4 for the high nibble and 0 for the low one, and the nibble is
                    // cleared before the index is ORed in.
                    int shift = bit - 3;
                    value &= (byte)~(15 << shift);
                    value |= (byte)(colorIndex << shift);
                    bit -= 4;
                }

                data[index] = value;
                count -= batch;
                // The byte is complete once bit drops below 0, so the write position moves on and
                // bit starts again at 7.
                if (bit < 0)
                {
                    bit = 7;
                    index++;
                }
            }

            bufferIndex = index;
            bitIndex = bit;
        }
    }

    /// <summary>
    /// Blends pixels with the background colour and writes 16-bit YCbCr samples.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class BackgroundBlendYCbCrEncoder : TiffYCbCrRowEncoder
    {
        protected override void EncodeRow(int[] pixels, int offset, int count)
        {
            int[] table = YCbCrTable;
            byte[] data = buffer;
            int index = bufferIndex;
            // The background colour is read from the options on every call, and its channels fill
            // whatever transparency leaves uncovered.
            int backgroundRed = options.GetBackgroundColor().R;
            int backgroundGreen = options.GetBackgroundColor().G;
            int backgroundBlue = options.GetBackgroundColor().B;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                int alpha = pixel >> 24 & 255;
                int red = pixel >> 16 & 255;
                int green = pixel >> 8 & 255;
                int blue = pixel & 255;
                // Integer blend, truncated; e.g. red 200 at alpha 128 over background red 255
                // gives (25600 + 32385) / 255 = 227.
                red = (red * alpha + backgroundRed * (255 - alpha)) / 255;
                green = (green * alpha + backgroundGreen * (255 - alpha)) / 255;
                blue = (blue * alpha + backgroundBlue * (255 - alpha)) / 255;
                // The table is indexed as nine 256-entry sections of fixed-point terms. Because +
                // binds tighter than >>, the three terms are summed before the shift drops 16
                // fraction bits. The first value uses sections 0 to 2, the second sections 6 to 8,
                // and the third sections 3 to 5.
                int y = table[red] + table[green + 256] + table[blue + 512] >> 16;
                int second = table[red + 1536] + table[green + 1792] + table[blue + 2048] >> 16;
                int third = table[red + 768] + table[green + 1024] + table[blue + 1280] >> 16;
                // Each value is clamped to 0 to 255 because the byte casts below would otherwise
                // wrap it.
                if (y < 0)
                {
                    y = 0;
                }
                else if (y > 255)
                {
                    y = 255;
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

                // Each component is followed by a zero byte, which gives three two-byte samples
                // and six bytes per pixel.
                data[index] = (byte)y;
                data[index + 1] = 0;
                data[index + 2] = (byte)second;
                data[index + 3] = 0;
                data[index + 4] = (byte)third;
                data[index + 5] = 0;
                index += 6;
            }

            bufferIndex = index;
        }
    }

    /// <summary>
    /// Writes RGB samples premultiplied by alpha.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class PremultipliedRgbEncoder : TiffRowEncoder
    {
        protected override void EncodeRow(int[] pixels, int offset, int count)
        {
            byte[] data = buffer;
            int index = bufferIndex;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                // Channels are scaled by alpha / 255 and truncated; e.g. red 200 at alpha 128
                // gives 100. Alpha itself is not written, so each pixel takes three bytes.
                float alpha = (pixel >> 24 & 255) / 255f;
                byte red = (byte)((pixel >> 16 & 255) * alpha);
                byte green = (byte)((pixel >> 8 & 255) * alpha);
                byte blue = (byte)((pixel & 255) * alpha);
                data[index++] = red;
                data[index++] = green;
                data[index++] = blue;
            }

            bufferIndex = index;
        }
    }

    /// <summary>
    /// Writes 16-bit palette index differences.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class DeltaPalette16Encoder : TiffRowEncoder
    {
        public DeltaPalette16Encoder(TiffOptions options, int width, int height, int sampleCount, IColorPalette palette, StreamSink sink)
            : base(options, width, height, sampleCount, 16, sink)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(37466203));
            }

            this.palette = palette;
            paletteHash = new PaletteColorHash(palette);
        }

        protected override void EncodeRow(int[] pixels, int offset, int count)
        {
            PaletteColorHash hash = paletteHash;
            byte[] data = buffer;
            int index = bufferIndex;
            int previous = prevValue;
            // The difference between consecutive indexes is moved into the top bits of a 16-bit
            // word and wrapped by the mask; e.g. with shift 8, index 5 after index 7 gives (-2 <<
            // 8) & 65535 = 0xFE00, written as 0xFE, 0x00.
            int bits = IndexedRowEncoderBase.GetIndexBitCount(hash.EntriesCount);
            int shift = 16 - bits;
            // left counts down from rowLeft, and each time it reaches a multiple of width,
            // previous resets to 0 so the next row's first pixel is differenced against 0; e.g.
            // with width 4 and rowLeft 8, the reset follows the fourth pixel.
            long left = rowLeft;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                int current = hash.GetNearestColorIndex(pixel);
                int delta = ((current - previous) << shift) & 65535;
                data[index++] = (byte)(delta >> 8);
                data[index++] = (byte)delta;
                left--;
                if (left % width == 0L)
                {
                    previous = 0;
                }
                else
                {
                    previous = current;
                }
            }

            bufferIndex = index;
            // prevValue carries the last index into the next call unless a row has just ended.
            prevValue = previous;
        }
    }

    /// <summary>
    /// Writes 8-bit palette indexes.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class Palette8Encoder : TiffRowEncoder
    {
        public Palette8Encoder(TiffOptions options, int width, int height, int sampleCount, IColorPalette palette, StreamSink sink)
            : base(options, width, height, sampleCount, 8, sink)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(37466234));
            }

            this.palette = palette;
            paletteHash = new PaletteColorHash(palette);
        }

        protected override void EncodeRow(int[] pixels, int offset, int count)
        {
            PaletteColorHash hash = paletteHash;
            byte[] data = buffer;
            int index = bufferIndex;
            for (int i = 0; i < count; i++)
            {
                // One byte per pixel; the cast keeps only the low eight bits of the index.
                byte colorIndex = (byte)hash.GetNearestColorIndex(pixels[offset++]);
                data[index++] = colorIndex;
            }

            bufferIndex = index;
        }
    }

    /// <summary>
    /// Writes YCbCr sample differences between neighbouring pixels.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class YCbCrPredictiveEncoder : TiffYCbCrRowEncoder
    {
        /// <summary>
        /// rowLeft starts at one full row of width pixels.
        /// </summary>
        public YCbCrPredictiveEncoder(int width, int height, int sampleCount, TiffOptions options, StreamSink sink)
            : base(width, height, 1, sampleCount, options, sink)
        {
            rowLeft = width;
        }

        protected override void EncodeRow(int[] pixels, int offset, int count)
        {
            int[] table = YCbCrTable;
            byte[] data = buffer;
            int index = bufferIndex;
            // The previous Y and the two other components carry across calls in oldY, oldCb and
            // oldCr.
            byte previousY = oldY;
            byte previousCb = oldCb;
            byte previousCr = oldCr;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                byte red = (byte)(pixel >> 16);
                byte green = (byte)(pixel >> 8);
                byte blue = (byte)pixel;
                int y = table[red] + table[green + 256] + table[blue + 512] >> 16;
                int second = table[red + 1536] + table[green + 1792] + table[blue + 2048] >> 16;
                int third = table[red + 768] + table[green + 1024] + table[blue + 1280] >> 16;
                if (y < 0)
                {
                    y = 0;
                }
                else if (y > 255)
                {
                    y = 255;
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

                // Differences wrap modulo 256; e.g. Y 5 after Y 250 is stored as (byte)(5 - 250) =
                // 11, and adding 11 to 250 wraps back to 5.
                data[index++] = (byte)((byte)y - previousY);
                data[index++] = (byte)((byte)second - previousCb);
                data[index++] = (byte)((byte)third - previousCr);
                previousY = (byte)y;
                previousCb = (byte)second;
                previousCr = (byte)third;
            }

            bufferIndex = index;
            // When this call uses up the rest of the row, the saved values reset to 0 so the next
            // row starts from zero; otherwise the last values carry over.
            if (rowLeft - count == 0L)
            {
                oldY = 0;
                oldCb = 0;
                oldCr = 0;
                return;
            }

            oldY = previousY;
            oldCb = previousCb;
            oldCr = previousCr;
        }
    }

    /// <summary>
    /// Writes 16-bit palette indexes shifted to the high bits.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class ShiftedPalette16Encoder : TiffRowEncoder
    {
        public ShiftedPalette16Encoder(TiffOptions options, int width, int height, int sampleCount, IColorPalette palette, StreamSink sink)
            : base(options, width, height, sampleCount, 16, sink)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(37468077));
            }

            this.palette = palette;
            paletteHash = new PaletteColorHash(palette);
        }

        protected override void EncodeRow(int[] pixels, int offset, int count)
        {
            PaletteColorHash hash = paletteHash;
            byte[] data = buffer;
            int index = bufferIndex;
            // shift moves the index into the top bits of a 16-bit word; e.g. if GetIndexBitCount
            // gives 4, shift is 12 and index 3 becomes 0x3000, written as 0x30, 0x00.
            int bits = IndexedRowEncoderBase.GetIndexBitCount(hash.EntriesCount);
            int shift = 16 - bits;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                int value = (hash.GetNearestColorIndex(pixel) << shift) & 65535;
                data[index++] = (byte)(value >> 8);
                data[index++] = (byte)value;
            }

            bufferIndex = index;
        }
    }

    /// <summary>
    /// Writes RGB sample differences between neighbouring pixels.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class DeltaRgbEncoder : ColorDeltaRowEncoderBase
    {
        protected override void EncodeRow(int[] pixels, int offset, int count)
        {
            byte[] data = buffer;
            int index = bufferIndex;
            // The previous channels come from oldR, oldG and oldB, so a row split over several
            // calls keeps differencing from the last pixel written.
            int previousRed = oldR;
            int previousGreen = oldG;
            int previousBlue = oldB;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                int red = pixel >> 16 & 255;
                int green = pixel >> 8 & 255;
                int blue = pixel & 255;
                // The byte cast wraps negative differences; e.g. red 10 after red 20 is stored as
                // 246.
                data[index] = (byte)(red - previousRed);
                data[index + 1] = (byte)(green - previousGreen);
                data[index + 2] = (byte)(blue - previousBlue);
                index += 3;
                previousRed = red;
                previousGreen = green;
                previousBlue = blue;
            }

            bufferIndex = index;
            oldR = (byte)previousRed;
            oldG = (byte)previousGreen;
            oldB = (byte)previousBlue;
            ConsumePixels(count);
        }
    }

    /// <summary>
    /// Writes 8-bit YCbCr samples.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class YCbCrEncoder : TiffYCbCrRowEncoder
    {
        protected override void EncodeRow(int[] pixels, int offset, int count)
        {
            int[] table = YCbCrTable;
            byte[] data = buffer;
            int index = bufferIndex;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                // The byte casts keep each channel between 0 and 255 so it can index its table
                // section.
                int red = (byte)(pixel >> 16);
                int green = (byte)(pixel >> 8);
                int blue = (byte)pixel;
                int y = table[red] + table[green + 256] + table[blue + 512] >> 16;
                int second = table[red + 1536] + table[green + 1792] + table[blue + 2048] >> 16;
                int third = table[red + 768] + table[green + 1024] + table[blue + 1280] >> 16;
                if (y < 0)
                {
                    y = 0;
                }
                else if (y > 255)
                {
                    y = 255;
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

                // Three bytes per pixel, in the order the values were computed.
                data[index++] = (byte)y;
                data[index++] = (byte)second;
                data[index++] = (byte)third;
            }

            bufferIndex = index;
        }
    }

    /// <summary>
    /// Writes RGBA sample differences between neighbouring pixels.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class DeltaRgbaEncoder : ColorDeltaRowEncoderBase
    {
        /// <summary>
        /// samplesPerPixel sets the byte step between pixels, and the base gets no bits-per-sample
        /// argument here.
        /// </summary>
        public DeltaRgbaEncoder(TiffOptions options, int width, int height, int sampleCount, int samplesPerPixel, StreamSink sink)
            : base(options, width, height, sampleCount, sink)
        {
            this.samplesPerPixel = samplesPerPixel;
        }

        protected override void EncodeRow(int[] pixels, int offset, int count)
        {
            byte[] data = buffer;
            int index = bufferIndex;
            byte previousRed = oldR;
            byte previousGreen = oldG;
            byte previousBlue = oldB;
            byte previousAlpha = oldA;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                byte alpha = (byte)(pixel >> 24);
                byte red = (byte)(pixel >> 16);
                byte green = (byte)(pixel >> 8);
                byte blue = (byte)pixel;
                // These are the same wrapping differences as in the RGB version, with alpha as a
                // fourth channel; stepping by samplesPerPixel leaves any bytes past the fourth
                // untouched.
                data[index] = (byte)(red - previousRed);
                data[index + 1] = (byte)(green - previousGreen);
                data[index + 2] = (byte)(blue - previousBlue);
                data[index + 3] = (byte)(alpha - previousAlpha);
                index += samplesPerPixel;
                previousAlpha = alpha;
                previousRed = red;
                previousGreen = green;
                previousBlue = blue;
            }

            bufferIndex = index;
            oldR = previousRed;
            oldG = previousGreen;
            oldB = previousBlue;
            oldA = previousAlpha;
            ConsumePixels(count);
        }
    }

    /// <summary>
    /// Writes a 16-bit palette index followed by alpha and an opaque extra sample.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class Palette32BitEncoder : TiffRowEncoder
    {
        public Palette32BitEncoder(TiffOptions options, int width, int height, int sampleCount, IColorPalette palette, StreamSink sink)
            : base(options, width, height, sampleCount, 32, sink)
        {
            paletteHash = new PaletteColorHash(palette);
        }

        protected override void EncodeRow(int[] pixels, int offset, int count)
        {
            PaletteColorHash hash = paletteHash;
            byte[] data = buffer;
            int index = bufferIndex;
            int bits = IndexedRowEncoderBase.GetIndexBitCount(hash.EntriesCount);
            int shift = 16 - bits;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                // The lookup forces alpha to 255, so the palette match ignores transparency, and
                // the index is placed in the top bits of a 16-bit word as in the shifted encoder.
                int value = (hash.GetNearestColorIndex(-16777216 | pixel) << shift) & 65535;
                // pixel >> 24 is an arithmetic shift and is negative for alpha 128 or more, but
                // the byte cast below keeps only the low eight bits, so the stored byte equals the
                // alpha.
                int alpha = pixel >> 24;
                data[index++] = (byte)(value >> 8);
                data[index++] = (byte)value;
                data[index++] = (byte)alpha;
                // Each pixel ends with a constant 255, making four bytes per pixel.
                data[index++] = 255;
            }

            bufferIndex = index;
        }
    }

    /// <summary>
    /// Writes 8-bit palette index differences.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class DeltaPalette8Encoder : TiffRowEncoder
    {
        /// <summary>
        /// This encoder passes 1 as the sample count and 8 bits to the base.
        /// </summary>
        public DeltaPalette8Encoder(TiffOptions options, int width, int height, IColorPalette palette, StreamSink sink)
            : base(options, width, height, 1, 8, sink)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(37466223));
            }

            this.palette = palette;
            paletteHash = new PaletteColorHash(palette);
        }

        protected override void EncodeRow(int[] pixels, int offset, int count)
        {
            PaletteColorHash hash = paletteHash;
            byte[] data = buffer;
            int index = bufferIndex;
            byte previous = previousByte;
            for (int i = 0; i < count; i++)
            {
                byte current = (byte)hash.GetNearestColorIndex(pixels[offset++]);
                // Byte differences wrap modulo 256; e.g. index 3 after index 10 is stored as 249.
                data[index++] = (byte)(current - previous);
                previous = current;
            }

            bufferIndex = index;
            // Once this call finishes the row, previousByte resets to 0 so the next row is
            // differenced from 0.
            if (rowLeft - count == 0L)
            {
                previousByte = 0;
                return;
            }

            previousByte = previous;
        }
    }

    /// <summary>
    /// Writes 1-bit palette indexes.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class PaletteBitEncoder : TiffRowEncoder
    {
        public PaletteBitEncoder(TiffOptions options, int width, int height, int sampleCount, IColorPalette palette, StreamSink sink)
            : base(options, width, height, sampleCount, 1, sink)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(37466188));
            }

            this.palette = palette;
            paletteHash = new PaletteColorHash(palette);
        }

        protected override unsafe void EncodeRow(int[] pixels, int offset, int count)
        {
            PaletteColorHash hash = paletteHash;
            // lookup is taken once from the hash and is called only for pixel values not yet in
            // the cache.
            var lookup = hash.NearestColorIndexLookup;
            byte[] data = buffer;
            int index = bufferIndex;
            int bit = bitIndex;
            // The cache lasts for one call only and saves repeated nearest-colour lookups for
            // pixels that share a value.
            var cache = new Dictionary<int, int>();
            int colorIndex;
            // The lambda captures count, offset, index and bit and changes them in place, so their
            // final values are seen after the call and saved to bufferIndex and bitIndex.
            TiffPaletteSorter.PinAndInvoke(pixels, (int[])null, (source, unused) =>
            {
                while (count > 0)
                {
                    // batch fills the bits still free in the current byte, at most bit + 1, and
                    // the byte is read back first so bits set by an earlier call survive.
                    int batch = Math.Min(bit + 1, count);
                    byte value = data[index];
                    for (int i = 0; i < batch; i++)
                    {
                        int pixel = source[offset++];
                        if (!cache.TryGetValue(pixel, out colorIndex))
                        {
                            colorIndex = lookup(pixel);
                            cache.Add(pixel, colorIndex);
                        }

                        // mask selects position bit, from 7 for the most significant bit down to
                        // 0.
                        byte mask = (byte)(1 << bit);
                        // Only index 1 sets the bit, and any other index clears it.
                        if (colorIndex == 1)
                        {
                            value |= mask;
                        }
                        else
                        {
                            value &= (byte)~mask;
                        }

                        bit--;
                    }

                    data[index] = value;
                    count -= batch;
                    // After bit 0 is filled the byte is complete, so writing moves on to the next
                    // byte, starting at bit 7.
                    if (bit < 0)
                    {
                        bit = 7;
                        index++;
                    }
                }
            });
            bufferIndex = index;
            bitIndex = bit;
        }
    }
}
