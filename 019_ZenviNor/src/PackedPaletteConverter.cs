/*
 * Converts packed indexed pixels from _srcPixelSize to _destPixelSize bits. BuildPackedPalette
 * builds a lookup table once, and UnpackPackedRow reads it. The table holds _destBytesPerSrcByte
 * parts of 256 entries; part k, at offset 256·k, gives the k-th output byte produced by a source
 * byte. Depending on _dithering, each new index is the nearest destination colour, the index
 * itself, or a GenerateColorSet entry.
 */
using System;

internal partial class PackedPaletteConverter : FloatConverterBase
{
    public PackedPaletteConverter() : base()
    {
    }

    protected override void BuildPackedPalette()
    {
        if (_srcPalette == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-934185292));
        }

        if (_destPalette == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-934185344));
        }

        int srcColorsCount = (int)Math.Pow(2, _srcPixelSize);
        int srcPixelsPerByte = 8 / _srcPixelSize;
        int srcMask = srcColorsCount - 1;

        int destColorsCount = (int)Math.Pow(2, _destPixelSize);
        int destMaxIndex = destColorsCount - 1;
        int destPixelsPerByte = 8 / _destPixelSize;

        // Example: a 1-bit source and 4-bit destination give 8/2 = 4 output bytes per source byte,
        // each covering 2 source bits. When source pixels are wider, the quotient is 0, so one
        // output byte holds only srcPixelsPerByte indices in its top bits; for 4-bit to 1-bit,
        // these are bits 7 and 6.
        _destBytesPerSrcByte = srcPixelsPerByte / destPixelsPerByte;
        int pixelsPerDestByte = destPixelsPerByte;
        if (_destBytesPerSrcByte == 0)
        {
            _destBytesPerSrcByte = 1;
            pixelsPerDestByte = srcPixelsPerByte;
        }

        _srcBitsPerDestByte = 8 / _destBytesPerSrcByte;
        _palette = new byte[256 * _destBytesPerSrcByte];

        if (_dithering == DitheringMode.NearestColor)
        {
            IColorMatcher matcher = new IColorMatcher(_destPalette);
            int[] srcColors = FloatConverterBase.GetClrTable(_srcPalette, _srcPixelSize).Argb32Entries;

            for (int i = 0; i < 256; i++)
            {
                // srcShift is set once per source byte and keeps moving down across parts, while
                // destShift restarts at the top of each output byte. As a result, part k packs
                // source pixels from k·pixelsPerDestByte onward.
                int srcShift = 8 - _srcPixelSize;

                for (int k = 0, offset = 0; k < srcPixelsPerByte; k += pixelsPerDestByte, offset += 256)
                {
                    byte packed = 0;
                    int destShift = 8 - _destPixelSize;

                    for (int p = 0; p < pixelsPerDestByte; p++)
                    {
                        int closest = matcher.GetNearestColorIndex(srcColors[(i >> srcShift) & srcMask]);
                        // Matches that do not fit in _destPixelSize bits are replaced by _initClr.
                        if (closest > destMaxIndex)
                        {
                            closest = _initClr;
                        }

                        packed |= (byte)(closest << destShift);
                        srcShift -= _srcPixelSize;
                        destShift -= _destPixelSize;
                    }

                    _palette[i + offset] = packed;
                }
            }
        }
        else if (_dithering == DitheringMode.None)
        {
            for (int i = 0; i < 256; i++)
            {
                int srcShift = 8 - _srcPixelSize;

                for (int k = 0, offset = 0; k < srcPixelsPerByte; k += pixelsPerDestByte, offset += 256)
                {
                    byte packed = 0;
                    int destShift = 8 - _destPixelSize;

                    for (int p = 0; p < pixelsPerDestByte; p++)
                    {
                        int colorIndex = (i >> srcShift) & srcMask;
                        // Without matching, the source index is kept unless it exceeds
                        // destMaxIndex; for example, index 5 for a 2-bit destination becomes
                        // _initClr.
                        if (colorIndex > destMaxIndex)
                        {
                            colorIndex = _initClr;
                        }

                        packed |= (byte)(colorIndex << destShift);
                        srcShift -= _srcPixelSize;
                        destShift -= _destPixelSize;
                    }

                    _palette[i + offset] = packed;
                }
            }
        }
        else
        {
            byte[] colorSet = GenerateColorSet(_customPaletteConvert, ChannelCount, OutputChannelCount, srcColorsCount, destColorsCount);

            for (int i = 0; i < 256; i++)
            {
                int srcShift = 8 - _srcPixelSize;

                for (int k = 0, offset = 0; k < srcPixelsPerByte; k += pixelsPerDestByte, offset += 256)
                {
                    byte packed = 0;
                    int destShift = 8 - _destPixelSize;

                    for (int p = 0; p < pixelsPerDestByte; p++)
                    {
                        int colorIndex = colorSet[(i >> srcShift) & srcMask];

                        packed |= (byte)(colorIndex << destShift);
                        srcShift -= _srcPixelSize;
                        destShift -= _destPixelSize;
                    }

                    _palette[i + offset] = packed;
                }
            }
        }
    }

    protected override void UnpackPackedRow(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
    {
        int srcBits = width * _srcPixelSize;
        int srcByteCount = (bitOffset + srcBits - 1) / 8 - bitOffset / 8 + 1;

        int firstDestByte = bitOffset * _destBytesPerSrcByte / 8;
        int lastDestByte = ((srcBits + bitOffset) * _destBytesPerSrcByte - 1) / 8;
        int destByteCount = lastDestByte - firstDestByte + 1;

        // firstPart is the output byte, within the first source byte, where the region starts.
        // Example, 1-bit to 4-bit (4 parts, 2 bits each), bitOffset 3, width 6: 2 source bytes,
        // output bytes 1..4, so destByteCount is 4 and firstPart is 1. The first byte writes parts
        // 1, 2 and 3; for the second, destByteCount - written caps it to part 0.
        int firstPart = bitOffset / _srcBitsPerDestByte % _destBytesPerSrcByte;

        for (int y = 0; y < height; y++)
        {
            int srcIndex = index + _srcStride * y;
            int ci = y * convertedStride + convertedIndex;
            int paletteOffset = firstPart * 256;
            int part = firstPart;
            int written = 0;

            for (int x = 0; x < srcByteCount; x++)
            {
                byte src = pixels[srcIndex++];
                int count = Math.Min(_destBytesPerSrcByte, _destBytesPerSrcByte - part);
                count = Math.Min(count, destByteCount - written);

                for (int j = 0; j < count; j++)
                {
                    convertedPixels[ci + written++] = _palette[paletteOffset + src];
                    paletteOffset += 256;
                }

                // Only a row's first source byte can start mid-way; every later byte starts at
                // part 0.
                paletteOffset = 0;
                part = 0;
            }
        }
    }
}
