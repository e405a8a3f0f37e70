/*
 * Nested writers turn runs of packed 32-bit pixels (alpha in the top byte, then red, green and
 * blue) into raster bytes in Output, starting at OutputPosition, and move OutputPosition past what
 * they wrote. Some copy or premultiply channels. Palette writers map each pixel to a
 * NearestColorMatcher index. Delta encoders store each sample minus the one before it.
 * Table-driven writers mix the three channels through ConversionTable. Bit positions and previous
 * samples carry over from one ConvertRows call to the next, so the calls on one writer must come
 * in pixel order. The 16-bit sample writers put the 8-bit value in the first byte of each pair and
 * zero in the second.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;

/// <summary>
/// Base of writers that turn 32-bit pixels into raster row bytes.
/// </summary>
internal abstract partial class PixelRowWriter : RowWriterBase
{
    /// <summary>Writes 32-bit pixels, optionally through a color profile.</summary>
    private sealed class CompressedPixelWriter : PackedRowWriter
    {
        /// <summary>
        /// The color profile stream from the options, read once at construction; when it is null,
        /// ConvertRows skips profile conversion.
        /// </summary>
        private readonly Stream _profile;

        public CompressedPixelWriter(TiffWriteOptions options, int width, int height, int sampleCount, ProcessingSettings settings)
            : base(options, width, height, sampleCount, 32, settings)
        {
            _profile = options.GetColorProfile();
        }

        /// <summary>
        /// Converts the whole run into a new byte array and then copies it into Output at
        /// OutputPosition, so Output needs bytes.Length free bytes from there. When a profile is
        /// set, the default profile from ProfileRegistry is passed ahead of the options profile.
        /// </summary>
        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            byte[] bytes;
            if (_profile == null)
            {
                bytes = PixelByteConverter.Convert(pixels, offset, count);
            }
            else
            {
                bytes = PixelByteConverter.ConvertWithProfile(pixels, offset, count, ProfileRegistry.GetDefaultProfile().Stream, _profile);
            }
            Array.Copy(bytes, 0, Output, OutputPosition, bytes.Length);
            OutputPosition += bytes.Length;
        }
    }

    /// <summary>Writes RGBA bytes as differences to the previous pixel.</summary>
    private sealed class DeltaEncoder : DeltaRowWriter
    {
        /// <summary>
        /// Byte distance between consecutive pixels in Output. Four bytes are written per pixel, so
        /// with a larger stride the rest of each step is left untouched.
        /// </summary>
        private readonly int _pixelStride;

        public DeltaEncoder(TiffWriteOptions options, int width, int height, int bitsPerPixel, int pixelStride, ProcessingSettings settings)
            : base(options, width, height, bitsPerPixel, settings)
        {
            _pixelStride = pixelStride;
        }

        /// <summary>
        /// The previous samples live in the base class. They are copied into locals for the loop
        /// and stored back at the end, so the next call continues the difference chain where this
        /// one stopped.
        /// </summary>
        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            byte[] output = Output;
            int position = OutputPosition;
            byte previousRed = PreviousRed;
            byte previousGreen = PreviousGreen;
            byte previousBlue = PreviousBlue;
            byte previousAlpha = PreviousAlpha;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                byte alpha = (byte)(pixel >> 24);
                byte red = (byte)(pixel >> 16);
                byte green = (byte)(pixel >> 8);
                byte blue = (byte)pixel;
                // Differences wrap modulo 256: previous red 250 followed by red 5 gives (byte)(5 -
                // 250) = 11, and 250 + 11 wraps back to 5.
                output[position] = (byte)(red - previousRed);
                output[position + 1] = (byte)(green - previousGreen);
                output[position + 2] = (byte)(blue - previousBlue);
                output[position + 3] = (byte)(alpha - previousAlpha);
                position += _pixelStride;
                previousAlpha = alpha;
                previousRed = red;
                previousGreen = green;
                previousBlue = blue;
            }
            OutputPosition = position;
            PreviousRed = previousRed;
            PreviousGreen = previousGreen;
            PreviousBlue = previousBlue;
            PreviousAlpha = previousAlpha;
            // Progress is reported through AdvancePixels after the history is saved; this method
            // clears no history at row ends itself.
            AdvancePixels(count);
        }
    }

    /// <summary>Writes 16-bit palette index differences.</summary>
    private sealed class PalettePacker16 : PackedRowWriter
    {
        private readonly IColorPalette _palette;
        private readonly NearestColorMatcher _matcher;
        /// <summary>
        /// Palette index of the pixel before the next one in the current row; it carries across
        /// calls and is 0 at the start of a row.
        /// </summary>
        private int _previousIndex;

        public PalettePacker16(TiffWriteOptions options, int width, int height, int sampleCount, IColorPalette palette, ProcessingSettings settings)
            : base(options, width, height, sampleCount, 16, settings)
        {
            // A null palette throws ArgumentNullException before any field is set.
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-646582516));
            }
            _palette = palette;
            _matcher = new NearestColorMatcher(palette);
        }

        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            NearestColorMatcher matcher = _matcher;
            byte[] output = Output;
            int position = OutputPosition;
            int previous = _previousIndex;
            // GetIndexBits gives how many bits an index of this palette needs, and shift moves the
            // index difference to the top of a 16-bit value; with 4 index bits the shift is 12.
            int indexBits = GetIndexBits(matcher.EntriesCount);
            int shift = 16 - indexBits;
            long remaining = RemainingPixels;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                int index = matcher.GetNearestColorIndex(pixel);
                // Masking with 0xFFFF keeps negative differences as wrapped 16-bit values: index 3
                // after index 1 gives 2 << 12 = 0x2000, and index 1 after index 3 gives -2 << 12,
                // masked to 0xE000.
                int value = ((index - previous) << shift) & 0xFFFF;
                // The 16-bit value is written high byte first.
                output[position++] = (byte)(value >> 8);
                output[position++] = (byte)value;
                remaining--;
                // remaining counts down from RemainingPixels. When it reaches a multiple of
                // RowLength, the pixel just written ended a row, so the next pixel is compared
                // with 0. With RowLength 100 and 250 remaining, the reset comes after the 50th
                // pixel of the call.
                if (remaining % RowLength == 0L)
                {
                    previous = 0;
                }
                else
                {
                    previous = index;
                }
            }
            OutputPosition = position;
            _previousIndex = previous;
        }
    }

    /// <summary>Writes RGBA bytes with a fixed pixel stride.</summary>
    private sealed class Rgba32Packer : PackedRowWriter
    {
        private readonly int _pixelStride;

        public Rgba32Packer(TiffWriteOptions options, int width, int height, int sampleCount, int pixelStride, int bitsPerPixel, ProcessingSettings settings)
            : base(options, width, height, sampleCount, bitsPerPixel, settings)
        {
            _pixelStride = pixelStride;
        }

        /// <summary>
        /// Reorders the packed int into red, green, blue and alpha bytes and advances by
        /// _pixelStride, so with a stride above four the extra bytes of each pixel are left
        /// unwritten.
        /// </summary>
        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            byte[] output = Output;
            int position = OutputPosition;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                byte alpha = (byte)(pixel >> 24);
                byte red = (byte)(pixel >> 16);
                byte green = (byte)(pixel >> 8);
                byte blue = (byte)pixel;
                output[position] = red;
                output[position + 1] = green;
                output[position + 2] = blue;
                output[position + 3] = alpha;
                position += _pixelStride;
            }
            OutputPosition = position;
        }
    }

    /// <summary>Converts RGB pixels through the conversion table into three bytes.</summary>
    private sealed class YCbCrToRgbConverter : ColorTransformRowWriter
    {
        /// <summary>
        /// Fixes the depth at 24 bits per pixel, matching the three bytes ConvertRows writes for
        /// each pixel.
        /// </summary>
        public YCbCrToRgbConverter(int width, int height, int sampleCount, TiffWriteOptions options, ProcessingSettings settings)
            : base(width, height, sampleCount, 24, options, settings)
        {
        }

        /// <summary>
        /// ConversionTable is read as nine blocks of 256 entries, indexed by a channel value. Each
        /// output sample adds one entry per input channel, and the low 16 bits of the sum are
        /// dropped as a fixed-point fraction.
        /// </summary>
        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            int[] table = ConversionTable;
            byte[] output = Output;
            int position = OutputPosition;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                int red = (byte)(pixel >> 16);
                int green = (byte)(pixel >> 8);
                int blue = (byte)pixel;
                // In C#, + binds tighter than >>, so the three entries are summed before the
                // shift; entries 0x100000, 0x200000 and 0x080000 sum to 0x380000, which gives 56.
                int first = table[red] + table[green + 256] + table[blue + 512] >> 16;
                // The second sample uses the blocks at 1536, 1792 and 2048, while the third uses
                // those at 768, 1024 and 1280, so the output order differs from the block order.
                int second = table[red + 1536] + table[green + 1792] + table[blue + 2048] >> 16;
                int third = table[red + 768] + table[green + 1024] + table[blue + 1280] >> 16;
                // Table sums can fall below 0 or rise above 255, so each sample is clamped before
                // the byte cast; without this, 256 would wrap to 0 and -1 to 255.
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
                output[position++] = (byte)first;
                output[position++] = (byte)second;
                output[position++] = (byte)third;
            }
            OutputPosition = position;
        }
    }

    /// <summary>Packs palette indices of two colors into bits.</summary>
    private sealed class Palette1BitPacker : PackedRowWriter
    {
        private readonly IColorPalette _palette;
        private readonly NearestColorMatcher _matcher;

        public Palette1BitPacker(TiffWriteOptions options, int width, int height, int sampleCount, IColorPalette palette, ProcessingSettings settings)
            : base(options, width, height, sampleCount, 1, settings)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-646582505));
            }
            _palette = palette;
            _matcher = new NearestColorMatcher(palette);
        }

        /// <summary>
        /// BitPosition is the next bit to fill in the byte at OutputPosition, counting down from 7,
        /// so pixels fill each byte from its most significant bit. Each pass takes as many pixels
        /// as fit in the current byte: starting at bit 2 with 10 pixels, the first pass fills bits
        /// 2, 1 and 0, and the next pass starts a new byte at bit 7.
        /// </summary>
        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            NearestColorMatcher matcher = _matcher;
            byte[] output = Output;
            int position = OutputPosition;
            int bit = BitPosition;
            while (count > 0)
            {
                int run = Math.Min(bit + 1, count);
                // The existing byte is read back so that bits an earlier call wrote into the same
                // byte are kept; only the bits of this pass change.
                byte current = output[position];
                for (int i = 0; i < run; i++)
                {
                    int index = matcher.GetNearestColorIndex(pixels[offset++]);
                    byte mask = (byte)(1 << bit);
                    // Only palette index 1 sets a bit; index 0, or any other index the matcher
                    // returns, clears it.
                    if (index == 1)
                    {
                        current |= mask;
                    }
                    else
                    {
                        current &= (byte)~mask;
                    }
                    bit--;
                }
                output[position] = current;
                count -= run;
                // A full byte moves the position on. A partial byte keeps the position, and the
                // byte and bit position carry into the next call through BitPosition.
                if (bit < 0)
                {
                    bit = 7;
                    position++;
                }
            }
            OutputPosition = position;
            BitPosition = bit;
        }
    }

    /// <summary>Writes 16-bit palette indices.</summary>
    private sealed class Palette16Packer : PackedRowWriter
    {
        private readonly IColorPalette _palette;
        private readonly NearestColorMatcher _matcher;

        public Palette16Packer(TiffWriteOptions options, int width, int height, int sampleCount, IColorPalette palette, ProcessingSettings settings)
            : base(options, width, height, sampleCount, 16, settings)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-646582279));
            }
            _palette = palette;
            _matcher = new NearestColorMatcher(palette);
        }

        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            NearestColorMatcher matcher = _matcher;
            byte[] output = Output;
            int position = OutputPosition;
            for (int i = 0; i < count; i++)
            {
                // Writes the full index high byte first, without the left alignment
                // Palette4BitPacker16 applies; index 300 becomes 0x01, 0x2C.
                int index = matcher.GetNearestColorIndex(pixels[offset++]);
                output[position++] = (byte)(index >> 8);
                output[position++] = (byte)index;
            }
            OutputPosition = position;
        }
    }

    /// <summary>Writes RGB bytes multiplied by the pixel alpha.</summary>
    private sealed class AlphaPremultiplier24 : PackedRowWriter
    {
        public AlphaPremultiplier24(TiffWriteOptions options, int width, int height, int sampleCount, ProcessingSettings settings)
            : base(options, width, height, sampleCount, 24, settings)
        {
        }

        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            byte[] output = Output;
            int position = OutputPosition;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                // Alpha is scaled to 0..1, and each channel is multiplied by it and truncated: red
                // 200 with alpha 128 gives 200 * 0.50196 = 100.39, written as 100. Alpha itself is
                // not written, so each pixel takes three bytes.
                float alpha = (pixel >> 24 & 255) / 255f;
                byte red = (byte)((pixel >> 16 & 255) * alpha);
                byte green = (byte)((pixel >> 8 & 255) * alpha);
                byte blue = (byte)((pixel & 255) * alpha);
                output[position++] = red;
                output[position++] = green;
                output[position++] = blue;
            }
            OutputPosition = position;
        }
    }

    /// <summary>Writes RGB pixels as 16-bit samples.</summary>
    private sealed class Rgb48Packer : PackedRowWriter
    {
        public Rgb48Packer(TiffWriteOptions options, int width, int height, int sampleCount, ProcessingSettings settings)
            : base(options, width, height, sampleCount, 48, settings)
        {
        }

        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            byte[] output = Output;
            int position = OutputPosition;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                int red = pixel >> 16 & 255;
                int green = pixel >> 8 & 255;
                int blue = pixel & 255;
                // Each 8-bit channel fills the first byte of a two-byte sample and the second byte
                // is zero; each pixel takes six bytes, and the position advances by that fixed
                // amount.
                output[position] = (byte)red;
                output[position + 1] = 0;
                output[position + 2] = (byte)green;
                output[position + 3] = 0;
                output[position + 4] = (byte)blue;
                output[position + 5] = 0;
                position += 6;
            }
            OutputPosition = position;
        }
    }

    /// <summary>Writes RGBA pixels as 16-bit samples.</summary>
    private sealed class Rgba64Packer : PackedRowWriter
    {
        /// <summary>
        /// Number of samples per pixel in Output; the step per pixel is twice this, since each
        /// sample takes two bytes.
        /// </summary>
        private readonly int _samplesPerPixel;
        private readonly bool _associatedAlpha;

        public Rgba64Packer(TiffWriteOptions options, int width, int height, int sampleCount, int samplesPerPixel, int bitsPerPixel, ProcessingSettings settings)
            : base(options, width, height, sampleCount, bitsPerPixel, settings)
        {
            _samplesPerPixel = samplesPerPixel;
            // Read once. With associated alpha storage, the color samples are multiplied by alpha
            // before they are written.
            _associatedAlpha = Options.GetAlphaStorage() == TiffAlphaStorage.Associated;
        }

        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            byte[] output = Output;
            int position = OutputPosition;
            int step = _samplesPerPixel * 2;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                int alpha = pixel >> 24 & 255;
                int red = pixel >> 16 & 255;
                int green = pixel >> 8 & 255;
                int blue = pixel & 255;
                if (_associatedAlpha)
                {
                    // Integer premultiplication truncates: red 200 with alpha 128 gives 25600 /
                    // 255 = 100; alpha 255 leaves a channel unchanged and alpha 0 makes it 0.
                    red = red * alpha / 255;
                    green = green * alpha / 255;
                    blue = blue * alpha / 255;
                }
                // Eight bytes are written per pixel: red, green, blue and alpha, each in the first
                // byte of a zero-padded pair. The position then moves by step.
                output[position] = (byte)red;
                output[position + 1] = 0;
                output[position + 2] = (byte)green;
                output[position + 3] = 0;
                output[position + 4] = (byte)blue;
                output[position + 5] = 0;
                output[position + 6] = (byte)alpha;
                output[position + 7] = 0;
                position += step;
            }
            OutputPosition = position;
        }
    }

    /// <summary>Writes RGBA pixels as 16-bit sample differences.</summary>
    private sealed class Rgba64DeltaEncoder : PackedRowWriter
    {
        private readonly int _samplesPerPixel;
        private readonly bool _associatedAlpha;
        /// <summary>
        /// Last samples written in the current row, after any premultiplication; they carry across
        /// calls and are zeroed at row ends.
        /// </summary>
        private byte _previousAlpha;
        private byte _previousRed;
        private byte _previousGreen;
        private byte _previousBlue;

        public Rgba64DeltaEncoder(TiffWriteOptions options, int width, int height, int sampleCount, int bitsPerPixel, int samplesPerPixel, ProcessingSettings settings)
            : base(options, width, height, sampleCount, bitsPerPixel, settings)
        {
            _samplesPerPixel = samplesPerPixel;
            _associatedAlpha = Options.GetAlphaStorage() == TiffAlphaStorage.Associated;
        }

        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            byte[] output = Output;
            int position = OutputPosition;
            int step = _samplesPerPixel * 2;
            byte previousRed = _previousRed;
            byte previousGreen = _previousGreen;
            byte previousBlue = _previousBlue;
            byte previousAlpha = _previousAlpha;
            long remaining = RemainingPixels;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                int alpha = pixel >> 24 & 255;
                int red = pixel >> 16 & 255;
                int green = pixel >> 8 & 255;
                int blue = pixel & 255;
                if (_associatedAlpha)
                {
                    red = red * alpha / 255;
                    green = green * alpha / 255;
                    blue = blue * alpha / 255;
                }
                // With associated alpha, the differences are taken between premultiplied values,
                // so the history holds premultiplied values too.
                output[position] = (byte)(red - previousRed);
                output[position + 1] = 0;
                output[position + 2] = (byte)(green - previousGreen);
                output[position + 3] = 0;
                output[position + 4] = (byte)(blue - previousBlue);
                output[position + 5] = 0;
                output[position + 6] = (byte)(alpha - previousAlpha);
                output[position + 7] = 0;
                position += step;
                remaining--;
                // Same row-end test as PalettePacker16: a multiple of RowLength in the local
                // countdown means this pixel closed its row, so the next pixel is compared with
                // zero.
                if (remaining % RowLength == 0L)
                {
                    previousAlpha = 0;
                    previousRed = 0;
                    previousGreen = 0;
                    previousBlue = 0;
                }
                else
                {
                    // Every sample here is at most 255, so the byte casts keep the exact values.
                    previousAlpha = (byte)alpha;
                    previousRed = (byte)red;
                    previousGreen = (byte)green;
                    previousBlue = (byte)blue;
                }
            }
            OutputPosition = position;
            _previousRed = previousRed;
            _previousGreen = previousGreen;
            _previousBlue = previousBlue;
            _previousAlpha = previousAlpha;
        }
    }

    /// <summary>Writes palette indices left-aligned in 16-bit values.</summary>
    private sealed class Palette4BitPacker16 : PackedRowWriter
    {
        private readonly IColorPalette _palette;
        private readonly NearestColorMatcher _matcher;

        public Palette4BitPacker16(TiffWriteOptions options, int width, int height, int sampleCount, IColorPalette palette, ProcessingSettings settings)
            : base(options, width, height, sampleCount, 16, settings)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-646582282));
            }
            _palette = palette;
            _matcher = new NearestColorMatcher(palette);
        }

        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            NearestColorMatcher matcher = _matcher;
            byte[] output = Output;
            int position = OutputPosition;
            // Left-aligns each index in 16 bits: with 4 index bits the shift is 12, so index 9
            // becomes 0x9000 and is written as 0x90, 0x00.
            int indexBits = GetIndexBits(matcher.EntriesCount);
            int shift = 16 - indexBits;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                int index = matcher.GetNearestColorIndex(pixel);
                int value = (index << shift) & 0xFFFF;
                output[position++] = (byte)(value >> 8);
                output[position++] = (byte)value;
            }
            OutputPosition = position;
        }
    }

    /// <summary>Converts pixels through the conversion table and writes differences.</summary>
    private sealed class ErrorDiffusionDitherer : ColorTransformRowWriter
    {
        /// <summary>
        /// Last sample triple written; it carries across calls and is cleared once a call uses up
        /// the pixels counted by RemainingPixels.
        /// </summary>
        private byte _previousFirst;
        private byte _previousSecond;
        private byte _previousThird;

        /// <summary>
        /// Passes a sample count of 1 to the base and starts RemainingPixels at width.
        /// </summary>
        public ErrorDiffusionDitherer(int width, int height, int bitsPerPixel, TiffWriteOptions options, ProcessingSettings settings)
            : base(width, height, 1, bitsPerPixel, options, settings)
        {
            RemainingPixels = width;
        }

        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            int[] table = ConversionTable;
            byte[] output = Output;
            int position = OutputPosition;
            byte previousFirst = _previousFirst;
            byte previousSecond = _previousSecond;
            byte previousThird = _previousThird;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                byte red = (byte)(pixel >> 16);
                byte green = (byte)(pixel >> 8);
                byte blue = (byte)pixel;
                // Samples come from ConversionTable through the same fixed-point sums as in
                // YCbCrToRgbConverter and are clamped to 0..255 before differencing.
                int first = table[red] + table[green + 256] + table[blue + 512] >> 16;
                int second = table[red + 1536] + table[green + 1792] + table[blue + 2048] >> 16;
                int third = table[red + 768] + table[green + 1024] + table[blue + 1280] >> 16;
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
                // Each clamped sample is stored as its difference from the previous pixel's
                // sample, wrapping modulo 256; after a reset the history is zero, so the first
                // pixel's samples are written as they are.
                output[position++] = (byte)((byte)first - previousFirst);
                output[position++] = (byte)((byte)second - previousSecond);
                output[position++] = (byte)((byte)third - previousThird);
                previousFirst = (byte)first;
                previousSecond = (byte)second;
                previousThird = (byte)third;
            }
            OutputPosition = position;
            // The history is cleared only when this call's count uses up RemainingPixels; a row
            // end in the middle of a call does not clear it.
            if (RemainingPixels - count == 0L)
            {
                _previousFirst = 0;
                _previousSecond = 0;
                _previousThird = 0;
            }
            else
            {
                _previousFirst = previousFirst;
                _previousSecond = previousSecond;
                _previousThird = previousThird;
            }
        }
    }

    /// <summary>Writes RGB pixels as 16-bit sample differences.</summary>
    private sealed class Rgb48DeltaEncoder : PackedRowWriter
    {
        /// <summary>
        /// Previous samples of the current row, held as ints; they carry across calls and are
        /// zeroed at row ends.
        /// </summary>
        private int _previousRed;
        private int _previousGreen;
        private int _previousBlue;

        public Rgb48DeltaEncoder(TiffWriteOptions options, int width, int height, int sampleCount, ProcessingSettings settings)
            : base(options, width, height, sampleCount, 48, settings)
        {
        }

        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            byte[] output = Output;
            int position = OutputPosition;
            int previousRed = _previousRed;
            int previousGreen = _previousGreen;
            int previousBlue = _previousBlue;
            long remaining = RemainingPixels;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                int red = pixel >> 16 & 255;
                int green = pixel >> 8 & 255;
                int blue = pixel & 255;
                // The low byte of each difference goes into the first byte of the sample pair and
                // the second byte is zero; green 10 after green 20 gives (byte)(-10) = 246.
                int difference = red - previousRed;
                output[position] = (byte)difference;
                output[position + 1] = 0;
                difference = green - previousGreen;
                output[position + 2] = (byte)difference;
                output[position + 3] = 0;
                difference = blue - previousBlue;
                output[position + 4] = (byte)difference;
                output[position + 5] = 0;
                position += 6;
                remaining--;
                // Same row-end countdown as PalettePacker16, so the first pixel of each row is
                // compared with zero.
                if (remaining % RowLength == 0L)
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
            OutputPosition = position;
            _previousRed = previousRed;
            _previousGreen = previousGreen;
            _previousBlue = previousBlue;
        }
    }

    /// <summary>Writes RGB bytes as differences to the previous pixel.</summary>
    private sealed class Rgb24DeltaEncoder : DeltaRowWriter
    {
        public Rgb24DeltaEncoder(TiffWriteOptions options, int width, int height, ProcessingSettings settings)
            : base(options, width, height, 24, settings)
        {
        }

        /// <summary>
        /// Works like DeltaEncoder but writes three bytes per pixel with no gaps and no alpha; the
        /// history stays in PreviousRed, PreviousGreen and PreviousBlue and is reported through
        /// AdvancePixels.
        /// </summary>
        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            byte[] output = Output;
            int position = OutputPosition;
            byte previousRed = PreviousRed;
            byte previousGreen = PreviousGreen;
            byte previousBlue = PreviousBlue;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                byte red = (byte)(pixel >> 16);
                byte green = (byte)(pixel >> 8);
                byte blue = (byte)pixel;
                output[position] = (byte)(red - previousRed);
                output[position + 1] = (byte)(green - previousGreen);
                output[position + 2] = (byte)(blue - previousBlue);
                position += 3;
                previousRed = red;
                previousGreen = green;
                previousBlue = blue;
            }
            OutputPosition = position;
            PreviousRed = previousRed;
            PreviousGreen = previousGreen;
            PreviousBlue = previousBlue;
            AdvancePixels(count);
        }
    }

    /// <summary>Writes 8-bit palette index differences.</summary>
    private sealed class Palette8DeltaEncoder : PackedRowWriter
    {
        private readonly IColorPalette _palette;
        private byte _previousIndex;
        private readonly NearestColorMatcher _matcher;

        /// <summary>
        /// Passes a sample count of 1 and 8 bits per pixel, matching the one index byte written for
        /// each pixel.
        /// </summary>
        public Palette8DeltaEncoder(TiffWriteOptions options, int width, int height, IColorPalette palette, ProcessingSettings settings)
            : base(options, width, height, 1, 8, settings)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-646582480));
            }
            _palette = palette;
            _matcher = new NearestColorMatcher(palette);
        }

        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            NearestColorMatcher matcher = _matcher;
            byte[] output = Output;
            int position = OutputPosition;
            byte previous = _previousIndex;
            for (int i = 0; i < count; i++)
            {
                // The index is cast to a byte, so only its low 8 bits are kept.
                byte index = (byte)matcher.GetNearestColorIndex(pixels[offset++]);
                // Index differences wrap modulo 256: index 2 after index 5 is written as 253.
                output[position++] = (byte)(index - previous);
                previous = index;
            }
            OutputPosition = position;
            // The history is cleared only when this call covers all of RemainingPixels; otherwise
            // the last index carries into the next call.
            if (RemainingPixels - count == 0L)
            {
                _previousIndex = 0;
            }
            else
            {
                _previousIndex = previous;
            }
        }
    }

    /// <summary>Writes 8-bit palette indices.</summary>
    private sealed class Palette8Packer : PackedRowWriter
    {
        private readonly IColorPalette _palette;
        private readonly NearestColorMatcher _matcher;

        public Palette8Packer(TiffWriteOptions options, int width, int height, int sampleCount, IColorPalette palette, ProcessingSettings settings)
            : base(options, width, height, sampleCount, 8, settings)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-646582483));
            }
            _palette = palette;
            _matcher = new NearestColorMatcher(palette);
        }

        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            NearestColorMatcher matcher = _matcher;
            byte[] output = Output;
            int position = OutputPosition;
            for (int i = 0; i < count; i++)
            {
                // Only the low 8 bits of each index are written, one byte per pixel.
                byte index = (byte)matcher.GetNearestColorIndex(pixels[offset++]);
                output[position++] = index;
            }
            OutputPosition = position;
        }
    }

    /// <summary>Packs 4-bit palette indices two per byte.</summary>
    private sealed class Palette4Packer : PackedRowWriter
    {
        private readonly IColorPalette _palette;
        private readonly NearestColorMatcher _matcher;

        public Palette4Packer(TiffWriteOptions options, int width, int height, int sampleCount, IColorPalette palette, ProcessingSettings settings)
            : base(options, width, height, sampleCount, 4, settings)
        {
            if (palette == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-646582502));
            }
            _palette = palette;
            _matcher = new NearestColorMatcher(palette);
        }

        /// <summary>
        /// Packs two indices per byte, high nibble first. BitPosition is 7 at a fresh byte and 3
        /// after the high nibble, so (bit + 1) &gt;&gt; 2 gives how many nibbles still fit: 2 or 1.
        /// </summary>
        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            NearestColorMatcher matcher = _matcher;
            byte[] output = Output;
            int position = OutputPosition;
            int bit = BitPosition;
            while (count > 0)
            {
                int run = Math.Min((bit + 1) >> 2, count);
                byte current = output[position];
                for (int i = 0; i < run; i++)
                {
                    int index = matcher.GetNearestColorIndex(pixels[offset++]);
                    // shift is 4 for the high nibble and 0 for the low one. The target nibble is
                    // cleared before the index is ORed in, so the other nibble, written earlier,
                    // survives.
                    int shift = bit - 3;
                    current &= (byte)~(15 << shift);
                    current |= (byte)(index << shift);
                    bit -= 4;
                }
                output[position] = current;
                count -= run;
                // After the low nibble, bit falls to -1 and the position moves to the next byte; a
                // byte left at bit 3 stays current for the next call.
                if (bit < 0)
                {
                    bit = 7;
                    position++;
                }
            }
            OutputPosition = position;
            BitPosition = bit;
        }
    }

    /// <summary>Blends pixels over the background color and writes 16-bit converted samples.</summary>
    private sealed class BackgroundBlend48 : ColorTransformRowWriter
    {
        public BackgroundBlend48(int width, int height, int sampleCount, TiffWriteOptions options, ProcessingSettings settings)
            : base(width, height, sampleCount, 48, options, settings)
        {
        }

        protected override void ConvertRows(int[] pixels, int offset, int count)
        {
            int[] table = ConversionTable;
            byte[] output = Output;
            int position = OutputPosition;
            // The background color is read once per call, and pixels are composited over it before
            // table conversion.
            int backgroundRed = Options.GetBackgroundColor().R;
            int backgroundGreen = Options.GetBackgroundColor().G;
            int backgroundBlue = Options.GetBackgroundColor().B;
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[offset++];
                int alpha = pixel >> 24 & 255;
                int red = pixel >> 16 & 255;
                int green = pixel >> 8 & 255;
                int blue = pixel & 255;
                // Blends by alpha with integer division: red 200 with alpha 64 over background red
                // 255 gives (12800 + 48705) / 255 = 241. Alpha 255 keeps the pixel and alpha 0
                // gives the background.
                red = (red * alpha + backgroundRed * (255 - alpha)) / 255;
                green = (green * alpha + backgroundGreen * (255 - alpha)) / 255;
                blue = (blue * alpha + backgroundBlue * (255 - alpha)) / 255;
                // The blended channels stay within 0..255, so they are valid table indices; the
                // sums are then clamped as in YCbCrToRgbConverter.
                int first = table[red] + table[green + 256] + table[blue + 512] >> 16;
                int second = table[red + 1536] + table[green + 1792] + table[blue + 2048] >> 16;
                int third = table[red + 768] + table[green + 1024] + table[blue + 1280] >> 16;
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
                // Each converted sample fills the first byte of a two-byte pair and the second
                // byte is zero, six bytes per pixel.
                output[position] = (byte)first;
                output[position + 1] = 0;
                output[position + 2] = (byte)second;
                output[position + 3] = 0;
                output[position + 4] = (byte)third;
                output[position + 5] = 0;
                position += 6;
            }
            OutputPosition = position;
        }
    }
}
