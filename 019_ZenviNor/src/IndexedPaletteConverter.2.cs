/*
 * Remaps indexed pixels packed several to a byte. BuildPalette builds a 256-entry table once, and
 * UnpackIndexedRow translates whole source bytes through it, so BuildPalette must run first. Each
 * entry is the byte with every packed index replaced at the same bit position, keeping the source
 * bit depth. The new index comes from GenerateColorSet in custom mode, or otherwise from the
 * _destPalette colour nearest to the source palette colour.
 */
using System;
using ZenviNor;

internal sealed partial class IndexedPaletteConverter : PixelConverterBase
{
    public IndexedPaletteConverter() : base()
    {
    }

    protected override void BuildPalette()
    {
        if (_srcPalette == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-934185292));
        }

        if (_destPalette == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-934185344));
        }

        _convertedPalette = new byte[256];

        int maxColorsCount = (int)Math.Pow(2, _srcPixelSize);

        byte[] clrsIndices = null;

        int pPerByte = 8 / _srcPixelSize;

        int smallClrsIndex = maxColorsCount - 1;
        if (_dithering == DitheringMethods.CustomConverter)
        {
            clrsIndices = GenerateColorSet(_customPaletteConvert, ColorModelInfo, ColorModelInfo, maxColorsCount, maxColorsCount);
            for (int i = 0; i < 256; i++)
            {
                // Indices are read most significant first: for 4-bit pixels, byte 0x3A yields
                // index 3 at shift 4 and index 10 at shift 0.
                int shift = 8 - _srcPixelSize;

                byte m = 0x0;

                for (int j = 0; j < pPerByte; j++)
                {
                    int ind = (i >> shift) & smallClrsIndex;
                    var clr = clrsIndices[ind];

                    m = (byte)((byte)(m) | ((clr << shift)));

                    shift -= _srcPixelSize;
                }

                _convertedPalette[i] = m;
            }
        }
        else
        {
            var srcColors = PixelConverterBase.GetClrTable(_srcPalette, _srcPixelSize).Argb32Entries;

            ColorPaletteMap qntDest = new ColorPaletteMap(_destPalette);

            for (int i = 0; i < 256; i++)
            {
                int shift = 8 - _srcPixelSize;

                byte m = 0x0;

                for (int j = 0; j < pPerByte; j++)
                {
                    int ind = (i >> shift) & smallClrsIndex;

                    var clrRaw = srcColors[ind];

                    int closest = qntDest.GetNearestColorIndex(clrRaw);

                    // The new index is written back into a slot of _srcPixelSize bits, so anything
                    // above the mask falls back to _initClr.
                    if (closest > smallClrsIndex)
                        closest = _initClr;

                    m = (byte)((byte)(m) | ((closest << shift)));

                    shift -= _srcPixelSize;
                }

                _convertedPalette[i] = m;
            }
        }
    }

    protected override void UnpackIndexedRow(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
    {
        int bitsInMasterByte = width * _srcPixelSize;

        // Counts the source bytes the row touches. With 4-bit pixels, width 5 and bitOffset 4, the
        // row spans bits 4..23, so bytes 0..2 (3 bytes) are translated. Pixels sharing those edge
        // bytes are remapped as well.
        int convertedByteIndex = (bitOffset + bitsInMasterByte - 1) / 8;
        int origByteIndex = bitOffset / 8;
        int convertedPixelsInMasterByte = convertedByteIndex - origByteIndex + 1;

        for (int y = 0; y < height; y++)
        {
            int rowIndex = index + _srcStride * y;
            int ci = y * convertedStride + convertedIndex;

            for (int x = 0, xIndex = rowIndex; x < convertedPixelsInMasterByte; x++)
            {
                byte bt = _convertedPalette[pixels[xIndex]];

                convertedPixels[ci + x] = bt;

                xIndex++;
            }
        }
    }
}
