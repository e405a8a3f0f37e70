/*
 * Expands a one-bit-per-pixel bitmap into rows of a target pixel format, a clear bit giving a
 * first color and a set bit a second. The constructor converts the two colors once and builds
 * lookup patterns: a 256-entry table of eight packed pixels per source byte for formats up to 32
 * bits, or two per-pixel channel patterns for CMYK or CMYKA above 32 bits. WriteIndexedPixels then
 * picks the matching write path by the same format test.
 */
using Aspose.PSD;
using System;

internal sealed class PaletteRowExpander
{
    private readonly int bitsPerPixel;
    /// <summary>
    /// Either 256 entries indexed by a whole source byte, or two entries indexed by one bit holding
    /// one pixel's channel bytes.
    /// </summary>
    private readonly byte[][] patterns;
    /// <summary>
    /// One bit per pixel; within a byte, bit 0 is the first pixel on both write paths.
    /// </summary>
    private readonly byte[] indexData;
    private readonly int width;
    private readonly RawDataSettings settings;
    private readonly int lineSize;

    public PaletteRowExpander(byte alpha, byte[] indexData, Rectangle bounds, RawDataSettings settings, object options)
    {
        if (indexData == null || indexData.Length == 0) {
            throw new ArgumentNullException(StringTable.DecodeString(2109672106));
        }
        this.lineSize = settings.LineSize;
        this.bitsPerPixel = settings.PixelDataFormat.BitsPerPixel;
        // This test must match the one in WriteIndexedPixels, since each pattern table shape fits
        // only its own write path.
        if (((settings.PixelDataFormat == PixelDataFormat.Cmyk) || (settings.PixelDataFormat == PixelDataFormat.Cmyka))
            && (settings.PixelDataFormat.BitsPerPixel > 0x20)) {
            this.patterns = PaletteRowExpander.BuildPixelPatterns(ColorConversionHelper.WhiteArgb(), ColorConversionHelper.BlackArgb(), alpha, settings, options);
        } else {
            int[] colors = PaletteRowExpander.GetColorRange(alpha, settings, options);
            this.patterns = PaletteRowExpander.BuildBitLookupTable(colors, this.bitsPerPixel);
        }
        this.indexData = indexData;
        this.width = bounds.Width;
        this.settings = settings;
    }
    /// <summary>
    /// BitMasks[j] isolates bit j of a source byte, the bit for its j-th pixel.
    /// </summary>
    private static readonly byte[] BitMasks = new byte[] { 1, 2, 4, 8, 0x10, 0x20, 0x40, 0x80 };
    /// <summary>
    /// Returns the two colors as right-aligned values in the target format, index 0 for a clear
    /// bit. If white and black convert to the same value, the palette's first and last entries are
    /// tried; if those match too, or there is no palette, ArgumentException is thrown.
    /// </summary>
    public static int[] GetColorRange(byte alpha, RawDataSettings settings, object options)
    {
        int firstColor = ColorConversionHelper.WhiteArgb();
        int secondColor = ColorConversionHelper.BlackArgb();
        IColorPalette colorPalette = settings.ColorPalette;
        int[] colors = PaletteRowExpander.ConvertTwoColors(firstColor, secondColor, colorPalette, alpha, settings, options);
        if ((colors[0] == colors[1]) && (colorPalette != null)) {
            firstColor = colorPalette.GetArgb32Color(0);
            secondColor = colorPalette.GetArgb32Color(colorPalette.EntriesCount - 1);
            colors = PaletteRowExpander.ConvertTwoColors(firstColor, secondColor, colorPalette, alpha, settings, options);
        }
        if (colors[0] == colors[1]) {
            throw new ArgumentException(StringTable.DecodeString(2109672265), StringTable.DecodeString(2109672145));
        }
        return colors;
    }

