/*
 * Presents selected PNG rows as a read-only list of bytes, one per channel of each pixel. The
 * indexer divides the index by the channel count to find the pixel, converts that pixel into a
 * one-pixel buffer through a PngRowLoader, and returns the channel given by the remainder. Count
 * is the row count times the channel count. Writing, searching, copying and enumerating all throw
 * NotSupportedException, so the view can be read only by index or through FillBuffer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rectangle = SelneNo.Rectangle;


internal sealed class RasterByteView : IList<byte>
{
    private readonly PngImageData imageData;
    private readonly PngRowLoader rowLoader;
    /// <summary>
    /// A one-pixel buffer shared by every indexer read, so concurrent reads on one view overwrite
    /// each other's data.
    /// </summary>
    private readonly byte[] buffer;
    private readonly int channelCount;
    private readonly Rectangle bounds;
    private readonly int[] rows;


    public RasterByteView(Rectangle bounds, int[] rows, PngImageData imageData)
    {
        this.bounds = bounds;
        this.rows = rows;
        this.imageData = imageData;
        rowLoader = PngRowLoader.CreateForHeader(imageData, null);
        buffer = new byte[imageData.GetChannelCount()];
        channelCount = imageData.GetChannelCount();
    }


    public byte this[int index]
    {
        get
        {
            byte[] array = buffer;
            // For example, with 3 channels, index 7 is channel 1 of pixel 2.
            int num = index % channelCount;
            FillBuffer(index, array, 0, channelCount);
            return array[num];
        }
        set => throw new NotSupportedException();
    }


    public void FillBuffer(int index, byte[] target, int offset, int count)
    {
        // The index and count are turned into a pixel index and a pixel count; the indexer passes
        // count equal to channelCount, so one pixel is converted.
        rowLoader.ConvertRow(GetRows(), index / channelCount, target, offset, count / channelCount);
    }


    /// <summary>
    /// For example, 5 rows with 4 channels give 20.
    /// </summary>
    public int Count => GetRows().Length * channelCount;


    public bool IsReadOnly => true;


    public Rectangle GetBounds()
    {
        return bounds;
    }


    public int[] GetRows()
    {
        return rows;
    }


    #region IList<byte> members

    public void Add(byte item)
    {
        throw new NotSupportedException();
    }


    public void Clear()
    {
        throw new NotSupportedException();
    }


    public bool Contains(byte item)
    {
        throw new NotSupportedException();
    }


    public void CopyTo(byte[] array, int arrayIndex)
    {
        throw new NotSupportedException();
    }


    /// <summary>
    /// Enumeration throws, so the view cannot be used in foreach or LINQ.
    /// </summary>
    public IEnumerator<byte> GetEnumerator()
    {
        throw new NotSupportedException();
    }


    public int IndexOf(byte item)
    {
        throw new NotSupportedException();
    }


    public void Insert(int index, byte item)
    {
        throw new NotSupportedException();
    }


    public bool Remove(byte item)
    {
        throw new NotSupportedException();
    }


    public void RemoveAt(int index)
    {
        throw new NotSupportedException();
    }


    IEnumerator IEnumerable.GetEnumerator()
    {
        throw new NotSupportedException();
    }

    #endregion
} //end class RasterByteView
