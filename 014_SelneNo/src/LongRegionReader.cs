/*
 * Reads 64-bit values from a rectangle of a TiffTileReader's data. The byte order picks which
 * source list is read, and the indexer maps a linear index to a column and a row. ReadRange
 * repeats that read into an array.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Represents buffer for long values.
/// </summary>
internal sealed class LongRegionReader : ValueHolder6<IList<long>>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LongRegionReader"/> class.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="byteOrder">The byte order.</param>
    /// <param name="source">The source.</param>
    public LongRegionReader(SelneNo.Rectangle rectangle, RegionKind byteOrder, TiffTileReader source)
        : base(rectangle, byteOrder, source)
    {
        if (byteOrder == RegionKind.LittleEndian)
        {
            _bufferLE = source.GetLongBuffer();
        }
        else
        {
            _bufferLE = source.GetLongData();
        }
    }

    public override int BytesPerElement()
    {
        return 8;
    }

    public override Type ElementType()
    {
        return typeof(long);
    }

    public long this[int index]
    {
        get
        {
            // x, y and _index are members, not locals, so each read overwrites them. With
            // _rectangleWidth 10, index 23 reads row 2, column 3 at _offset + 2 * _widthStep + 3.
            y = index / _rectangleWidth;
            x = index % _rectangleWidth;

            // Past _width or _height the result is 0 rather than a buffer read, unless _isFullScan
            // is set.
            if (_isFullScan || x < _width && y < _height)
            {
                _index = _offset + (y * _widthStep) + x;
                return _bufferLE[_index];
            }
            return 0;
        }
    }
    public void ReadRange(int sourceIndex, long[] destinationArray, int destinationIndex, int length)
    {
        for (int i = 0; i < length; i++)
        {
            destinationArray[destinationIndex + i] = this[sourceIndex + i];
        }
    }
    public override void ReadRange(int sourceIndex, Array destinationArray, int destinationIndex, int length)
    {
        this.ReadRange(sourceIndex, destinationArray as long[], destinationIndex, length);
    }
}