    /// <summary>
    /// Copies one channel pattern per source bit. Reading starts at bit 0 of the first source byte
    /// and writing at destination index 0 whatever the region's position, and source bits run on
    /// across rows without per-row alignment.
    /// </summary>
    private void WriteCmykPixels(Rectangle area, byte[] destination, Rectangle bounds)
    {
        Rectangle region = Rectangle.Intersect(area, bounds);
        byte[] source = this.indexData;
        int channelsCount = this.settings.PixelDataFormat.ChannelsCount;
        int byteIndex = 0;
        int bitIndex = 0;
        int outIndex = 0;
        // Bytes skipped after each output row: a LineSize of 100 with a 20-pixel, four-channel
        // region leaves 20.
        int rowPadding = this.settings.LineSize - (region.Width * channelsCount);
        for (int i = 0; i < region.Height; i++)
        {
            for (int j = 0; j < region.Width; j++)
            {
                if (bitIndex == 8)
                {
                    byteIndex++;
                    bitIndex = 0;
                }
                byte bit = (byte)((source[byteIndex] >> bitIndex) & 1);
                byte[] pattern = this.patterns[bit];
                for (int k = 0; k < channelsCount; k++)
                {
                    destination[outIndex++] = pattern[k];
                }
                bitIndex++;
            }
            outIndex += rowPadding;
        }
    }

    /// <summary>
    /// Packed path: per row, looks up each source byte's eight-pixel pattern and streams the needed
    /// bits through a 32-bit accumulator, flushing its top byte when full. Destination bits outside
    /// the region in a row's first and last byte are preserved.
    /// </summary>
    public void WriteIndexedPixels(Rectangle area, byte[] destination, Rectangle bounds)
    {
        if ((this.settings.PixelDataFormat == PixelDataFormat.Cmyk) || (this.settings.PixelDataFormat == PixelDataFormat.Cmyka)) {
            if (this.settings.PixelDataFormat.BitsPerPixel > 0x20) {
                this.WriteCmykPixels(area, destination, bounds);
                return;
            }
        }
        Rectangle region = Rectangle.Intersect(area, bounds);
        // Destination start is the row offset plus whole bytes of the horizontal bit offset; at 1
        // bit per pixel, a region three pixels right of bounds starts at byte 0 with startBit 3.
        int bitOffset = (region.Left - bounds.Left) * this.bitsPerPixel;
        int startBit = bitOffset % 8;
        int rowOffset = (region.Top - bounds.Top) * this.lineSize;
        rowOffset += bitOffset / 8;
        int pixelIndex = (region.Top * this.width) + region.Left;
        for (int i = 0; i < region.Height; i++)
        {
            int pixelInByte = pixelIndex % 8;
            int sourceIndex = pixelIndex / 8;
            int remaining = region.Width;
            // The first source byte may be entered part way, so only its last 8 - pixelInByte
            // pixels are used, and patternByte and patternShift skip the bits of the pixels before
            // them.
            int count = Math.Min(8 - pixelInByte, remaining);
            int patternBits = pixelInByte * this.bitsPerPixel;
            int patternByte = patternBits / 8;
            int patternShift = patternBits % 8;
            int outIndex = rowOffset;
            int pendingBits = 0;
            int accumulator = 0;
            // When the region starts inside a destination byte, that byte's leading startBit bits
            // are kept by loading them into the accumulator's top.
            if (startBit != 0)
            {
                byte firstByte = destination[outIndex];
                firstByte = (byte)(firstByte & ~((1 << (8 - startBit)) - 1));
                accumulator = firstByte << 24;
                pendingBits = startBit;
            }
            while (count > 0)
            {
                byte[] pattern = this.patterns[this.indexData[sourceIndex]];
                int shift = 0x18 - pendingBits;
                int bitsLeft = count * this.bitsPerPixel;
                do
                {
                    // patternShift drops skipped pixels only on the first byte, being reset right
                    // after. At 1 bit per pixel, pixelInByte 3 and startBit 3, five bits join the
                    // three kept bits to fill one byte.
                    byte value = (byte)(pattern[patternByte++] << patternShift);
                    accumulator |= value << shift;
                    pendingBits += 8 - patternShift;
                    shift = 0x18 - pendingBits;
                    bitsLeft -= 8 - patternShift;
                    patternShift = 0;
                    // Bits taken beyond the pixels still needed are removed from the count, so
                    // only needed bits are flushed or merged.
                    if (bitsLeft < 0)
                    {
                        pendingBits += bitsLeft;
                    }
                    // Flushing waits until more than 24 bits are pending or this source byte is
                    // done, so pending bits stay within 32.
                    if ((pendingBits <= 0x18) && (bitsLeft > 0)) {
                        continue;
                    }
                    while (pendingBits >= 8)
                    {
                        destination[outIndex++] = (byte)(accumulator >> 0x18);
                        accumulator = accumulator << 8;
                        pendingBits -= 8;
                    }
                    shift = 0x18 - pendingBits;
                }
                while (bitsLeft > 0);
                remaining -= count;
                patternByte = 0;
                sourceIndex++;
                count = Math.Min(8, remaining);
            }
            // A partial last byte is merged: its leading pendingBits bits come from the
            // accumulator, the rest keep the destination's bits.
            if (pendingBits > 0)
            {
                byte lastByte = destination[outIndex];
                int mask = (1 << (8 - pendingBits)) - 1;
                lastByte = (byte)(lastByte & mask);
                mask = ~mask;
                accumulator = (accumulator >> 0x18) & mask;
                lastByte = (byte)(lastByte | accumulator);
                destination[outIndex] = lastByte;
            }
            rowOffset += this.lineSize;
            pixelIndex += this.width;
        }
    }

