/*
 * Remaps packed palette indices in place without changing their bit width. BuildPalette must run
 * before ConvertRow, which reads `_buffer`. BuildPalette fills a 256-entry `_buffer` that gives,
 * for every possible source byte, the byte with each of its packed indices replaced. ConvertRow
 * then translates the covered source bytes one for one through that table.
 */
using SelneNo;
using global::System;

internal partial class PaletteIndexConverter : RowConverterBase
{
    protected override void BuildPalette()
    {
        if (PaletteEntries == null) throw new ArgumentNullException("_palette");
        if (Colors == null) throw new ArgumentNullException("_colors");

        _buffer = new byte[256];

        // For 2-bit samples: 4 index values, 4 indices per byte and maxValue=3. An index of 4 or
        // more cannot fit and is replaced.
        var maxItemsInByte = (int)Math.Pow(2, _bitsPerSample);
        byte[] pixelColors = null;
        var clutIndicesCount = 8 / _bitsPerSample;
        var maxValue = maxItemsInByte - 1;
        var maxClutIndicesCount = maxValue;
        // In this mode the GetIndices map gives each new index, and the result is not
        // range-checked before shifting.
        if (DitheringMethod == DitheringMethods.CustomConverter)
        {
            pixelColors = GetIndices(
                                        CustomConverter,
                                        QualityMetrics,
                                        QualityMetrics,
                                        maxItemsInByte,
                                        maxItemsInByte);
            for (var i = 0; i < 256; i++)
            {
                var align = 8 - this._bitsPerSample;
                byte result = 0;
                var j = 0;
                while (j < clutIndicesCount)
                {
                    // Each index keeps its bit position. For i=0b11100100, the values 3, 2, 1, 0
                    // are read at shifts 6, 4, 2, 0 and each mapped value is written back at the
                    // same shift.
                    var x = (i >> align) & maxValue;
                    var pixelColorIndex = pixelColors[x];
                    result |= (byte)(pixelColorIndex << align);
                    align -= _bitsPerSample;
                    j++;
                }

                _buffer[i] = result;
            }
        }
        else
        {
            // Otherwise each source index is looked up in the source palette and matched to the
            // nearest entry of `Colors`.
            var colorSpace = RowConverterBase.ConvertPalette(PaletteEntries, _bitsPerSample).Argb32Entries;
            var colorPalettesHelper = new ColorIndexer(Colors);
            for (var i = 0; i < 256; i++)
            {
                var align = 8 - _bitsPerSample;
                byte result = 0;
                var j = 0;
                while (j < clutIndicesCount)
                {
                    var x = (i >> align) & maxValue;
                    var c = colorSpace[x];
                    int ind = colorPalettesHelper.GetNearestColorIndex(c);
                    if (ind > maxClutIndicesCount) ind = _defaultIndex;
                    result |= (byte)(ind << align);
                    align -= _bitsPerSample;
                    j++;
                }

                _buffer[i] = result;
            }
        }
    }

    protected override void ConvertRow(
        byte[] data,
        int offset,
        int widthInBits,
        int width,
        int height,
        byte[] buffer,
        int lineOffset,
        int stride)
    {
        // Output has as many bytes as the region covers in the source. With 2-bit samples,
        // widthInBits=2 and width=5: left=1 and right=0, so 2 bytes per row are translated.
        var left = ((widthInBits + (width * _bitsPerSample)) - 1) / 8;
        var right = widthInBits / 8;
        var totalPixelWidth = left - right + 1;
        for (var j = 0; j < height; j++)
        {
            var i = offset + (_dataLength * j);
            var p = (j * stride) + lineOffset;
            var k = 0;
            while (k < totalPixelWidth)
            {
                var resultByte = _buffer[data[i + k]];
                buffer[p + k] = resultByte;
                k++;
            }
        }
    }
}
