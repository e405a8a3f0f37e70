using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

/// <summary>
/// Reads rows and dimensions of locked bitmap data.
/// </summary>
internal class BitmapDataReader
{
    /// <summary>
    /// The bitmap data.
    /// </summary>
    protected BitmapData bitmapData;

    /// <summary>
    /// Initializes a new instance of the <see cref="BitmapDataReader"/> class.
    /// </summary>
    /// <param name="bitmapData">The bitmap data.</param>
    public BitmapDataReader(BitmapData bitmapData)
    {
        this.bitmapData = bitmapData;
    }

    /// <summary>
    /// Gets the bytes of a row.
    /// </summary>
    /// <param name="rowIndex">The row index.</param>
    /// <returns>The <see cref="byte[]"/>.</returns>
    public byte[] GetRowBytes(int rowIndex)
    {
        // Copies a full stride, including any padding past the last pixel; stride may exceed width
        // times bytes per pixel.
        var retVal = new byte[this.GetStride()];
        Marshal.Copy(
            new IntPtr(this.GetScan0().ToInt64() + (long)rowIndex * this.GetStride()),
            retVal,
            0,
            this.GetStride());
        // Each call allocates a new array; the bitmap must stay locked while rows are read.
        return retVal;
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <returns>The system.int32.</returns>
    public int GetWidth()
    {
        return this.bitmapData.Width;
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <returns>The system.int32.</returns>
    public int GetHeight()
    {
        return this.bitmapData.Height;
    }

    /// <summary>
    /// Gets the stride.
    /// </summary>
    /// <returns>The system.int32.</returns>
    public int GetStride()
    {
        return this.bitmapData.Stride;
    }

    /// <summary>
    /// Gets the address of the first row.
    /// </summary>
    /// <returns>The <see cref="IntPtr"/>.</returns>
    protected IntPtr GetScan0()
    {
        // Valid only while the BitmapData is locked.
        return this.bitmapData.Scan0;
    }
}
