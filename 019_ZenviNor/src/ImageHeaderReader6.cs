using System;

/// <summary>
/// Reads the extended fields of an image header.
/// </summary>
internal sealed class ImageHeaderReader6 : BitmapV4Header
{
    private long tableOffset;

    private long tableSize;

    private long mapOffset;

    private long mapSize;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageHeaderReader6" /> class.
    /// </summary>
    /// <param name="data">The data.</param>
    internal ImageHeaderReader6(byte[] data) : base(data)
    {
        // The four fields are read only from headers of 124 bytes or more; shorter headers leave
        // them at zero.
        if (data.Length >= 124)
        {
            // The unsigned 32-bit values are stored as long, so values above int.MaxValue stay
            // positive.
            tableOffset = BitConverter.ToUInt32(data, 108);
            tableSize = BitConverter.ToUInt32(data, 112);
            mapOffset = BitConverter.ToUInt32(data, 116);
            mapSize = BitConverter.ToUInt32(data, 120);
        }
    }

    public long GetTableOffset()
    {
        return tableOffset;
    }

    public void SetTableOffset(long value)
    {
        tableOffset = value;
    }

    public long GetTableSize()
    {
        return tableSize;
    }

    public void SetTableSize(long value)
    {
        tableSize = value;
    }

    public long GetMapOffset()
    {
        return mapOffset;
    }

    public void SetMapOffset(long value)
    {
        mapOffset = value;
    }

    public long GetMapSize()
    {
        return mapSize;
    }

    public void SetMapSize(long value)
    {
        mapSize = value;
    }

    /// <summary>
    /// Copies the field values.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="destination">The destination.</param>
    internal static void CopyFields(ImageHeaderReader6 source, ImageHeaderReader6 destination)
    {
        destination.SetTableOffset(source.GetTableOffset());
        destination.SetTableSize(source.GetTableSize());
        destination.SetMapOffset(source.GetMapOffset());
        destination.SetMapSize(source.GetMapSize());
    }
}
