/*
 * Re-encodes packed palette indices of `_bitsPerSample` bits into indices of `_bitsLength` bits
 * through a precomputed table. BuildPalette must run first: it fills `_bytes`, `_clutIndicesCount`
 * and `_clutIndicesInByte`, which ConvertRow reads. The table holds `_clutIndicesCount` planes of
 * 256 entries. Plane n gives, for any source byte value, the nth output byte produced from it.
 * ConvertRow then turns each source byte into one or more output bytes by indexing successive
 * planes.
 */
using SelneNo;
using global::System;

internal partial class IndexedPaletteEncoder : RowConverterBase
{
    protected override void BuildPalette()
    {
        if (PaletteEntries == null) throw new ArgumentNullException("_palette");
        if (Colors == null) throw new ArgumentNullException("_colors");

        // For 4-bit source and 8-bit target: maxValue=16, clutIndicesPerBytesCount=2,
        // maxClutIndicesCount=256 and maxItemsInByte=1, so _clutIndicesCount=2, bytesPerPixel=1
        // and _bytes holds 512 entries.
        var maxValue = (int)Math.Pow(2, _bitsPerSample);
        var clutIndicesPerBytesCount = 8 / _bitsPerSample;
        var clutIndexMask = maxValue - 1;

        var maxClutIndicesCount = (int)Math.Pow(2, _bitsLength);
        var clutIndiceMask = maxClutIndicesCount - 1;
        var maxItemsInByte = 8 / _bitsLength;

        this._clutIndicesCount = clutIndicesPerBytesCount / maxItemsInByte;
        var bytesPerPixel = maxItemsInByte;
        // A wider source than target, e.g. 8-bit into 4-bit, gives 1/2=0. One output byte per
        // source byte is then used, with the single index placed in the top bits.
        if (_clutIndicesCount == 0)
        {
            _clutIndicesCount = 1;
            bytesPerPixel = clutIndicesPerBytesCount;
        }

        // Number of source bits that feed one output byte. In the 4-bit into 8-bit case this is 4.
        _clutIndicesInByte = 8 / _clutIndicesCount;

        this._bytes = new byte[256 * _clutIndicesCount];

        // Maps each source index to a source palette colour, then to the nearest entry of
        // `Colors`. Results above the target's largest index become `_defaultIndex`.
        if (DitheringMethod == DitheringMethods.PaletteConversion)
        {
            var colorPalettesHelper = new ColorIndexer(Colors);
            var clut = RowConverterBase.ConvertPalette(PaletteEntries, _bitsPerSample).Argb32Entries;
            for (var i = 0; i < 256; i++)
            {
                var align = 8 - _bitsPerSample;
                var n = 0;
                var p = 0;
                while (n < clutIndicesPerBytesCount)
                {
                    byte result = 0;
                    int cind = 8 - _bitsLength;
                    for (int j = 0; j < bytesPerPixel; j++)
                    {
                        // Reads the source indices from the high bits down. For i=0xAB with 4-bit
                        // samples, the first is 0xA and the next 0xB.
                        var x = (i >> align) & clutIndexMask;
                        var c = clut[x];
                        int ind = colorPalettesHelper.GetNearestColorIndex(c);
                        if (ind > clutIndiceMask) ind = _defaultIndex;
                        result |= (byte)(ind << cind);
                        align -= _bitsPerSample;
                        cind -= _bitsLength;
                    }

                    // Successive output bytes for the same source byte go to offsets 256 apart.
                    // For 0xAB the mapped 0xA lands in _bytes[0xAB] and the mapped 0xB in
                    // _bytes[256 + 0xAB].
                    _bytes[i + p] = result;
                    n += bytesPerPixel;
                    p += 256;
                }
            }
        }
        else if (DitheringMethod == DitheringMethods.PaletteIgnore)
        {
            // Keeps each index number as is, substituting `_defaultIndex` when it does not fit the
            // target width.
            for (var i = 0; i < 256; i++)
            {
                var align = 8 - _bitsPerSample;
                var n = 0;
                var p = 0;
                while (n < clutIndicesPerBytesCount)
                {
                    byte result = 0;
                    int cind = 8 - _bitsLength;
                    for (int j = 0; j < bytesPerPixel; j++)
                    {
                        var x = (i >> align) & clutIndexMask;
                        int ind = x;
                        if (ind > clutIndiceMask) ind = _defaultIndex;
                        result |= (byte)(ind << cind);
                        align -= _bitsPerSample;
                        cind -= _bitsLength;
                    }

                    _bytes[i + p] = result;
                    n += bytesPerPixel;
                    p += 256;
                }
            }
        }
        else
        {
            // The map from GetIndices is applied without a range check.
            var map = GetIndices(CustomConverter, QualityMetrics, TargetQualityMetrics, maxValue, maxClutIndicesCount);
            for (var i = 0; i < 256; i++)
            {
                var align = 8 - _bitsPerSample;
                var n = 0;
                var p = 0;
                while (n < clutIndicesPerBytesCount)
                {
                    byte result = 0;
                    int cind = 8 - _bitsLength;
                    for (int j = 0; j < bytesPerPixel; j++)
                    {
                        var x = (i >> align) & clutIndexMask;
                        result |= (byte)(map[x] << cind);
                        align -= _bitsPerSample;
                        cind -= _bitsLength;
                    }

                    _bytes[i + p] = result;
                    n += bytesPerPixel;
                    p += 256;
                }
            }
        }
    }

    /// <summary>
    /// Each row reads whole source bytes from `offset + _dataLength * j` and writes output bytes at
    /// `stride * j + lineOffset`.
    /// </summary>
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
        var bitsPerPixel = _bitsPerSample;
        // Source bytes spanned by the region. For 4-bit samples, widthInBits=4 and width=3: left=1
        // and right=0, so 2 bytes are read. index=1 and rightIndex=3, so length=3 output bytes.
        // lineIndex=(4/4)%2=1.
        var left = ((widthInBits + (width * bitsPerPixel)) - 1) / 8;
        var right = widthInBits / 8;
        var totalPixelWidth = left - right + 1;
        var index = (widthInBits * _clutIndicesCount) / 8;
        var rightIndex = (((widthInBits + (width * bitsPerPixel)) * _clutIndicesCount) - 1) / 8;
        var length = rightIndex - index + 1;
        var lineIndex = (widthInBits / _clutIndicesInByte) % _clutIndicesCount;
        for (var j = 0; j < height; j++)
        {
            var i = offset + (_dataLength * j);
            var p = (j * stride) + lineOffset;
            var k = 0;
            var l = lineIndex * 256;
            var pw = lineIndex;
            for (var x = 0; x < totalPixelWidth; x++)
            {
                var value = data[i++];
                // In that example the first source byte already half lies before the region, so
                // only plane 1 is written. The next byte writes planes 0 and 1, giving 3 bytes in
                // total. The cap by length - k stops the row's output at the region's end.
                var min = Math.Min(_clutIndicesCount, _clutIndicesCount - pw);
                min = Math.Min(min, length - k);
                for (var n = 0; n < min; n++)
                {
                    var resultByte = _bytes[l + value];
                    buffer[p + (k++)] = resultByte;
                    l += 256;
                }

                // Only the first source byte of a row starts at a later plane; every later byte
                // starts at plane 0.
                l = 0;
                pw = 0;
            }
        }
    }
}
