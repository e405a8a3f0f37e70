using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.Exif;
using SelneNo.FileFormats.Jpeg;
using SelneNo.Xmp;

/// <summary>
/// Jpeg data to save image.
/// </summary>
internal sealed class JpegDecodeContext
{
    /// <summary>
    /// Plain holder. No setter validates or copies, so width and height accept any value, and
    /// arrays, collections and the stream are shared with the caller.
    /// </summary>
    private int width;

    private int height;

    private PixelFormat pixelFormat;

    /// <summary>
    /// The loader is stored as a reference only. This class has no Dispose and never releases it.
    /// </summary>
    private RasterImageLoader2 loader;

    private JFIFData jfifData;

    private JpegExifData exifData;

    private XmpPacketWrapper xmpPacket;

    private string text;

    /// <summary>
    /// The same array is returned by GetRawBytes, so changes by any holder are visible to all.
    /// </summary>
    private byte[] rawBytes;

    /// <summary>
    /// Each marker maps to a list of ints. The dictionary is null until set and is returned as the
    /// live instance.
    /// </summary>
    private Dictionary<JpegMarker, List<int>> blockOffsets;

    /// <summary>
    /// False until set.
    /// </summary>
    private bool compressed;

    /// <summary>
    /// Zero until set.
    /// </summary>
    private int restartInterval;

    /// <summary>
    /// This class never disposes or rewinds the stream; its position is whatever the last user
    /// left.
    /// </summary>
    private MemoryStream stream;

    /// <summary>
    /// Gets the width of the image.
    /// </summary>
    public int GetWidth()
    {
        return width;
    }

    /// <summary>
    /// Sets the width of the image.
    /// </summary>
    public void SetWidth(int value)
    {
        width = value;
    }

    /// <summary>
    /// Gets the height of the image.
    /// </summary>
    public int GetHeight()
    {
        return height;
    }

    /// <summary>
    /// Sets the height of the image.
    /// </summary>
    public void SetHeight(int value)
    {
        height = value;
    }

    /// <summary>
    /// Gets the pixel format.
    /// </summary>
    public PixelFormat GetPixelFormat()
    {
        return pixelFormat;
    }

    /// <summary>
    /// Sets the pixel format.
    /// </summary>
    public void SetPixelFormat(PixelFormat value)
    {
        pixelFormat = value;
    }

    /// <summary>
    /// Gets the loader.
    /// </summary>
    public RasterImageLoader2 GetLoader()
    {
        return loader;
    }

    /// <summary>
    /// Sets the loader.
    /// </summary>
    public void SetLoader(RasterImageLoader2 value)
    {
        loader = value;
    }

    /// <summary>
    /// Gets the jfif data.
    /// </summary>
    public JFIFData GetJfifData()
    {
        return jfifData;
    }

    /// <summary>
    /// Sets the jfif data.
    /// </summary>
    public void SetJfifData(JFIFData value)
    {
        jfifData = value;
    }

    /// <summary>
    /// Gets the exif data.
    /// </summary>
    public JpegExifData GetExifData()
    {
        return exifData;
    }

    /// <summary>
    /// Sets the exif data.
    /// </summary>
    public void SetExifData(JpegExifData value)
    {
        exifData = value;
    }

    /// <summary>
    /// Gets the XMP packet data.
    /// </summary>
    public XmpPacketWrapper GetXmpPacket()
    {
        return xmpPacket;
    }

    /// <summary>
    /// Sets the XMP packet data.
    /// </summary>
    public void SetXmpPacket(XmpPacketWrapper value)
    {
        xmpPacket = value;
    }

    /// <summary>
    /// Gets the text.
    /// </summary>
    public string GetText()
    {
        return text;
    }

    /// <summary>
    /// Sets the text.
    /// </summary>
    public void SetText(string value)
    {
        text = value;
    }

    /// <summary>
    /// Gets the raw data.
    /// </summary>
    public byte[] GetRawBytes()
    {
        return rawBytes;
    }

    /// <summary>
    /// Sets the raw data.
    /// </summary>
    public void SetRawBytes(byte[] value)
    {
        rawBytes = value;
    }

    /// <summary>
    /// Gets the values per marker.
    /// </summary>
    public Dictionary<JpegMarker, List<int>> GetBlockOffsets()
    {
        return blockOffsets;
    }

    /// <summary>
    /// Sets the values per marker.
    /// </summary>
    public void SetBlockOffsets(Dictionary<JpegMarker, List<int>> value)
    {
        blockOffsets = value;
    }

    /// <summary>
    /// Gets a value indicating whether the data is compressed.
    /// </summary>
    public bool IsCompressed()
    {
        return compressed;
    }

    /// <summary>
    /// Sets a value indicating whether the data is compressed.
    /// </summary>
    public void SetCompressed(bool value)
    {
        compressed = value;
    }

    /// <summary>
    /// Gets the restart interval.
    /// </summary>
    public int GetRestartInterval()
    {
        return restartInterval;
    }

    /// <summary>
    /// Sets the restart interval.
    /// </summary>
    public void SetRestartInterval(int value)
    {
        restartInterval = value;
    }

    /// <summary>
    /// Gets the stream.
    /// </summary>
    public MemoryStream GetStream()
    {
        return stream;
    }

    /// <summary>
    /// Sets the stream.
    /// </summary>
    public void SetStream(MemoryStream value)
    {
        stream = value;
    }
}
