/*
 * Converts runs of packed 32-bit ARGB pixels, given either as an int array or a PixelSpan, into
 * the byte layout of one TIFF sample format, with one nested encoder per layout: palette indices
 * at 1, 4, 8 or 16 bits, a palette index plus alpha, 8- or 16-bit-per-sample RGB and RGBA, YCbCr
 * taken from a lookup table, and horizontal-difference forms of several of these. Each encoder
 * overrides both WriteRow overloads with the same body, reads numPixels pixels starting at
 * firstPixel, and appends bytes to the inherited buffer at bufferIndex. Each method copies the
 * fields it uses into locals, loops, then stores the advanced index and any carried state back, so
 * a row can arrive over several calls and still be written contiguously. The difference encoders
 * keep the previous sample in fields between calls; where they reset it to zero, the next stored
 * difference equals that sample's own value.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageOptions;
using SelneNo.FileFormats.Tiff.Enums;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal abstract partial class PixelEncoder : IPixelWriter
{
    /// <summary>
    /// Writes one byte per pixel holding the index of the nearest palette colour, with 8 bits per
    /// pixel declared to the base.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class PaletteIndex8Encoder : BufferedEncoderBase
    {
        /// <summary>
        /// The base constructor runs before the null check, so a null palette throws only after
        /// base construction has finished.
        /// </summary>
        public PaletteIndex8Encoder(TiffOptions options, int width, int height, int sampleCount, IColorPalette palette, EncoderContext context)
            : base(options, width, height, sampleCount, 8, context)
        {
            if (palette is null)
            {
                throw new ArgumentNullException(nameof(palette));
            }

            this.palette = palette;
            // The matcher is built once per encoder, and every WriteRow call below reuses it
            // rather than searching the palette again.
            paletteHash = new NearestColorMatcher(palette);
        }

#pragma warning disable 1591
        /// <summary>
        /// Each pixel becomes exactly one byte, so bufferIndex advances by numPixels and the buffer
        /// needs that much room left past its current position.
        /// </summary>
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            var ph = this.paletteHash;
            var buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            for (int i = 0; i < numPixels; i++)
            {
                // The cast keeps only the low 8 bits of the index, so the stored byte equals the
                // index only for indices 0 to 255; for example, index 260 would be stored as 4.
                byte idx = (byte)ph.GetNearestColorIndex(rawRowData[firstPixel++]);
                buffer[bufferIndex++] = idx;
            }
            // The local index is stored back so that the next call, which may continue the same
            // row, appends right after these bytes.
            this.bufferIndex = bufferIndex;
        }

        /// <summary>
        /// Same mapping as the int[] overload, with pixels read by index from a PixelSpan instead.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            var ph = this.paletteHash;
            var buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            for (int i = 0; i < numPixels; i++)
            {
                byte idx = (byte)ph.GetNearestColorIndex(rawRowData[firstPixel++]);
                buffer[bufferIndex++] = idx;
            }
            this.bufferIndex = bufferIndex;
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Writes each nearest palette index as a two-byte big-endian value, with 16 bits per pixel
    /// declared to the base; the index is not shifted, unlike Palette16Encoder.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class PaletteIndex16Encoder : BufferedEncoderBase
    {
        /// <summary>
        /// Palette is validated after the base constructor has run and is kept both in the palette
        /// field and in the matcher.
        /// </summary>
        public PaletteIndex16Encoder(TiffOptions options, int width, int height, int sampleCount, IColorPalette palette, EncoderContext context)
            : base(options, width, height, sampleCount, 16, context)
        {
            if (palette is null)
            {
                throw new ArgumentNullException(nameof(palette));
            }

            this.palette = palette;
            paletteHash = new NearestColorMatcher(palette);
        }

#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            var ph = this.paletteHash;
            var buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            for (int i = 0; i < numPixels; i++)
            {
                // The full int index is kept and split into two bytes below, so any index up to
                // 65535 round-trips exactly.
                int idx = ph.GetNearestColorIndex(rawRowData[firstPixel++]);
                // High byte first: index 300 (0x012C) becomes the bytes 0x01 then 0x2C.
                buffer[bufferIndex++] = (byte)(idx >> 8);
                buffer[bufferIndex++] = (byte)idx;
            }
            this.bufferIndex = bufferIndex;
        }

        /// <summary>
        /// Same two-byte big-endian index output as the int[] overload, read from a PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            var ph = this.paletteHash;
            var buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            for (int i = 0; i < numPixels; i++)
            {
                int idx = ph.GetNearestColorIndex(rawRowData[firstPixel++]);
                buffer[bufferIndex++] = (byte)(idx >> 8);
                buffer[bufferIndex++] = (byte)idx;
            }
            this.bufferIndex = bufferIndex;
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Writes four bytes per pixel: a 16-bit palette index shifted into the high bits, the pixel's
    /// alpha, and a constant 255.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class PaletteArgb32Encoder : BufferedEncoderBase
    {
        /// <summary>
        /// Unlike the sibling palette encoders, no null check is made here and only the matcher is
        /// built; the palette field is not assigned.
        /// </summary>
        public PaletteArgb32Encoder(TiffOptions options, int width, int height, int sampleCount, IColorPalette palette, EncoderContext context)
            : base(options, width, height, sampleCount, 32, context)
        {
            paletteHash = new NearestColorMatcher(palette);
        }

#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            var ph = this.paletteHash;
            var buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            // The shift is recomputed on every call from the matcher's entry count; it left-aligns
            // the index within 16 bits.
            int paletteBits = GetBitCount(ph.EntriesCount);
            int shift = 16 - paletteBits;
            for (int i = 0; i < numPixels; i++)
            {
                int p = rawRowData[firstPixel++];
                // The alpha byte is forced to 0xFF before matching, so colour matching ignores the
                // pixel's own transparency; the shifted index is then masked to 16 bits, so bits
                // pushed past bit 15 are dropped.
                int idx = (ph.GetNearestColorIndex(p | unchecked((int)0xff000000)) << shift) & 0xffff;
                // The shift is arithmetic and sign-extends, but only the low byte is stored below,
                // and that byte is exactly the original alpha.
                int a = p >> 24;
                buffer[bufferIndex++] = (byte)(idx >> 8);
                buffer[bufferIndex++] = (byte)idx;

                // The true alpha is stored as the third byte, separately from the opaque colour
                // used for matching.
                buffer[bufferIndex++] = (byte)a;
                // The fourth byte is always 255, whatever the pixel holds.
                buffer[bufferIndex++] = 255;
            }

            this.bufferIndex = bufferIndex;
        }

        /// <summary>
        /// Same index-plus-alpha layout as the int[] overload, read from a PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            var ph = this.paletteHash;
            var buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            int paletteBits = GetBitCount(ph.EntriesCount);
            int shift = 16 - paletteBits;
            for (int i = 0; i < numPixels; i++)
            {
                int p = rawRowData[firstPixel++];
                int idx = (ph.GetNearestColorIndex(p | unchecked((int)0xff000000)) << shift) & 0xffff;
                int a = p >> 24;
                buffer[bufferIndex++] = (byte)(idx >> 8);
                buffer[bufferIndex++] = (byte)idx;

                buffer[bufferIndex++] = (byte)a;
                buffer[bufferIndex++] = 255;
            }

            this.bufferIndex = bufferIndex;
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Widens 8-bit RGB to six bytes per pixel; each channel occupies a two-byte slot with the
    /// channel value in the first byte and zero in the second, and alpha is discarded.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class Rgb48Encoder : BufferedEncoderBase
    {
#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            byte[] buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            for (int i = 0; i < numPixels; i++)
            {
                // The top byte of the packed pixel, its alpha, is never read here.
                int p = rawRowData[firstPixel++];
                int r = (p >> 16) & 0xff;
                int g = (p >> 8) & 0xff;
                int b = (p) & 0xff;
#pragma warning disable 0618
                // The value goes in the first byte of each slot and zero in the second; channel
                // 200 becomes the pair 200, 0.
                buffer[bufferIndex] = (byte)r;
                buffer[bufferIndex + 1] = 0;
                buffer[bufferIndex + 2] = (byte)g;
                buffer[bufferIndex + 3] = 0;
                buffer[bufferIndex + 4] = (byte)b;
                buffer[bufferIndex + 5] = 0;
#pragma warning restore 0618
                // Six bytes per pixel, so after n pixels bufferIndex has moved by 6n.
                bufferIndex += 6;
            }

            this.bufferIndex = bufferIndex;
        }

        /// <summary>
        /// Same six-byte RGB layout as the int[] overload, read from a PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            byte[] buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            for (int i = 0; i < numPixels; i++)
            {
                int p = rawRowData[firstPixel++];
                int r = (p >> 16) & 0xff;
                int g = (p >> 8) & 0xff;
                int b = (p) & 0xff;
#pragma warning disable 0618
                buffer[bufferIndex] = (byte)r;
                buffer[bufferIndex + 1] = 0;
                buffer[bufferIndex + 2] = (byte)g;
                buffer[bufferIndex + 3] = 0;
                buffer[bufferIndex + 4] = (byte)b;
                buffer[bufferIndex + 5] = 0;
#pragma warning restore 0618
                bufferIndex += 6;
            }

            this.bufferIndex = bufferIndex;
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Writes RGBA as four two-byte slots per pixel, the 8-bit value in the first byte of each slot
    /// and zero in the second, optionally premultiplying colour by alpha.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class Rgba64Encoder : BufferedEncoderBase
    {
        /// <summary>
        /// samplesPerPixel is stored because it sets the per-pixel stride; bitsPerPixel is passed
        /// through to the base unchanged.
        /// </summary>
        public Rgba64Encoder(TiffOptions options, int width, int height, int sampleCount, int samplesPerPixel, int bitsPerPixel, EncoderContext context)
            : base(options, width, height, sampleCount, bitsPerPixel, context)
        {
            this.samplesPerPixel = samplesPerPixel;
            // Premultiplication is chosen once at construction from the options' alpha storage
            // mode and not re-checked per row.
            premultiplyAlpha = this.options.AlphaStorage == TiffAlphaStorage.Associated;
        }

#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            int bufferIndex = this.bufferIndex;
            byte[] buffer = this.buffer;
            // The stride is two bytes per sample, so with 4 samples each pixel advances 8 bytes;
            // with more samples, the bytes past the eighth are not written by this method.
            int skip = this.samplesPerPixel * 2;
            for (int i = 0; i < numPixels; i++)
            {
                int p = rawRowData[firstPixel++];
                byte a = unchecked((byte)(p >> 24));
                byte r = unchecked((byte)(p >> 16));
                byte g = unchecked((byte)(p >> 8));
                byte b = unchecked((byte)(p));
                // Only when alpha is stored associated do the colour channels get scaled.
                if (premultiplyAlpha)
                {
                    // Integer division truncates: r = 200 with a = 128 gives 25600 / 255 = 100;
                    // with a = 255 the value is unchanged, and with a = 0 it becomes 0.
                    r = unchecked((byte)((r * a) / 255));
                    g = unchecked((byte)((g * a) / 255));
                    b = unchecked((byte)((b * a) / 255));
                }
#pragma warning disable 618
                // Alpha goes last, in the fourth slot, and is never premultiplied.
                buffer[bufferIndex] = r;
                buffer[bufferIndex + 1] = 0;
                buffer[bufferIndex + 2] = g;
                buffer[bufferIndex + 3] = 0;
                buffer[bufferIndex + 4] = b;
                buffer[bufferIndex + 5] = 0;
                buffer[bufferIndex + 6] = a;
                buffer[bufferIndex + 7] = 0;
#pragma warning restore 618
                // The index advances by the full stride, not by the 8 bytes just written.
                bufferIndex += skip;
            }

            this.bufferIndex = bufferIndex;
        }

        /// <summary>
        /// Same RGBA slot layout and premultiply rule as the int[] overload, read from a PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            int bufferIndex = this.bufferIndex;
            byte[] buffer = this.buffer;
            int skip = this.samplesPerPixel * 2;
            for (int i = 0; i < numPixels; i++)
            {
                int p = rawRowData[firstPixel++];
                byte a = unchecked((byte)(p >> 24));
                byte r = unchecked((byte)(p >> 16));
                byte g = unchecked((byte)(p >> 8));
                byte b = unchecked((byte)(p));
                if (premultiplyAlpha)
                {
                    r = unchecked((byte)((r * a) / 255));
                    g = unchecked((byte)((g * a) / 255));
                    b = unchecked((byte)((b * a) / 255));
                }
#pragma warning disable 618
                buffer[bufferIndex] = r;
                buffer[bufferIndex + 1] = 0;
                buffer[bufferIndex + 2] = g;
                buffer[bufferIndex + 3] = 0;
                buffer[bufferIndex + 4] = b;
                buffer[bufferIndex + 5] = 0;
                buffer[bufferIndex + 6] = a;
                buffer[bufferIndex + 7] = 0;
#pragma warning restore 618
                bufferIndex += skip;
            }

            this.bufferIndex = bufferIndex;
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Writes one byte per pixel holding the nearest palette index minus the previous pixel's
    /// index, modulo 256.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class PaletteDeltaEncoder : BufferedEncoderBase
    {
        /// <summary>
        /// Sample count 1 and 8 bits per pixel are fixed here and are not taken from the caller.
        /// </summary>
        public PaletteDeltaEncoder(TiffOptions options, int width, int height, IColorPalette palette, EncoderContext context)
            : base(options, width, height, 1, 8, context)
        {
            if (palette is null)
            {
                throw new ArgumentNullException(nameof(palette));
            }

            this.palette = palette;
            paletteHash = new NearestColorMatcher(palette);
        }

#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            NearestColorMatcher ph = this.paletteHash;
            var buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            // The previous index carries over from the last call, so a row split across calls
            // differences continuously across the split.
            byte prev = this.previousByte;
            for (int i = 0; i < numPixels; i++)
            {
                byte idx = (byte)ph.GetNearestColorIndex(rawRowData[firstPixel++]);
                // The difference wraps modulo 256: index 2 after index 250 stores (byte)(2 - 250)
                // = 8, and a decoder adding 250 + 8 modulo 256 gets back 2.
                buffer[bufferIndex++] = unchecked((byte)(idx - prev));
                prev = idx;
            }

            this.bufferIndex = bufferIndex;
            // When this call's pixel count equals rowLeft, the carried index is cleared to zero,
            // so the next call's first pixel is stored as its raw index; otherwise the last index
            // is kept.
            this.previousByte = this.rowLeft - numPixels == 0 ? (byte)0 : prev;
        }

        /// <summary>
        /// Same wrapping difference and end-of-row reset as the int[] overload, read from a
        /// PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            NearestColorMatcher ph = this.paletteHash;
            var buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            byte prev = this.previousByte;
            for (int i = 0; i < numPixels; i++)
            {
                byte idx = (byte)ph.GetNearestColorIndex(rawRowData[firstPixel++]);
                buffer[bufferIndex++] = unchecked((byte)(idx - prev));
                prev = idx;
            }

            this.bufferIndex = bufferIndex;
            this.previousByte = this.rowLeft - numPixels == 0 ? (byte)0 : prev;
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Stores per-channel horizontal differences of 8-bit RGB, each difference in the first byte of
    /// a two-byte slot, six bytes per pixel, with alpha discarded.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class Rgb24DeltaEncoder : BufferedEncoderBase
    {
#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            byte[] buf = this.buffer;
            int i = this.bufferIndex;
            int prevR = this.prevR;
            int prevG = this.prevG;
            int prevB = this.prevB;
            // A local copy of rowLeft is counted down one per pixel to detect row boundaries; it
            // is not written back to rowLeft by this method.
            long row = rowLeft;
            for (int k = 0; k < numPixels; k++)
            {
                int argb = rawRowData[firstPixel++];
                int r = (argb >> 16) & 255;
                int g = (argb >> 8) & 255;
                int b = (argb & 255);
                // The channel difference is taken in int and then cast, so it wraps modulo 256: 10
                // after 250 stores 16.
                int diff = r - prevR;
                buf[i] = unchecked((byte)diff);
#pragma warning disable 618
                buf[i + 1] = 0;
#pragma warning restore 618
                diff = g - prevG;
                buf[i + 2] = unchecked((byte)diff);
#pragma warning disable 618
                buf[i + 3] = 0;
#pragma warning restore 618
                diff = b - prevB;
                buf[i + 4] = unchecked((byte)diff);
#pragma warning disable 618
                buf[i + 5] = 0;
#pragma warning restore 618
                i += 6;

                // The counter is decremented before the test, so the reset follows the pixel that
                // brings it to a multiple of width.
                row--;
                // With width 4 and rowLeft 8, the fourth pixel drops the counter to 4, so the
                // fifth pixel is differenced against zero and stored as its raw value.
                if (row % width == 0)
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
            // The previous channel values are stored back so a row continued in the next call
            // keeps differencing from where this one stopped.
            this.bufferIndex = i;
            this.prevR = prevR;
            this.prevG = prevG;
            this.prevB = prevB;
        }

        /// <summary>
        /// Same six-byte difference layout and row-boundary reset as the int[] overload, read from
        /// a PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            byte[] buf = this.buffer;
            int i = this.bufferIndex;
            int prevR = this.prevR;
            int prevG = this.prevG;
            int prevB = this.prevB;
            long row = rowLeft;
            for (int k = 0; k < numPixels; k++)
            {
                int argb = rawRowData[firstPixel++];
                int r = (argb >> 16) & 255;
                int g = (argb >> 8) & 255;
                int b = (argb & 255);
                int diff = r - prevR;
                buf[i] = unchecked((byte)diff);
#pragma warning disable 618
                buf[i + 1] = 0;
#pragma warning restore 618
                diff = g - prevG;
                buf[i + 2] = unchecked((byte)diff);
#pragma warning disable 618
                buf[i + 3] = 0;
#pragma warning restore 618
                diff = b - prevB;
                buf[i + 4] = unchecked((byte)diff);
#pragma warning disable 618
                buf[i + 5] = 0;
#pragma warning restore 618
                i += 6;

                row--;
                if (row % width == 0)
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
            this.bufferIndex = i;
            this.prevR = prevR;
            this.prevG = prevG;
            this.prevB = prevB;
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Reorders packed ARGB into one byte each of R, G, B and A, stepping samplesPerPixel bytes per
    /// pixel.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class Argb32Encoder : BufferedEncoderBase
    {
        /// <summary>
        /// The stride is stored from samplesPerPixel; bitsPerPixel goes to the base unchanged.
        /// </summary>
        public Argb32Encoder(TiffOptions options, int width, int height, int sampleCount, int samplesPerPixel, int bitsPerPixel, EncoderContext context)
            : base(options, width, height, sampleCount, bitsPerPixel, context)
        {
            this.samplesPerPixel = samplesPerPixel;
        }

#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            byte[] buf = this.buffer;
            int i = this.bufferIndex;

            for (int k = 0; k < numPixels; k++)
            {
                int argb = rawRowData[firstPixel++];
                var r = unchecked((byte)(argb >> 16));
                var g = unchecked((byte)(argb >> 8));
                var b = unchecked((byte)argb);

                // Output order is R, G, B, then alpha, unlike the packed int, which holds alpha in
                // its top byte.
                buf[i] = r;
                buf[i + 1] = g;
                buf[i + 2] = b;
                buf[i + 3] = unchecked((byte)(argb >> 24));

                // The index advances by samplesPerPixel bytes, one byte per sample; with a stride
                // above 4 the extra bytes are left as they were, and a stride below 4 would
                // overlap the next pixel's bytes.
                i += samplesPerPixel;
            }

            this.bufferIndex = i;
        }

        /// <summary>
        /// Same RGBA byte order and stride as the int[] overload, read from a PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            byte[] buf = this.buffer;
            int i = this.bufferIndex;

            for (int k = 0; k < numPixels; k++)
            {
                int argb = rawRowData[firstPixel++];
                var r = unchecked((byte)(argb >> 16));
                var g = unchecked((byte)(argb >> 8));
                var b = unchecked((byte)argb);

                buf[i] = r;
                buf[i + 1] = g;
                buf[i + 2] = b;
                buf[i + 3] = unchecked((byte)(argb >> 24));

                i += samplesPerPixel;
            }

            this.bufferIndex = i;
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Converts RGB to three table-derived bytes per pixel and stores each as the wrapping
    /// difference from the previous pixel's value.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class YCbCrDeltaEncoder : YCbCrEncoderBase
    {
        /// <summary>
        /// Sample count 1 is fixed when calling the base; the other arguments are passed through.
        /// </summary>
        public YCbCrDeltaEncoder(int width, int height, int bitsPerPixel, TiffOptions options, EncoderContext context)
            : base(width, height, 1, bitsPerPixel, options, context)
        {
            // rowLeft is set after the base constructor, so this value replaces whatever the base
            // set.
            rowLeft = width;
        }

#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            // The table is laid out as nine sections of 256 entries, one per channel and output
            // pair; an entry is read at channel value plus 256 times its section.
            int[] yCbCrtable = YCbCrTable;
            int bufferIndex = this.bufferIndex;
            var buffer = this.buffer;
            int red, green, blue;
            byte prevY = this.oldY;
            byte prevCb = this.oldCb;
            byte prevCr = this.oldCr;
            for (int i = 0; i < numPixels; i++)
            {
                int rgb = rawRowData[firstPixel++];
                byte valR = unchecked((byte)((rgb >> 16) & 0xFF));
                byte valG = unchecked((byte)((rgb >> 8) & 0xFF));
                byte valB = unchecked((byte)((rgb) & 0xFF));

                // Each output sums three table entries and drops 16 bits, so the entries act as
                // fixed-point values with 16 fractional bits; the first output uses sections 0 to
                // 2, the second 6 to 8 and the third 3 to 5, despite the local names.
                red = (yCbCrtable[valR] + yCbCrtable[valG + 256] + yCbCrtable[valB + 512]) >> 16;
                green = (yCbCrtable[valR + 256 * 6] + yCbCrtable[valG + 256 * 7] + yCbCrtable[valB + 256 * 8]) >> 16;
                blue = (yCbCrtable[valR + 256 * 3] + yCbCrtable[valG + 256 * 4] + yCbCrtable[valB + 256 * 5]) >> 16;

                // Sums outside 0 to 255 are clamped before the byte casts below, so the casts
                // never wrap.
                if (red < 0) red = 0; else if (red > 255) red = 255;
                if (green < 0) green = 0; else if (green > 255) green = 255;
                if (blue < 0) blue = 0; else if (blue > 255) blue = 255;

                // Each difference wraps modulo 256, like the palette difference encoder: value 3
                // after 250 is stored as 9.
                buffer[bufferIndex++] = unchecked((byte)((byte)red - prevY));
                buffer[bufferIndex++] = unchecked((byte)((byte)green - prevCb));
                buffer[bufferIndex++] = unchecked((byte)((byte)blue - prevCr));

                // The current clamped values become the reference for the next pixel in this row.
                prevY = unchecked((byte)red);
                prevCb = unchecked((byte)green);
                prevCr = unchecked((byte)blue);
            }

            this.bufferIndex = bufferIndex;

            // As in PaletteDeltaEncoder, a call whose pixel count equals rowLeft clears the
            // carried values, so the next row starts differencing from zero.
            if (rowLeft - numPixels == 0)
            {
                this.oldY = 0;
                this.oldCb = 0;
                this.oldCr = 0;
            }
            else
            {
                this.oldY = prevY;
                this.oldCb = prevCb;
                this.oldCr = prevCr;
            }
        }

        /// <summary>
        /// Same table conversion, clamping and difference rules as the int[] overload, read from a
        /// PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            int[] yCbCrtable = YCbCrTable;
            int bufferIndex = this.bufferIndex;
            byte[] buffer = this.buffer;
            int red, green, blue;
            byte prevY = this.oldY;
            byte prevCb = this.oldCb;
            byte prevCr = this.oldCr;
            for (int i = 0; i < numPixels; i++)
            {
                int rgb = rawRowData[firstPixel++];
                byte valR = unchecked((byte)((rgb >> 16) & 0xFF));
                byte valG = unchecked((byte)((rgb >> 8) & 0xFF));
                byte valB = unchecked((byte)((rgb) & 0xFF));

                red = (yCbCrtable[valR] + yCbCrtable[valG + 256] + yCbCrtable[valB + 512]) >> 16;
                green = (yCbCrtable[valR + 256 * 6] + yCbCrtable[valG + 256 * 7] + yCbCrtable[valB + 256 * 8]) >> 16;
                blue = (yCbCrtable[valR + 256 * 3] + yCbCrtable[valG + 256 * 4] + yCbCrtable[valB + 256 * 5]) >> 16;

                if (red < 0) red = 0; else if (red > 255) red = 255;
                if (green < 0) green = 0; else if (green > 255) green = 255;
                if (blue < 0) blue = 0; else if (blue > 255) blue = 255;

                buffer[bufferIndex++] = unchecked((byte)((byte)red - prevY));
                buffer[bufferIndex++] = unchecked((byte)((byte)green - prevCb));
                buffer[bufferIndex++] = unchecked((byte)((byte)blue - prevCr));

                prevY = unchecked((byte)red);
                prevCb = unchecked((byte)green);
                prevCr = unchecked((byte)blue);
            }

            this.bufferIndex = bufferIndex;

            if (rowLeft - numPixels == 0)
            {
                this.oldY = 0;
                this.oldCb = 0;
                this.oldCr = 0;
            }
            else
            {
                this.oldY = prevY;
                this.oldCb = prevCb;
                this.oldCr = prevCr;
            }
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Writes RGB at three bytes per pixel after scaling each channel by alpha / 255, with alpha
    /// itself discarded.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class AlphaBlendedRgbEncoder : BufferedEncoderBase
    {
#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            byte[] buffer = this.buffer;
            int bufferIndex = this.bufferIndex;

            for (int i = 0; i < numPixels; i++)
            {
                int argb = rawRowData[firstPixel++];
                // Alpha becomes a float between 0 and 1: 0 gives 0, 255 gives 1.
                float alpha = (((argb >> 24) & 255) / 255f);

                // The float product is truncated by the cast: 200 at alpha 128 gives 200 * 0.50196
                // = 100.39, stored as 100; fully transparent pixels become 0.
                byte r = unchecked((byte)(((argb >> 16) & 255) * alpha));
                byte g = unchecked((byte)(((argb >> 8) & 255) * alpha));
                byte b = unchecked((byte)((argb & 255) * alpha));

                // Three bytes per pixel in R, G, B order, with no padding.
                buffer[bufferIndex++] = r;
                buffer[bufferIndex++] = g;
                buffer[bufferIndex++] = b;
            }

            this.bufferIndex = bufferIndex;
        }

        /// <summary>
        /// Same alpha scaling as the int[] overload, read from a PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            byte[] buffer = this.buffer;
            int bufferIndex = this.bufferIndex;

            for (int i = 0; i < numPixels; i++)
            {
                int argb = rawRowData[firstPixel++];
                float alpha = (((argb >> 24) & 255) / 255f);

                byte r = unchecked((byte)(((argb >> 16) & 255) * alpha));
                byte g = unchecked((byte)(((argb >> 8) & 255) * alpha));
                byte b = unchecked((byte)((argb & 255) * alpha));

                buffer[bufferIndex++] = r;
                buffer[bufferIndex++] = g;
                buffer[bufferIndex++] = b;
            }

            this.bufferIndex = bufferIndex;
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Converts RGB to three table-derived, clamped bytes per pixel with no differencing, sharing
    /// the table layout with YCbCrDeltaEncoder.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class YCbCrPlainEncoder : YCbCrEncoderBase
    {
#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            int[] yCbCrtable = YCbCrTable;
            int bufferIndex = this.bufferIndex;
            byte[] _buffer = this.buffer;
            int red, green, blue;
            for (int i = 0; i < numPixels; i++)
            {
                int rgb = rawRowData[firstPixel++];
                byte valR = unchecked((byte)((rgb >> 16) & 0xFF));
                byte valG = unchecked((byte)((rgb >> 8) & 0xFF));
                byte valB = unchecked((byte)((rgb) & 0xFF));

                // The same three sums as the difference encoder: sections 0 to 2, then 6 to 8,
                // then 3 to 5, each shifted down by 16 bits.
                red = (yCbCrtable[valR] + yCbCrtable[valG + 256] + yCbCrtable[valB + 512]) >> 16;
                green = (yCbCrtable[valR + 256 * 6] + yCbCrtable[valG + 256 * 7] + yCbCrtable[valB + 256 * 8]) >> 16;
                blue = (yCbCrtable[valR + 256 * 3] + yCbCrtable[valG + 256 * 4] + yCbCrtable[valB + 256 * 5]) >> 16;

                // Clamping keeps each value in 0 to 255 so the byte casts below are exact.
                if (red < 0) red = 0; else if (red > 255) red = 255;
                if (green < 0) green = 0; else if (green > 255) green = 255;
                if (blue < 0) blue = 0; else if (blue > 255) blue = 255;

                // The values are written directly, three bytes per pixel, and no state is carried
                // between calls.
                _buffer[bufferIndex++] = (byte)red;
                _buffer[bufferIndex++] = (byte)green;
                _buffer[bufferIndex++] = (byte)blue;
            }

            this.bufferIndex = bufferIndex;
        }

        /// <summary>
        /// Same table conversion as the int[] overload, read from a PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            int[] yCbCrtable = YCbCrTable;
            int bufferIndex = this.bufferIndex;
            byte[] _buffer = this.buffer;
            int red, green, blue;
            for (int i = 0; i < numPixels; i++)
            {
                int rgb = rawRowData[firstPixel++];
                byte valR = unchecked((byte)((rgb >> 16) & 0xFF));
                byte valG = unchecked((byte)((rgb >> 8) & 0xFF));
                byte valB = unchecked((byte)((rgb) & 0xFF));

                red = (yCbCrtable[valR] + yCbCrtable[valG + 256] + yCbCrtable[valB + 512]) >> 16;
                green = (yCbCrtable[valR + 256 * 6] + yCbCrtable[valG + 256 * 7] + yCbCrtable[valB + 256 * 8]) >> 16;
                blue = (yCbCrtable[valR + 256 * 3] + yCbCrtable[valG + 256 * 4] + yCbCrtable[valB + 256 * 5]) >> 16;

                if (red < 0) red = 0; else if (red > 255) red = 255;
                if (green < 0) green = 0; else if (green > 255) green = 255;
                if (blue < 0) blue = 0; else if (blue > 255) blue = 255;

                _buffer[bufferIndex++] = (byte)red;
                _buffer[bufferIndex++] = (byte)green;
                _buffer[bufferIndex++] = (byte)blue;
            }

            this.bufferIndex = bufferIndex;
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Packs one bit per pixel, most significant bit first within each byte, setting the bit only
    /// when the mapped palette index is 1.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class PaletteBitEncoder : BufferedEncoderBase
    {
        /// <summary>
        /// The base is told 1 bit per pixel, and the palette is rejected if null after base
        /// construction.
        /// </summary>
        public PaletteBitEncoder(TiffOptions options, int width, int height, int sampleCount, IColorPalette palette, EncoderContext context)
            : base(options, width, height, sampleCount, 1, context)
        {
            if (palette is null)
            {
                throw new ArgumentNullException(nameof(palette));
            }

            this.palette = palette;
            paletteHash = new NearestColorMatcher(palette);
        }

#pragma warning disable 1591
        protected override unsafe void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            // The mapper delegate is read once from the matcher and called directly inside the
            // loop.
            ColorMapper mapper = paletteHash.Mapper;
            byte[] buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            int bitIndex = this.bitIndex;
            // The cache lives for one call only; repeated colours within a call skip the mapper,
            // but nothing is reused between calls.
            var cache = new Dictionary<int, int>();

            // Pin is given rawRowData and calls the lambda with a pointer that the pixels are read
            // through; the lambda captures bufferIndex, bitIndex, numPixels and firstPixel as
            // variables, so its changes are what get stored back after Pin returns.
            BitFilterHelper.Pin(rawRowData, (int[])null, (int* source, int* unused) =>
            {
                while (numPixels > 0)
                {
                    // At most the bits left in the current byte are filled per pass: bitIndex 7
                    // allows 8 pixels, bitIndex 2 allows 3.
                    int tmp = System.Math.Min(bitIndex + 1, numPixels);
                    // The current byte is read first, so bits written by an earlier call that
                    // stopped mid-byte are kept.
                    byte b = buffer[bufferIndex];

                    for (int i = 0; i < tmp; i++)
                    {
                        int c = source[firstPixel++];
                        int index;
                        if (!cache.TryGetValue(c, out index))
                        {
                            index = mapper(c);
                            cache.Add(c, index);
                        }

                        byte mask = (byte)(1 << bitIndex);
                        // Only index 1 sets the bit; 0 and any other index clear it.
                        if (index == 1)
                        {
                            b |= mask;
                        }
                        else
                        {
                            b &= (byte)~mask;
                        }

                        bitIndex--;
                    }

                    // The byte is written back after every pass, even a partial one, so a byte
                    // left half-filled is already in the buffer.
                    buffer[bufferIndex] = b;

                    numPixels -= tmp;

                    // A full byte moves on: starting at bitIndex 7 with 10 pixels, the first pass
                    // fills one byte and advances, and the second sets bits 7 and 6 of the next
                    // byte and stops with bitIndex 5 on the same byte.
                    if (bitIndex < 0)
                    {
                        bitIndex = 7;
                        bufferIndex++;
                    }
                }
            });

            // Both position fields are stored so the next call resumes at the exact bit where this
            // one ended.
            this.bufferIndex = bufferIndex;
            this.bitIndex = bitIndex;
        }

        /// <summary>
        /// Same bit packing as the int[] overload but reads the PixelSpan directly, without
        /// pinning.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            ColorMapper mapper = paletteHash.Mapper;
            byte[] buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            int bitIndex = this.bitIndex;
            // As above, a new cache per call, shared only among pixels of this call.
            var cache = new Dictionary<int, int>();

            while (numPixels > 0)
            {
                int tmp = System.Math.Min(bitIndex + 1, numPixels);
                byte b = buffer[bufferIndex];

                for (int i = 0; i < tmp; i++)
                {
                    int c = rawRowData[firstPixel++];
                    int index;
                    if (!cache.TryGetValue(c, out index))
                    {
                        index = mapper(c);
                        cache.Add(c, index);
                    }

                    byte mask = (byte)(1 << bitIndex);
                    if (index == 1)
                    {
                        b |= mask;
                    }
                    else
                    {
                        b &= (byte)~mask;
                    }

                    bitIndex--;
                }

                buffer[bufferIndex] = b;

                numPixels -= tmp;

                if (bitIndex < 0)
                {
                    bitIndex = 7;
                    bufferIndex++;
                }
            }

            this.bufferIndex = bufferIndex;
            this.bitIndex = bitIndex;
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Stores wrapping per-channel differences of 8-bit RGB at three bytes per pixel, carrying the
    /// last colour in the old fields across calls.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class RgbRowDeltaEncoder : DeltaEncoderBase
    {
#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            byte[] buf = this.buffer;
            int i = this.bufferIndex;
            // The reference colour comes from the last call; this method never clears it, even
            // within a row.
            byte prevR = this.oldR;
            byte prevG = this.oldG;
            byte prevB = this.oldB;
            for (int k = 0; k < numPixels; k++)
            {
                int argb = rawRowData[firstPixel++];
                byte r = unchecked((byte)(argb >> 16));
                byte g = unchecked((byte)(argb >> 8));
                byte b = unchecked((byte)argb);

                // Byte arithmetic wraps modulo 256: 5 after 250 stores 11.
                buf[i] = unchecked((byte)(r - prevR));
                buf[i + 1] = unchecked((byte)(g - prevG));
                buf[i + 2] = unchecked((byte)(b - prevB));
                i += 3;

                // The current colour always becomes the next reference; any row-boundary reset is
                // outside this loop.
                prevR = r;
                prevG = g;
                prevB = b;
            }

            this.bufferIndex = i;
            this.oldR = prevR;
            this.oldG = prevG;
            this.oldB = prevB;
            // AdvanceRow gets the pixel count after the carried colour is stored, so any change it
            // makes to those fields is the one that lasts.
            AdvanceRow(numPixels);
        }

        /// <summary>
        /// Same three-byte difference layout as the int[] overload, read from a PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            byte[] buf = this.buffer;
            int i = this.bufferIndex;
            byte prevR = this.oldR;
            byte prevG = this.oldG;
            byte prevB = this.oldB;
            for (int k = 0; k < numPixels; k++)
            {
                int argb = rawRowData[firstPixel++];
                byte r = unchecked((byte)(argb >> 16));
                byte g = unchecked((byte)(argb >> 8));
                byte b = unchecked((byte)argb);

                buf[i] = unchecked((byte)(r - prevR));
                buf[i + 1] = unchecked((byte)(g - prevG));
                buf[i + 2] = unchecked((byte)(b - prevB));
                i += 3;

                prevR = r;
                prevG = g;
                prevB = b;
            }

            this.bufferIndex = i;
            this.oldR = prevR;
            this.oldG = prevG;
            this.oldB = prevB;
            AdvanceRow(numPixels);
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Stores the difference between successive nearest palette indices as a 16-bit big-endian
    /// value, left-aligned by the same shift as Palette16Encoder.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class PaletteDelta16Encoder : BufferedEncoderBase
    {
        /// <summary>
        /// The base is told 16 bits per pixel, and the palette is rejected if null after base
        /// construction.
        /// </summary>
        public PaletteDelta16Encoder(TiffOptions options, int width, int height, int sampleCount, IColorPalette palette, EncoderContext context)
            : base(options, width, height, sampleCount, 16, context)
        {
            if (palette is null)
            {
                throw new ArgumentNullException(nameof(palette));
            }

            this.palette = palette;
            paletteHash = new NearestColorMatcher(palette);
        }

#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            int bufferIndex = this.bufferIndex;
            byte[] buf = this.buffer;
            int prev = this.prevValue;
            int index, diff;

            // Number of bits to shift the diff values.  We can use a left shift rather than
            // a multiple because repeated multiplcation in the inner loop below is 
            // prohibitively expensive
            int bitsPerByte = GetBitCount(paletteHash.EntriesCount);
            // If GetBitCount returns 8 for the palette, the shift is 8, so each difference sits in
            // the high byte and the low byte is zero.
            int shift = 16 - bitsPerByte;

            // A local copy of rowLeft counts down to find row boundaries, as in Rgb24DeltaEncoder,
            // and is not stored back.
            long row = rowLeft;

            for (int i = 0; i < numPixels; i++)
            {
                int pixel = rawRowData[firstPixel++];
                // Convert the pixel into a palette index
                index = paletteHash.GetNearestColorIndex(pixel);

                // The difference is a plain int and can be negative before the shift and mask.
                diff = index - prev;

                // Shift diff left to put bits in the higher order byte
                diff = (diff << shift) & 0xffff;

                // Masking wraps negatives into 16 bits: with shift 8, index 3 after 5 gives -2,
                // shifted -512, masked 0xFE00, written as 0xFE then 0x00.
                buf[bufferIndex++] = unchecked((byte)(diff >> 8));
                buf[bufferIndex++] = unchecked((byte)(diff & 0xff));

                row--;
                // When the counter reaches a multiple of width, the reference drops to zero, so
                // the first index of the next row is stored unchanged, only shifted.
                if (row % width == 0)
                {
                    prev = 0;
                }
                else
                {
                    prev = index;
                }
            }

            this.bufferIndex = bufferIndex;
            // The reference index is stored back for a row that continues in the next call.
            this.prevValue = prev;
        }

        /// <summary>
        /// Same 16-bit difference and row reset as the int[] overload, read from a PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            int bufferIndex = this.bufferIndex;
            byte[] buf = this.buffer;
            int prev = this.prevValue;
            int index, diff;

            // Number of bits to shift the diff values.  We can use a left shift rather than
            // a multiple because repeated multiplcation in the inner loop below is 
            // prohibitively expensive
            int bitsPerByte = GetBitCount(paletteHash.EntriesCount);
            int shift = 16 - bitsPerByte;

            long row = rowLeft;

            for (int i = 0; i < numPixels; i++)
            {
                int pixel = rawRowData[firstPixel++];
                // Convert the pixel into a palette index
                index = paletteHash.GetNearestColorIndex(pixel);

                diff = index - prev;

                // Shift diff left to put bits in the higher order byte
                diff = (diff << shift) & 0xffff;

                buf[bufferIndex++] = unchecked((byte)(diff >> 8));
                buf[bufferIndex++] = unchecked((byte)(diff & 0xff));

                row--;
                if (row % width == 0)
                {
                    prev = 0;
                }
                else
                {
                    prev = index;
                }
            }

            this.bufferIndex = bufferIndex;
            this.prevValue = prev;
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Packs two 4-bit palette indices per byte, high nibble first, keeping the bit position across
    /// calls.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class Palette4BitEncoder : BufferedEncoderBase
    {
        /// <summary>
        /// The base is told 4 bits per pixel, and the palette is rejected if null after base
        /// construction.
        /// </summary>
        public Palette4BitEncoder(TiffOptions options, int width, int height, int sampleCount, IColorPalette palette, EncoderContext context)
            : base(options, width, height, sampleCount, 4, context)
        {
            if (palette is null)
            {
                throw new ArgumentNullException(nameof(palette));
            }

            this.palette = palette;
            paletteHash = new NearestColorMatcher(palette);
        }

#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            // This encoder updates the bitIndex and bufferIndex fields directly instead of local
            // copies, so no write-back step follows the loop.
            while (numPixels > 0)
            {
                // The pixels that still fit in the current byte: bitIndex 7 gives (8 >> 2) = 2,
                // bitIndex 3 gives 1.
                int tmp = System.Math.Min((bitIndex + 1) >> 2, numPixels);
                // The existing byte is read so a nibble written by an earlier call is kept.
                byte b = buffer[bufferIndex];

                for (int i = 0; i < tmp; i++)
                {
                    int index = paletteHash.GetNearestColorIndex(rawRowData[firstPixel++]);

                    // bitIndex is 7 or 3, since it starts at 7 and steps by 4, so t is 4 for the
                    // high nibble and 0 for the low nibble.
                    int t = bitIndex - 3;
                    b &= unchecked((byte)~(15 << t));
                    // The old nibble is cleared before the OR; the shifted index is not masked, so
                    // an index must fit in four bits to stay within its nibble.
                    b |= unchecked((byte)(index << t));
                    bitIndex -= 4;
                }

                // The byte is stored after every pass, so an odd pixel count leaves a half-filled
                // byte with its low nibble still to come.
                buffer[bufferIndex] = b;

                numPixels -= tmp;

                // After both nibbles bitIndex is -1, so the position resets to 7 on the next byte.
                if (bitIndex < 0)
                {
                    bitIndex = 7;
                    bufferIndex++;
                }
            }
        }

        /// <summary>
        /// Same nibble packing as the int[] overload, read from a PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            while (numPixels > 0)
            {
                int tmp = System.Math.Min((bitIndex + 1) >> 2, numPixels);
                byte b = buffer[bufferIndex];

                for (int i = 0; i < tmp; i++)
                {
                    int index = paletteHash.GetNearestColorIndex(rawRowData[firstPixel++]);

                    int t = bitIndex - 3;
                    b &= unchecked((byte)~(15 << t));
                    b |= unchecked((byte)(index << t));
                    bitIndex -= 4;
                }

                buffer[bufferIndex] = b;

                numPixels -= tmp;

                if (bitIndex < 0)
                {
                    bitIndex = 7;
                    bufferIndex++;
                }
            }
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Stores wrapping per-channel differences of RGBA at one byte per channel, stepping
    /// samplesPerPixel bytes per pixel, with reference values carried in the old fields.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class Rgba32DeltaEncoder : DeltaEncoderBase
    {
        /// <summary>
        /// This base constructor takes no bits-per-pixel argument; the stride comes from
        /// samplesPerPixel.
        /// </summary>
        public Rgba32DeltaEncoder(TiffOptions options, int width, int height, int sampleCount, int samplesPerPixel, EncoderContext context)
            : base(options, width, height, sampleCount, context)
        {
            this.samplesPerPixel = samplesPerPixel;
        }

#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            byte[] buf = this.buffer;
            int i = this.bufferIndex;
            byte prevR = this.oldR;
            byte prevG = this.oldG;
            byte prevB = this.oldB;
            // All four channels, alpha included, are differenced against the previous pixel's
            // values.
            byte prevA = this.oldA;
            for (int k = 0; k < numPixels; k++)
            {
                int argb = rawRowData[firstPixel++];
                byte a = unchecked((byte)(argb >> 24));
                byte r = unchecked((byte)(argb >> 16));
                byte g = unchecked((byte)(argb >> 8));
                byte b = unchecked((byte)argb);

                // Output order is R, G, B, A, each as a byte difference that wraps modulo 256.
                buf[i] = unchecked((byte)(r - prevR));
                buf[i + 1] = unchecked((byte)(g - prevG));
                buf[i + 2] = unchecked((byte)(b - prevB));
                buf[i + 3] = unchecked((byte)(a - prevA));
                // The stride is samplesPerPixel bytes, so with 4 samples the pixels are packed
                // tightly.
                i += samplesPerPixel;

                prevA = a;
                prevR = r;
                prevG = g;
                prevB = b;
            }

            this.bufferIndex = i;
            this.oldR = prevR;
            this.oldG = prevG;
            this.oldB = prevB;
            this.oldA = prevA;
            // The carried channels are stored before AdvanceRow runs, as in RgbRowDeltaEncoder.
            AdvanceRow(numPixels);
        }

        /// <summary>
        /// Same RGBA difference layout as the int[] overload, read from a PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            byte[] buf = this.buffer;
            int i = this.bufferIndex;
            byte prevR = this.oldR;
            byte prevG = this.oldG;
            byte prevB = this.oldB;
            byte prevA = this.oldA;
            for (int k = 0; k < numPixels; k++)
            {
                int argb = rawRowData[firstPixel++];
                byte a = unchecked((byte)(argb >> 24));
                byte r = unchecked((byte)(argb >> 16));
                byte g = unchecked((byte)(argb >> 8));
                byte b = unchecked((byte)argb);

                buf[i] = unchecked((byte)(r - prevR));
                buf[i + 1] = unchecked((byte)(g - prevG));
                buf[i + 2] = unchecked((byte)(b - prevB));
                buf[i + 3] = unchecked((byte)(a - prevA));
                i += samplesPerPixel;

                prevA = a;
                prevR = r;
                prevG = g;
                prevB = b;
            }

            this.bufferIndex = i;
            this.oldR = prevR;
            this.oldG = prevG;
            this.oldB = prevB;
            this.oldA = prevA;
            AdvanceRow(numPixels);
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Composites each pixel over the options' background colour, converts the result through the
    /// lookup table, and writes each value into a two-byte slot with zero as the second byte.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class BlendedYCbCrEncoder : YCbCrEncoderBase
    {
#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            int[] yCbCrtable = YCbCrTable;
            byte[] buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            // The background colour is read once per call, before the loop, and applies to every
            // pixel in it.
            int backgroundR = options.GetBackgroundColor().R;
            int backgroundG = options.GetBackgroundColor().G;
            int backgroundB = options.GetBackgroundColor().B;
            for (int i = 0; i < numPixels; i++)
            {
                int argb = rawRowData[firstPixel++];
                int alpha = (argb >> 24) & 255;
                int r = (argb >> 16) & 255;
                int g = (argb >> 8) & 255;
                int b = argb & 255;
                // Linear blend by alpha: colour 200 at alpha 128 over background 255 gives (25600
                // + 32385) / 255 = 227, truncated; alpha 255 keeps the pixel, alpha 0 gives the
                // background.
                r = (r * alpha + backgroundR * (255 - alpha)) / 255;
                g = (g * alpha + backgroundG * (255 - alpha)) / 255;
                b = (b * alpha + backgroundB * (255 - alpha)) / 255;

                // Blended values stay within 0 to 255, so they index the table sections in range;
                // the second value uses sections 6 to 8 and the third 3 to 5, as in the other
                // table encoders.
                int y = (yCbCrtable[r] + yCbCrtable[g + 256] + yCbCrtable[b + 512]) >> 16;
                int cb = (yCbCrtable[r + 256 * 6] + yCbCrtable[g + 256 * 7] + yCbCrtable[b + 256 * 8]) >> 16;
                int cr = (yCbCrtable[r + 256 * 3] + yCbCrtable[g + 256 * 4] + yCbCrtable[b + 256 * 5]) >> 16;

                // Clamping keeps the byte casts below exact.
                if (y < 0) y = 0; else if (y > 255) y = 255;
                if (cb < 0) cb = 0; else if (cb > 255) cb = 255;
                if (cr < 0) cr = 0; else if (cr > 255) cr = 255;

                // Six bytes per pixel: each value in the first byte of its slot, zero in the
                // second.
                buffer[bufferIndex] = (byte)y;
                buffer[bufferIndex + 1] = 0;
                buffer[bufferIndex + 2] = (byte)cb;
                buffer[bufferIndex + 3] = 0;
                buffer[bufferIndex + 4] = (byte)cr;
                buffer[bufferIndex + 5] = 0;
                bufferIndex += 6;
            }

            this.bufferIndex = bufferIndex;
        }

        /// <summary>
        /// Same blend, table conversion and six-byte layout as the int[] overload, read from a
        /// PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            int[] yCbCrtable = YCbCrTable;
            byte[] buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            int backgroundR = options.GetBackgroundColor().R;
            int backgroundG = options.GetBackgroundColor().G;
            int backgroundB = options.GetBackgroundColor().B;
            for (int i = 0; i < numPixels; i++)
            {
                int argb = rawRowData[firstPixel++];
                int alpha = (argb >> 24) & 255;
                int r = (argb >> 16) & 255;
                int g = (argb >> 8) & 255;
                int b = argb & 255;
                r = (r * alpha + backgroundR * (255 - alpha)) / 255;
                g = (g * alpha + backgroundG * (255 - alpha)) / 255;
                b = (b * alpha + backgroundB * (255 - alpha)) / 255;

                int y = (yCbCrtable[r] + yCbCrtable[g + 256] + yCbCrtable[b + 512]) >> 16;
                int cb = (yCbCrtable[r + 256 * 6] + yCbCrtable[g + 256 * 7] + yCbCrtable[b + 256 * 8]) >> 16;
                int cr = (yCbCrtable[r + 256 * 3] + yCbCrtable[g + 256 * 4] + yCbCrtable[b + 256 * 5]) >> 16;

                if (y < 0) y = 0; else if (y > 255) y = 255;
                if (cb < 0) cb = 0; else if (cb > 255) cb = 255;
                if (cr < 0) cr = 0; else if (cr > 255) cr = 255;

                buffer[bufferIndex] = (byte)y;
                buffer[bufferIndex + 1] = 0;
                buffer[bufferIndex + 2] = (byte)cb;
                buffer[bufferIndex + 3] = 0;
                buffer[bufferIndex + 4] = (byte)cr;
                buffer[bufferIndex + 5] = 0;
                bufferIndex += 6;
            }

            this.bufferIndex = bufferIndex;
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Writes each nearest palette index as 16 bits, shifted left so the index's bits fill the top
    /// of the value, high byte first.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class Palette16Encoder : BufferedEncoderBase
    {
        /// <summary>
        /// The base is told 16 bits per pixel, and the palette is rejected if null after base
        /// construction.
        /// </summary>
        public Palette16Encoder(TiffOptions options, int width, int height, int sampleCount, IColorPalette palette, EncoderContext context)
            : base(options, width, height, sampleCount, 16, context)
        {
            if (palette is null)
            {
                throw new ArgumentNullException(nameof(palette));
            }

            this.palette = palette;
            this.paletteHash = new NearestColorMatcher(palette);
        }

#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            var paletteHash = this.paletteHash;
            var buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            int idx;
            // The shift depends only on the palette size and is computed once per call: if
            // GetBitCount returns 4, indices are shifted left by 12.
            int paletteBits = GetBitCount(paletteHash.EntriesCount);
            int shift = 16 - paletteBits;
            for (int i = 0; i < numPixels; i++)
            {
                int pixel = rawRowData[firstPixel++];
                // Get index from palette
                idx = (paletteHash.GetNearestColorIndex(pixel) << shift) & 0xffff;
                // With shift 12, index 5 becomes 0x5000 and is written as 0x50 then 0x00.
                buffer[bufferIndex++] = (byte)(idx >> 8);
                buffer[bufferIndex++] = (byte)(idx);
            }
            this.bufferIndex = bufferIndex;
        }

        /// <summary>
        /// Same shifted 16-bit index as the int[] overload, read from a PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            var paletteHash = this.paletteHash;
            var buffer = this.buffer;
            int bufferIndex = this.bufferIndex;
            int idx;
            int paletteBits = GetBitCount(paletteHash.EntriesCount);
            int shift = 16 - paletteBits;
            for (int i = 0; i < numPixels; i++)
            {
                int pixel = rawRowData[firstPixel++];
                // Get index from palette
                idx = (paletteHash.GetNearestColorIndex(pixel) << shift) & 0xffff;
                buffer[bufferIndex++] = (byte)(idx >> 8);
                buffer[bufferIndex++] = (byte)(idx);
            }
            this.bufferIndex = bufferIndex;
        }
#pragma warning restore 1591
    }

    /// <summary>
    /// Stores wrapping per-channel RGBA differences in two-byte slots with zero in the second byte,
    /// optionally premultiplying colour by alpha first, and resets the references at row
    /// boundaries.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class Rgba64DeltaEncoder : BufferedEncoderBase
    {
        /// <summary>
        /// The argument order here is bitsPerPixel before samplesPerPixel, the reverse of
        /// Rgba64Encoder's constructor.
        /// </summary>
        public Rgba64DeltaEncoder(TiffOptions options, int width, int height, int sampleCount, int bitsPerPixel, int samplesPerPixel, EncoderContext context)
            : base(options, width, height, sampleCount, bitsPerPixel, context)
        {
            this.samplesPerPixel = samplesPerPixel;
            // Premultiplication is fixed at construction from the alpha storage mode.
            this.premultiplyAlpha = this.options.AlphaStorage == TiffAlphaStorage.Associated;
        }

#pragma warning disable 1591
        protected override void WriteRow(int[] rawRowData, int firstPixel, int numPixels)
        {
            int i = this.bufferIndex;
            byte[] buf = this.buffer;
            int skip = this.samplesPerPixel * 2;
            byte prevR = this.prevR;
            byte prevG = this.prevG;
            byte prevB = this.prevB;
            byte prevA = this.prevA;
            // A local copy of rowLeft counts down to find row boundaries and is not stored back.
            long row = rowLeft;
            for (int k = 0; k < numPixels; k++)
            {
                int argb = rawRowData[firstPixel++];
                int a = (argb >> 24) & 255;
                int r = (argb >> 16) & 255;
                int g = (argb >> 8) & 255;
                int b = (argb & 255);

                // Colour is premultiplied before differencing, so differences are between
                // premultiplied values: r = 200, a = 128 gives 100 as the value compared.
                if (this.premultiplyAlpha)
                {
                    r = unchecked((byte)((r * a) / 255));
                    g = unchecked((byte)((g * a) / 255));
                    b = unchecked((byte)((b * a) / 255));
                }

                // Each difference wraps modulo 256 and fills the first byte of its slot; alpha,
                // never premultiplied, goes in the fourth slot.
                buf[i] = unchecked((byte)(r - prevR));
#pragma warning disable 618
                buf[i + 1] = 0;
#pragma warning restore 618
                buf[i + 2] = unchecked((byte)(g - prevG));
#pragma warning disable 618
                buf[i + 3] = 0;
#pragma warning restore 618
                buf[i + 4] = unchecked((byte)(b - prevB));
#pragma warning disable 618
                buf[i + 5] = 0;
#pragma warning restore 618
                buf[i + 6] = unchecked((byte)(a - prevA));
#pragma warning disable 618
                buf[i + 7] = 0;
#pragma warning restore 618
                // The stride is two bytes per sample; with 4 samples it matches the 8 bytes
                // written.
                i += skip;

                row--;
                // As in Rgb24DeltaEncoder, reaching a multiple of width clears all four
                // references, so the next row's first pixel is stored as its raw values.
                if (row % width == 0)
                {
                    prevA = 0;
                    prevR = 0;
                    prevG = 0;
                    prevB = 0;
                }
                else
                {
                    // The references hold the premultiplied colour when premultiplication is on,
                    // matching what was differenced.
                    prevA = unchecked((byte)a);
                    prevR = unchecked((byte)r);
                    prevG = unchecked((byte)g);
                    prevB = unchecked((byte)b);
                }
            }

            this.bufferIndex = i;

            // All four references are stored back so a row continued in the next call keeps
            // differencing.
            this.prevR = prevR;
            this.prevG = prevG;
            this.prevB = prevB;
            this.prevA = prevA;
        }

        /// <summary>
        /// Same premultiply, difference and reset rules as the int[] overload, read from a
        /// PixelSpan.
        /// </summary>
        protected override void WriteRow(PixelSpan rawRowData, int firstPixel, int numPixels)
        {
            int i = this.bufferIndex;
            byte[] buf = this.buffer;
            int skip = this.samplesPerPixel * 2;
            byte prevR = this.prevR;
            byte prevG = this.prevG;
            byte prevB = this.prevB;
            byte prevA = this.prevA;
            long row = rowLeft;
            for (int k = 0; k < numPixels; k++)
            {
                int argb = rawRowData[firstPixel++];
                int a = (argb >> 24) & 255;
                int r = (argb >> 16) & 255;
                int g = (argb >> 8) & 255;
                int b = (argb & 255);

                if (this.premultiplyAlpha)
                {
                    r = unchecked((byte)((r * a) / 255));
                    g = unchecked((byte)((g * a) / 255));
                    b = unchecked((byte)((b * a) / 255));
                }

                buf[i] = unchecked((byte)(r - prevR));
#pragma warning disable 618
                buf[i + 1] = 0;
#pragma warning restore 618
                buf[i + 2] = unchecked((byte)(g - prevG));
#pragma warning disable 618
                buf[i + 3] = 0;
#pragma warning restore 618
                buf[i + 4] = unchecked((byte)(b - prevB));
#pragma warning disable 618
                buf[i + 5] = 0;
#pragma warning restore 618
                buf[i + 6] = unchecked((byte)(a - prevA));
#pragma warning disable 618
                buf[i + 7] = 0;
#pragma warning restore 618
                i += skip;

                row--;
                if (row % width == 0)
                {
                    prevA = 0;
                    prevR = 0;
                    prevG = 0;
                    prevB = 0;
                }
                else
                {
                    prevA = unchecked((byte)a);
                    prevR = unchecked((byte)r);
                    prevG = unchecked((byte)g);
                    prevB = unchecked((byte)b);
                }
            }

            this.bufferIndex = i;

            this.prevR = prevR;
            this.prevG = prevG;
            this.prevB = prevB;
            this.prevA = prevA;
        }
#pragma warning restore 1591
    }
}