    /// <summary>
    /// Packs each possible byte's eight pixels with the first pixel in the most significant bits:
    /// at 2 bits per pixel with colors {0, 3}, byte 0x03 gives pixels 3,3,0,0,0,0,0,0, so bytes
    /// 0xF0 and 0x00.
    /// </summary>
    private static byte[][] BuildBitLookupTable(int[] colors, int bitsPerPixel)
    {
        int i;
        int bitCount;
        byte[][] table = new byte[0x100][];
        int byteIndex;
        int patternLength = ((8 * bitsPerPixel) + 7) / 8;
        for (i = 0; i < 0x100; i++)
        {
            table[i] = new byte[patternLength];
            bitCount = 0;
            int accumulator = 0;
            byteIndex = 0;
            for (int j = 0; j < 8; j++)
            {
                int bit = (i & BitMasks[j]) >> j;
                int color = colors[bit];
                int shift = (0x20 - bitsPerPixel) - bitCount;
                accumulator |= color << shift;
                bitCount += bitsPerPixel;
                while (bitCount >= 8)
                {
                    table[i][byteIndex] = (byte)(accumulator >> 0x18);
                    byteIndex++;
                    bitCount -= 8;
                    accumulator = accumulator << 8;
                }
            }
            if (bitCount > 0)
            {
                table[i][byteIndex] = (byte)(accumulator >> 0x18);
            }
        }
        return table;
    }

    /// <summary>
    /// Converts two ARGB colors through a one-pixel converter and returns each as a right-aligned
    /// int; formats above 32 bits per pixel are rejected.
    /// </summary>
    private static int[] ConvertTwoColors(int first, int second, IColorPalette palette, byte alpha, RawDataSettings settings, object options)
    {
        int bitsPerPixel = settings.PixelDataFormat.BitsPerPixel;
        if (bitsPerPixel > 0x20) {
            throw new NotImplementedException(StringTable.DecodeString(2109672131));
        }
        // Two 4-byte source pixels, each red, green, blue and then the given alpha; the inputs'
        // own alpha bytes are ignored.
        byte[] source = new byte[8];
        source[0] = (byte)(first >> 0x10);
        source[1] = (byte)(first >> 8);
        source[2] = (byte)first;
        source[3] = alpha;
        source[4] = (byte)(second >> 0x10);
        source[5] = (byte)(second >> 8);
        source[6] = (byte)second;
        source[7] = alpha;
        PixelDataFormat pixelDataFormat = PixelDataFormat.Rgb32Bpp;
        Rectangle destRect = new Rectangle(0, 0, 1, 1);
        PixelConverterBase converter = PixelConverterFactory.ConvertPixels(1, 1, 4,
                                 null,
                                 pixelDataFormat, destRect,
                                 palette,
                                 settings.PixelDataFormat, 4,
                                 settings.DitheringMethod, settings.IndexedColorConverter, settings.CustomColorConverter, settings.FallbackIndex, options);
        int bytesPerPixel = (bitsPerPixel + 7) / 8;
        byte[] destBuffer = new byte[bytesPerPixel * 2];
        if (converter.ReadPixels(destRect, source, 0, destBuffer, 0) != bytesPerPixel) {
            throw new ArgumentException(StringTable.DecodeString(2109671940));
        }
        if (converter.ReadPixels(destRect, source, 4, destBuffer, bytesPerPixel) != bytesPerPixel) {
            throw new ArgumentException(StringTable.DecodeString(2109671940));
        }
        int[] result = new int[2];
        // padding is the unused low bits of the last byte, dropped after assembling bytes most
        // significant first: at 4 bits per pixel, 0xA0 becomes 0xA; at 24 bits nothing shifts.
        int padding = 8 - (bitsPerPixel % 8);
        if (padding == 8) {
            padding = 0;
        }

        for (int i = 0; i < 2; i++)
        {
            int value = 0;
            for (int j = 0; j < bytesPerPixel; j++)
            {
                value = value << 8;
                value |= destBuffer[(i * bytesPerPixel) + j];
            }
            result[i] = value >> padding;
        }
        return result;
    }

