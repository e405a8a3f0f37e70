using System;
using System.Collections.Generic;
using System.IO;

internal abstract class RasterCodec2
{
    private int width;
    private int height;
    private List<ItemData> entries;

    public abstract void SetColor(byte first, byte second, byte third, byte fourth);

    public abstract void WritePixel(int x, int y, Color3 color);

    public abstract void WriteRun(int x, int y, Color3 color);

    public abstract RasterCodec2 ApplyTransform(RotationAngle angle);

    public abstract RasterCodec2 ApplyClip(FlipMode mode);

    internal abstract int ComputeIndex(int x, int y);

    /// <summary>
    /// Initializes a new instance with the width and height of the image
    /// </summary>
    protected RasterCodec2(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// Gets bitmap width
    /// </summary>
    public int GetWidth()
    {
        return this.width;
    }

    /// <summary>
    /// Gets bitmap height
    /// </summary>
    public int GetHeight()
    {
        return this.height;
    }

    /// <summary>
    /// The read and copy members throw unless a derived codec overrides them.
    /// </summary>
    public virtual void ReadRow(int[] data)
    {
        throw new NotImplementedException();
    }

    public virtual void ReadColumn(int[] data)
    {
        throw new NotImplementedException();
    }

    public virtual void CopyRegion(int rowSizeBytes, int bitmapDataSize, int bitPerPxl, IntPtr data, int pxlDepthRange)
    {
        throw new NotImplementedException(ResourceStrings2.GetString(-922958245));
    }

    public virtual void CopyRegionTo(int rowSizeBytes, int bitmapDataSize, int bitPerPxl, IntPtr data, int pxlDepthRange)
    {
        throw new NotImplementedException(ResourceStrings2.GetString(-922958273));
    }

    /// <summary>
    /// Gets the entries, creating the list on first use
    /// </summary>
    public virtual List<ItemData> GetEntries()
    {
        // Created lazily; every later call returns the same list, so callers share and can change
        // it.
        List<ItemData> res = this.entries;
        if (res == null)
        {
            res = new List<ItemData>();
            this.entries = res;
        }

        return res;
    }

    /// <summary>
    /// Reads the data from the stream into a new Memory Stream
    /// </summary>
    /// <param name="input">The input stream with the data</param>
    public static MemoryStream CopyToMemory(Stream input)
    {
        MemoryStream outStream = new MemoryStream();
        // Copies in 81920-byte chunks until Read returns 0, so the input is read to its end.
        byte[] data = new byte[81920];

        int bytesRead;
        while ((bytesRead = input.Read(data, 0, data.Length)) > 0)
        {
            outStream.Write(data, 0, bytesRead);
        }

        // Rewound so the caller reads from the start.
        outStream.Seek(0, SeekOrigin.Begin);
        return outStream;
    }
}
