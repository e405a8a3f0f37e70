/*
 * Paints a one-bit-per-pixel mask into a target pixel buffer, turning each clear bit into the
 * white color and each set bit into the black color of the export format. The constructor prepares
 * a palette once: for the default CMYK format or fgon, a two-entry table of converted color bytes
 * used by PaintBilevelRows; otherwise two packed color words from ComputeWordPalette that
 * ExpandPalette turns into a 256-entry table mapping a whole mask byte to eight packed pixels.
 * PaintRows then copies table entries row by row, bit-aligned within the target stride.
 */
using System;
using ZenviNor;

internal sealed class IndexedBitmapPainter
{
    /// <summary>
    /// BitMasks[j] isolates bit j of a mask byte; bit 0 is the first of the eight pixels packed
    /// into a table entry.
    /// </summary>
    private static readonly byte[] BitMasks = new byte[8]
    {
        1,
        2,
        4,
        8,
        16,
        32,
        64,
        128
    };
    /// <summary>
    /// Sum of the export format's component bit widths, i.e. the width of one packed pixel.
    /// </summary>
    private readonly int bitsPerPixel;
    /// <summary>
    /// Either two entries indexed by a single mask bit (CMYK path) or 256 entries indexed by a
    /// whole mask byte, each then holding bitsPerPixel bytes for eight pixels.
    /// </summary>
    private readonly byte[][] paletteTable;
    /// <summary>
    /// One bit per pixel, least significant bit first within each byte.
    /// </summary>
    private readonly byte[] maskBits;
    /// <summary>
    /// Pixels per mask row; PaintRows advances the mask position by this much for each row.
    /// </summary>
    private readonly int width;
    private readonly RenderOptions6 options;
    /// <summary>
    /// Bytes per target row, taken from the options' channel count.
    /// </summary>
    private readonly int stride;

    public IndexedBitmapPainter(byte alpha, byte[] maskBits, Rectangle bounds, RenderOptions6 options, object context)
    {
        // A null or empty mask is rejected before any palette work is done.
        if (maskBits == null || maskBits.Length == 0)
        {
            throw new ArgumentNullException("defaultColorValue");
        }
        this.stride = options.GetChannelCount();
        this.bitsPerPixel = options.GetExportSettings().GetComponentSum();
        // The two CMYK formats store whole converted pixels picked bit by bit; every other format
        // uses packed words so pixels narrower than a byte can be written.
        if (options.GetExportSettings() == ColorValue.GetCmykDefault() || options.GetExportSettings() == ColorValue.fgon())
        {
            this.paletteTable = BuildPaletteTable(ColorUtilities.GetWhiteArgb(), ColorUtilities.GetBlackArgb(), alpha, options, context);
        }
        else
        {
            int[] words = ComputeWordPalette(alpha, options, context);
            this.paletteTable = ExpandPalette(words, this.bitsPerPixel);
        }
        this.maskBits = maskBits;
        this.width = bounds.Width;
        this.options = options;
    }

