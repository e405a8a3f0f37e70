using System;
using System.Collections.Generic;

/// <summary>
/// Represents buffer for int values.
/// </summary>
internal sealed class IntRegionReader : ValueHolder6<IList<int>>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="IntRegionReader"/> class.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="byteOrder">The byte order.</param>
    /// <param name="source">The source.</param>
    public IntRegionReader(SelneNo.Rectangle rectangle, RegionKind byteOrder, TiffTileReader source)
        : base(rectangle, byteOrder, source)
    {
        // Little-endian regions read from GetIntBuffer and all others from GetIntData. Both fill
        // the same field that the indexer reads.
        if (byteOrder == RegionKind.LittleEndian)
        {
            _bufferLE = source.GetIntBuffer();
        }
        else
        {
            _bufferLE = source.GetIntData();
        }
    }

    public override int BytesPerElement()
    {
        return 4;
    }

    public override Type ElementType()
    {
        return typeof(int);
    }

    /// <summary>
    /// index is a flat position within the rectangle. With a rectangle width of 10, index 23 is row
    /// 2, column 3, read at _offset + 2 * _widthStep + 3.
    /// </summary>
    public int this[int index]
    {
        get
        {
            y = index / _rectangleWidth;
            x = index % _rectangleWidth;

            // Positions beyond the stored width or height read as 0, unless the region is a full
            // scan.
            if (_isFullScan || x < _width && y < _height)
            {
                _index = _offset + (y * _widthStep) + x;
                return _bufferLE[_index];
            }
            return 0;
        }
    }
    /// <summary>
    /// Copies elements to the given array starting at zero-based destinationIndex.
    /// </summary>
    /// <param name="array">The destination array.</param>
    public void ReadAll(int[] array) => ReadRange(0, array, 0, array.Length);

    /// <summary>
    /// Copies elements to the given array.
    /// </summary>
    /// <param name="sourceIndex">The source array index.</param>
    /// <param name="destinationArray">The destination array.</param>
    /// <param name="destinationIndex">Destination array index to start from.</param>
    /// <param name="length">Number of elements to copy.</param>
    public void ReadRange(int sourceIndex, int[] destinationArray, int destinationIndex, int length)
    {
        for (int i = 0; i < length; i++)
        {
            destinationArray[destinationIndex + i] = this[sourceIndex + i];
        }
    }
    /// <summary>
    /// destinationArray must be an int[]. Any other array type is passed on as null.
    /// </summary>
    public override void ReadRange(int sourceIndex, Array destinationArray, int destinationIndex, int length) => ReadRange(sourceIndex, destinationArray as int[], destinationIndex, length);
}
