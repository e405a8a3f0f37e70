/*
 * Converts rows of packed palette indices from one bit depth to another through a precomputed byte
 * table. The input depth is TargetBitsPerPixel and the output depth is SourceBitsPerPixel.
 * OnConfigured rejects null palettes, then fills LookupTable with one 256-entry section for each
 * output byte that a single input byte expands into. Depending on DitheringMethod, indices are
 * chosen by nearest palette colour, copied directly, or mapped through ConvertIndexedPixels.
 * ConvertScanLine then needs one table read per output byte, so OnConfigured must run before any
 * row is converted.
 */
using System;
using SelneNo;

internal partial class ConverterBase2 : PixelRowConverter3
{
    protected override void OnConfigured()
    {
        if (SourcePalette == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312528483));
        }

        if (TargetPalette == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312528399));
        }

        int inputColorCount = (int)Math.Pow(2d, TargetBitsPerPixel);
        int inputPixelsPerByte = 8 / TargetBitsPerPixel;
        int inputMask = inputColorCount - 1;
        int outputColorCount = (int)Math.Pow(2d, SourceBitsPerPixel);
        int maxOutputIndex = outputColorCount - 1;
        int outputPixelsPerByte = 8 / SourceBitsPerPixel;

        // ColumnsPerByte is the number of output bytes one input byte fills: for 1-bit input and
        // 4-bit output it is 8 / 2 = 4, with two pixels in each. When the output packs more pixels
        // per byte than the input, as from 8-bit to 4-bit, the division gives 0. In that case each
        // input byte yields one output byte, with its pixels in the high bits and zeros below.
        ColumnsPerByte = inputPixelsPerByte / outputPixelsPerByte;
        int pixelsPerColumn = outputPixelsPerByte;
        if (ColumnsPerByte == 0)
        {
            ColumnsPerByte = 1;
            pixelsPerColumn = inputPixelsPerByte;
        }

        // BitsPerColumn is the number of input bits behind each output byte, 2 in the 1-bit to
        // 4-bit case; ConvertScanLine uses it to find the starting column for a bit offset.
        BitsPerColumn = 8 / ColumnsPerByte;
        LookupTable = new byte[256 * ColumnsPerByte];

        if (DitheringMethod == DitheringMethods.PaletteConversion)
        {
            CachedColorPalette palette = new CachedColorPalette(TargetPalette, 262144, false);
            int[] inputColors = PixelRowConverter3.ExpandPalette(SourcePalette, TargetBitsPerPixel).Argb32Entries;
            for (int value = 0; value < 256; value++)
            {
                int inputShift = 8 - TargetBitsPerPixel;
                // inputShift is not reset between columns, so column c reads input pixels from c ×
                // pixelsPerColumn onward, most significant first. outputShift restarts for every
                // output byte.
                for (int done = 0, tableOffset = 0; done < inputPixelsPerByte; done += pixelsPerColumn, tableOffset += 256)
                {
                    byte packed = 0;
                    int outputShift = 8 - SourceBitsPerPixel;
                    for (int k = 0; k < pixelsPerColumn; k++)
                    {
                        int inputIndex = value >> inputShift & inputMask;
                        int color = inputColors[inputIndex];
                        int outputIndex = palette.GetNearestColorIndex(color);
                        // Here and in the direct-copy branch, an index the output depth cannot
                        // hold is replaced by ConversionMode rather than truncated.
                        if (outputIndex > maxOutputIndex)
                        {
                            outputIndex = ConversionMode;
                        }

                        packed |= (byte)(outputIndex << outputShift);
                        inputShift -= TargetBitsPerPixel;
                        outputShift -= SourceBitsPerPixel;
                    }

                    LookupTable[value + tableOffset] = packed;
                }
            }

            return;
        }

        if (DitheringMethod == DitheringMethods.None)
        {
            for (int value = 0; value < 256; value++)
            {
                int inputShift = 8 - TargetBitsPerPixel;
                // In the 1-bit to 4-bit case, byte 160 (10100000) gives 0x10 for columns 0 and 1,
                // and 0 for columns 2 and 3.
                for (int done = 0, tableOffset = 0; done < inputPixelsPerByte; done += pixelsPerColumn, tableOffset += 256)
                {
                    byte packed = 0;
                    int outputShift = 8 - SourceBitsPerPixel;
                    for (int k = 0; k < pixelsPerColumn; k++)
                    {
                        int outputIndex = value >> inputShift & inputMask;
                        if (outputIndex > maxOutputIndex)
                        {
                            outputIndex = ConversionMode;
                        }

                        packed |= (byte)(outputIndex << outputShift);
                        inputShift -= TargetBitsPerPixel;
                        outputShift -= SourceBitsPerPixel;
                    }

                    LookupTable[value + tableOffset] = packed;
                }
            }

            return;
        }

        // Other dithering methods map each input index through indexMap with no range check, so
        // its entries are used as already valid for the output depth.
        byte[] indexMap = ConvertIndexedPixels(IndexedConverter, TargetFormat, SourceFormat, inputColorCount, outputColorCount);
        for (int value = 0; value < 256; value++)
        {
            int inputShift = 8 - TargetBitsPerPixel;
            for (int done = 0, tableOffset = 0; done < inputPixelsPerByte; done += pixelsPerColumn, tableOffset += 256)
            {
                byte packed = 0;
                int outputShift = 8 - SourceBitsPerPixel;
                for (int k = 0; k < pixelsPerColumn; k++)
                {
                    int inputIndex = value >> inputShift & inputMask;
                    int outputIndex = indexMap[inputIndex];
                    packed |= (byte)(outputIndex << outputShift);
                    inputShift -= TargetBitsPerPixel;
                    outputShift -= SourceBitsPerPixel;
                }

                LookupTable[value + tableOffset] = packed;
            }
        }
    }

    protected override void ConvertScanLine(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        // Take width 10, 1-bit input, 4-bit output and bitOffset 2. That gives 2 input bytes,
        // outputStart 1, 5 output bytes and startColumn 1. So the first input byte emits columns
        // 1–3, and the second is capped at the two output bytes still owed.
        int rowBits = width * TargetBitsPerPixel;
        int lastByte = (bitOffset + rowBits - 1) / 8;
        int firstByte = bitOffset / 8;
        int inputByteCount = lastByte - firstByte + 1;
        int outputStart = bitOffset * ColumnsPerByte / 8;
        int outputByteCount = ((rowBits + bitOffset) * ColumnsPerByte - 1) / 8 - outputStart + 1;
        int startColumn = bitOffset / BitsPerColumn % ColumnsPerByte;

        for (int row = 0; row < height; row++)
        {
            int inputPosition = sourceOffset + TargetStride * row;
            int outputRowStart = row * destinationStride + destinationOffset;
            // Each row starts in the table section for startColumn, and later bytes start at
            // column 0 once tableOffset and skippedColumns are reset. Reading begins at
            // sourceOffset + TargetStride × row; firstByte only sets the input byte count.
            int tableOffset = startColumn * 256;
            int written = 0;
            int skippedColumns = startColumn;
            for (int i = 0; i < inputByteCount; i++)
            {
                byte inputByte = source[inputPosition++];
                int columns = Math.Min(ColumnsPerByte, ColumnsPerByte - skippedColumns);
                columns = Math.Min(columns, outputByteCount - written);
                for (int column = 0; column < columns; column++)
                {
                    byte outputByte = LookupTable[tableOffset + inputByte];
                    destination[outputRowStart + written++] = outputByte;
                    tableOffset += 256;
                }

                tableOffset = 0;
                skippedColumns = 0;
            }
        }
    }
}