    /// <summary>
    /// Converts white and black into the export pixel format and returns them as right-aligned
    /// integers, index 0 for white and index 1 for black.
    /// </summary>
    public static int[] ComputeWordPalette(byte alpha, RenderOptions6 options, object context)
    {
        int white = ColorUtilities.GetWhiteArgb();
        int black = ColorUtilities.GetBlackArgb();
        int bitsPerEntry = options.GetExportSettings().GetComponentSum();
        // An entry wider than 32 bits cannot fit in one int word.
        if (bitsPerEntry > 32)
        {
            throw new NotImplementedException("bitsPerEntry > 32");
        }
        ColorValue sourceFormat = ColorValue.GetBgrDefault();
        // Two 4-byte source pixels, white then black, each as color bits 16–23, 8–15 and 0–7
        // followed by alpha, handed to the converter as the BGR default format.
        byte[] source = new byte[8]
        {
            (byte)((white & 0xFF0000) >> 16),
            (byte)((white & 0xFF00) >> 8),
            (byte)(white & 0xFF),
            alpha,
            (byte)((black & 0xFF0000) >> 16),
            (byte)((black & 0xFF00) >> 8),
            (byte)(black & 0xFF),
            alpha
        };
        Rectangle area = new Rectangle(0, 0, 1, 1);
        // Converter for a single 1×1 pixel; it is run twice below, once per color, at source
        // offsets 0 and 4.
        PixelRowWriter writer = ConverterRegistry.CreateConverter(1, 1, 4, null, sourceFormat, area, options.GetColorPalette(), options.GetExportSettings(), 4, options.GetQuantizer(), options.GetEncoder(), options.GetFilter(), options.GetPixelDepth(), context);
        int bytesPerEntry = (bitsPerEntry + 7) / 8;
        byte[] converted = new byte[bytesPerEntry * 2];
        // Each conversion must yield exactly one entry's bytes; any other count throws rather than
        // leaving a wrong palette.
        if (writer.WriteRegion(area, source, 0, converted, 0) != bytesPerEntry)
        {
            throw new Exception("Error in subsampling");
        }
        if (writer.WriteRegion(area, source, 4, converted, bytesPerEntry) != bytesPerEntry)
        {
            throw new Exception("Error in subsampling");
        }
        int[] words = new int[2];
        // Drops the padding bits at the low end of the last byte: with 12 bits per entry, bytes
        // 0xAB 0xC0 form 0xABC0, and shift 4 gives 0xABC; whole-byte widths give shift 0.
        int shift = 8 - bitsPerEntry % 8;
        if (shift == 8)
        {
            shift = 0;
        }
        for (int i = 0; i < 2; i++)
        {
            int word = 0;
            // Assembles the entry's bytes most significant first.
            for (int j = 0; j < bytesPerEntry; j++)
            {
                word <<= 8;
                word |= converted[i * bytesPerEntry + j];
            }
            words[i] = word >> shift;
        }
        return words;
    }

    /// <summary>
    /// Reads mask bits consecutively from the first bit of maskBits, regardless of where the region
    /// lies inside bounds, and writes componentCount bytes of the matching palette entry per pixel
    /// starting at target index 0.
    /// </summary>
    private void PaintBilevelRows(Rectangle area, byte[] target, Rectangle bounds)
    {
        Rectangle region = Rectangle.Intersect(area, bounds);
        byte[] source = this.maskBits;
        int componentCount = this.options.GetExportSettings().GetComponentCount();
        int byteIndex = 0;
        int bitIndex = 0;
        int targetIndex = 0;
        // Bytes to skip at each row end: with region width 3, 4 components and a channel count of
        // 16, 12 bytes are written and 4 skipped.
        int padding = this.options.GetChannelCount() - region.Width * componentCount;
        for (int row = 0; row < region.Height; row++)
        {
            int column = 0;
            while (column < region.Width)
            {
                // The bit position rolls into the next byte only when the next pixel needs it and
                // is not reset at row ends, so rows are packed back to back in the mask.
                if (bitIndex == 8)
                {
                    byteIndex++;
                    bitIndex = 0;
                }
                byte bit = (byte)(source[byteIndex] >> bitIndex & 1);
                byte[] entry = this.paletteTable[bit];
                for (int j = 0; j < componentCount; j++)
                {
                    target[targetIndex++] = entry[j];
                }
                column++;
                bitIndex++;
            }
            targetIndex += padding;
        }
    }