    /// <summary>
    /// Builds one channel pattern per color: red, green and blue bytes of both colors go through
    /// CMYK conversion as a two-pixel row, and for CMYKA the given alpha is appended as a fifth
    /// byte. Index 0 holds the first color, index 1 the second.
    /// </summary>
    internal static byte[][] BuildPixelPatterns(int first, int second, byte alpha, RawDataSettings settings, object options)
    {
        PixelDataFormat pixelDataFormat = settings.PixelDataFormat;
        byte[] firstPattern = null;
        byte[] secondPattern = null;
        byte[] converted = null;
        byte[] rgb = new byte[6];
        rgb[0] = (byte)(first >> 0x10);
        rgb[1] = (byte)(first >> 8);
        rgb[2] = (byte)first;
        rgb[3] = (byte)(second >> 0x10);
        rgb[4] = (byte)(second >> 8);
        rgb[5] = (byte)second;
        if ((pixelDataFormat == PixelDataFormat.Cmyk) || (pixelDataFormat == PixelDataFormat.Cmyka))
        {
            PixelDataFormat srcDataFormat = PixelDataFormat.Rgb24Bpp;
            Rectangle destRect = new Rectangle(0, 0, 2, 1);
            PixelConverterBase converter = new CmykFromRgbConverter();
            converter.Initialize(2, 1, 6,
                           null,
                           srcDataFormat, destRect, null,
                           PixelDataFormat.Cmyk, 8,
                           settings.DitheringMethod, null, null, 0, options);
            byte[] cmyk = new byte[8];
            converter.ReadPixels(destRect, rgb, 0, cmyk, 0);
            converted = cmyk;
        }
        else
        {
            converted = rgb;
        }
        if (pixelDataFormat == PixelDataFormat.Cmyka)
        {
            firstPattern = new byte[5];
            firstPattern[0] = converted[0];
            firstPattern[1] = converted[1];
            firstPattern[2] = converted[2];
            firstPattern[3] = converted[3];
            firstPattern[4] = alpha;
            secondPattern = new byte[5];
            secondPattern[0] = converted[4];
            secondPattern[1] = converted[5];
            secondPattern[2] = converted[6];
            secondPattern[3] = converted[7];
            secondPattern[4] = alpha;
        }
        else
        {
            firstPattern = new byte[4];
            firstPattern[0] = converted[0];
            firstPattern[1] = converted[1];
            firstPattern[2] = converted[2];
            firstPattern[3] = converted[3];
            secondPattern = new byte[4];
            secondPattern[0] = converted[4];
            secondPattern[1] = converted[5];
            secondPattern[2] = converted[6];
            secondPattern[3] = converted[7];
        }
        byte[][] patterns = new byte[2][];
        patterns[0] = firstPattern;
        patterns[1] = secondPattern;
        return patterns;
    }
}