    /// <summary>
    /// Routes the CMYK formats to PaintBilevelRows; otherwise, for each row, it splices the table
    /// entries of successive mask bytes into the target at bit granularity, keeping bits outside
    /// the region.
    /// </summary>
    public void PaintRows(Rectangle area, byte[] target, Rectangle bounds)
    {
        if (this.options.GetExportSettings() == ColorValue.GetCmykDefault() || this.options.GetExportSettings() == ColorValue.fgon())
        {
            this.PaintBilevelRows(area, target, bounds);
            return;
        }
        Rectangle region = Rectangle.Intersect(area, bounds);
        // With 4 bits per pixel and the region starting 3 pixels right of bounds, leadingBits is
        // 12, so one whole byte is skipped and writing starts at bit 4.
        int leadingBits = (region.Left - bounds.Left) * this.bitsPerPixel;
        int startBit = leadingBits % 8;
        int rowOffset = (region.Top - bounds.Top) * this.stride;
        rowOffset += leadingBits / 8;
        // Mask bit index of the region's first pixel, counting width pixels per row from
        // coordinate 0.
        int pixelIndex = region.Top * this.width + region.Left;
        for (int row = 0; row < region.Height; row++)
        {
            // For pixelIndex 13: maskIndex 1 and pixelInByte 5, so the first chunk takes at most 3
            // pixels; with 4 bits per pixel, entryBitOffset 20 gives entryIndex 2 and bitShift 4,
            // skipping the five earlier pixels in the table entry.
            int pixelInByte = pixelIndex % 8;
            int maskIndex = pixelIndex / 8;
            int remainingPixels = region.Width;
            int pixelCount = Math.Min(8 - pixelInByte, remainingPixels);
            int entryBitOffset = pixelInByte * this.bitsPerPixel;
            int entryIndex = entryBitOffset / 8;
            int bitShift = entryBitOffset % 8;
            int targetIndex = rowOffset;
            int accumulatedBits = 0;
            int accumulator = 0;
            // Keeps the high startBit bits of the first target byte, which belong to pixels left
            // of the region; startBit 3 keeps mask 0xE0.
            if (startBit != 0)
            {
                accumulator = (byte)(target[targetIndex] & ~((256 >> startBit) - 1)) << 24;
                accumulatedBits = startBit;
            }
            while (pixelCount > 0)
            {
                // Table entry for the current mask byte, holding all eight of its pixels packed.
                byte[] entry = this.paletteTable[this.maskBits[maskIndex]];
                // The accumulator's top byte is the next output byte; new bits are placed just
                // below those already gathered.
                int shift = 24 - accumulatedBits;
                int remainingBits = pixelCount * this.bitsPerPixel;
                do
                {
                    // bitShift drops skipped leading bits only in the first byte of the first
                    // chunk and is zeroed after one use.
                    byte shifted = (byte)(entry[entryIndex++] << bitShift);
                    accumulator |= shifted << shift;
                    accumulatedBits += 8 - bitShift;
                    shift = 24 - accumulatedBits;
                    remainingBits -= 8 - bitShift;
                    bitShift = 0;
                    // When the last byte carried more bits than the chunk needs, the surplus is
                    // taken off the count; those bits stay in the accumulator below the counted
                    // ones, and the row-end merge keeps only counted bits.
                    if (remainingBits < 0)
                    {
                        accumulatedBits += remainingBits;
                    }
                    // Flushes whole bytes once more than 24 bits are held, so the next byte always
                    // fits, or when the chunk is done.
                    if (accumulatedBits > 24 || remainingBits <= 0)
                    {
                        while (accumulatedBits >= 8)
                        {
                            target[targetIndex++] = (byte)(accumulator >> 24);
                            accumulator <<= 8;
                            accumulatedBits -= 8;
                        }
                        shift = 24 - accumulatedBits;
                    }
                }
                while (remainingBits > 0);
                // Later chunks start at pixel 0 of the next mask byte and take up to 8 pixels.
                remainingPixels -= pixelCount;
                entryIndex = 0;
                maskIndex++;
                pixelCount = Math.Min(8, remainingPixels);
            }
            // Merges the last partial byte: with 3 leftover bits, the target byte keeps its low 5
            // bits (mask 0x1F) and takes its top 3 from the accumulator, so pixels right of the
            // region survive.
            if (accumulatedBits > 0)
            {
                byte last = target[targetIndex];
                int keepMask = (1 << 8 - accumulatedBits) - 1;
                last = (byte)(last & keepMask);
                keepMask = ~keepMask;
                accumulator = accumulator >> 24 & keepMask;
                last = (byte)(last | accumulator);
                target[targetIndex] = last;
            }
            rowOffset += this.stride;
            pixelIndex += this.width;
        }
    }

    /// <summary>
    /// For each mask byte i, pixel j (from bit j, least significant first) gets words[bit], packed
    /// most significant first at bitsPerEntry bits, so each entry is exactly bitsPerEntry bytes;
    /// with 4 bits and i = 0x03 the first byte holds words[1] twice and the other three hold
    /// words[0] twice.
    /// </summary>
    private static byte[][] ExpandPalette(int[] words, int bitsPerEntry)
    {
        byte[][] table = new byte[256][];
        int totalBits = 8 * bitsPerEntry;
        int bytesPerEntry = (totalBits + 7) / 8;
        for (int i = 0; i < 256; i++)
        {
            table[i] = new byte[bytesPerEntry];
            int accumulatedBits = 0;
            int accumulator = 0;
            int byteIndex = 0;
            for (int j = 0; j < 8; j++)
            {
                int bit = (i & BitMasks[j]) >> j;
                int word = words[bit];
                // Aligns the word just below the bits already gathered, counting from the
                // accumulator's top.
                int shift = 32 - bitsPerEntry - accumulatedBits;
                accumulator |= word << shift;
                accumulatedBits += bitsPerEntry;
                while (accumulatedBits >= 8)
                {
                    table[i][byteIndex] = (byte)(accumulator >> 24);
                    byteIndex++;
                    accumulatedBits -= 8;
                    accumulator <<= 8;
                }
            }
            if (accumulatedBits > 0)
            {
                table[i][byteIndex] = (byte)(accumulator >> 24);
            }
        }
        return table;
    }

    /// <summary>
    /// Builds a two-entry table, index 0 from firstColor and index 1 from secondColor, converting
    /// both colors' RGB bytes to CMYK in one 2×1 pass; fgon entries get alpha as a fifth byte, the
    /// default CMYK format four bytes. The constructor calls it only for these two formats.
    /// </summary>
    internal static byte[][] BuildPaletteTable(int firstColor, int secondColor, byte alpha, RenderOptions6 options, object context)
    {
        ColorValue format = options.GetExportSettings();
        byte[] first = null;
        byte[] converted = null;
        byte[] second = null;
        // Only color bits 16–23, 8–15 and 0–7 are used; each color's top byte is ignored.
        byte[] source = new byte[6]
        {
            (byte)((firstColor & 0xFF0000) >> 16),
            (byte)((firstColor & 0xFF00) >> 8),
            (byte)(firstColor & 0xFF),
            (byte)((secondColor & 0xFF0000) >> 16),
            (byte)((secondColor & 0xFF00) >> 8),
            (byte)(secondColor & 0xFF)
        };
        if (format == ColorValue.GetCmykDefault() || format == ColorValue.fgon())
        {
            ColorValue sourceFormat = ColorValue.GetBgrTriple();
            Rectangle area = new Rectangle(0, 0, 2, 1);
            RgbToCmykConverter3 converter = new RgbToCmykConverter3();
            converter.Configure(2, 1, 6, null, sourceFormat, area, null, ColorValue.GetCmykDefault(), 8, options.GetQuantizer(), null, null, 0, context);
            // The 8-byte buffer receives four bytes per color, first color first.
            byte[] buffer = new byte[8];
            converted = buffer;
            converter.WriteRegion(area, source, 0, converted, 0);
        }
        else
        {
            converted = source;
        }
        if (format == ColorValue.fgon())
        {
            first = new byte[]
            {
                converted[0],
                converted[1],
                converted[2],
                converted[3],
                alpha
            };
            second = new byte[]
            {
                converted[4],
                converted[5],
                converted[6],
                converted[7],
                alpha
            };
        }
        else
        {
            first = new byte[]
            {
                converted[0],
                converted[1],
                converted[2],
                converted[3]
            };
            second = new byte[]
            {
                converted[4],
                converted[5],
                converted[6],
                converted[7]
            };
        }
        return new byte[][]
        {
            first,
            second
        };
    }
}
