using System;
using System.IO;

using SelneNo;

/// <summary>
/// Image data stored behind a fixed 28-byte binary header.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class RawBitmapHeader
{
    /// <summary>
    /// Width 
    /// </summary>
    private int width;
    /// <summary>
    /// Height
    /// </summary>
    private int height;
    /// <summary>
    /// Length
    /// </summary>
    private int dataLength;
    /// <summary>
    /// Image data
    /// </summary>
    private byte[] pixelData;

    /// <summary>
    /// Creates the header from an image encoded as JPEG.
    /// </summary>
    /// <param name="image">
    /// The source image
    /// </param>
    internal RawBitmapHeader(Image image)
    {
        LoadImage(image);
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="RawBitmapHeader"/> class.
    /// </summary>
    [DefaultConstructor]
    private RawBitmapHeader()
    {
    }

    internal int GetFormatId()
    {
        return 1;
    }

    internal short GetBitsPerPixel()
    {
        return 24;
    }

    internal short GetPlaneCount()
    {
        return 1;
    }

    /// <summary>
    /// Gets or sets the width.
    /// </summary>
    /// <value>The width.</value>
    [Serialized]
    internal int Width
    {
        get { return width; }
        private set { width = value; }
    }

    /// <summary>
    /// Gets or sets the height.
    /// </summary>
    /// <value>The height.</value>
    [Serialized]
    internal int Height
    {
        get { return height; }
        private set { height = value; }
    }

    /// <summary>
    /// Gets the scan line.
    /// </summary>
    /// <returns>The scan line.</returns>
    internal int GetRowStride()
    {
        // Rows are padded to a multiple of 4 bytes. For example, width 5 gives (5*24 + 31) / 32 *
        // 4 = 16 bytes.
        return (Width * GetBitsPerPixel() + 31) / 32 * 4;
    }

    /// <summary>
    /// Gets the image size.
    /// </summary>
    /// <returns>The image size.</returns>
    internal int GetImageSize()
    {
        // For example, 5x3 with one plane gives 16 * 3 = 48 bytes.
        return GetRowStride() * Height * GetPlaneCount();
    }

    /// <summary>
    /// Gets or sets the contained data length.
    /// </summary>
    /// <value>The contained data length.</value>
    [Serialized]
    internal int DataLength
    {
        get { return dataLength; }
        private set { dataLength = value; }
    }

    /// <summary>
    /// Gets or sets the image data.
    /// </summary>
    /// <value>The image data.</value>
    [Serialized]
    internal byte[] PixelData
    {
        get { return pixelData; }
        private set { pixelData = value; }
    }

    /// <summary>
    /// Creates new instance from binary data
    /// </summary>
    /// <param name="binary">The binary.</param>
    /// <returns>The parsed instance</returns>
    internal static RawBitmapHeader Parse(byte[] binary)
    {
        // Layout: 0 format id, 4 width, 8 height, 12 row stride, 16 image size, 20 data length, 24
        // bits per pixel (short), 26 plane count (short), with the payload from offset 28.
        if (binary == null || binary.Length < 28)
        {
            throw new ArgumentException(StringTable.GetString(1522695461));
        }

        RawBitmapHeader image = new RawBitmapHeader();

        // Header fields are read big-endian.
        int metadata = BigEndianConverter2.ReadInt32BigEndian(binary, 0);
        if (metadata != image.GetFormatId())
        {
            throw new ArgumentException(StringTable.GetString(1522695639));
        }

        image.Width = BigEndianConverter2.ReadInt32BigEndian(binary, 4); // width
        image.Height = BigEndianConverter2.ReadInt32BigEndian(binary, 8); // height
        int scanLine = BigEndianConverter2.ReadInt32BigEndian(binary, 12);
        // Stride and size are recomputed from the width and height just read, so a header with any
        // other layout or depth is rejected.
        if (scanLine != image.GetRowStride())
        {
            throw new ArgumentException(StringTable.GetString(1522695568) + scanLine.ToString());
        }

        int imageLib = BigEndianConverter2.ReadInt32BigEndian(binary, 16);
        if (imageLib != image.GetImageSize())
        {
            throw new ArgumentException(StringTable.GetString(1522695251) + imageLib.ToString());
        }

        image.DataLength = BigEndianConverter2.ReadInt32BigEndian(binary, 20);
        // The payload must be exactly DataLength bytes; any trailing or missing bytes are
        // rejected.
        int dataBlockSize = binary.Length - 28;
        if (image.DataLength != dataBlockSize)
        {
            throw new ArgumentException(StringTable.GetString(1522695187));
        }

        short bitWidth = BigEndianConverter2.ReadInt16BigEndian(binary, 24);
        if (bitWidth != image.GetBitsPerPixel())
        {
            throw new ArgumentException(StringTable.GetString(1522695372) + bitWidth.ToString());
        }

        short reserve = BigEndianConverter2.ReadInt16BigEndian(binary, 26);
        if (reserve != image.GetPlaneCount())
        {
            throw new ArgumentException(StringTable.GetString(1522696062) + reserve.ToString());
        }

        // write binary
        image.PixelData = new byte[dataBlockSize];
        Array.Copy(binary, 28, image.PixelData, 0, dataBlockSize);

        return image;
    }

    /// <summary>
    /// Создание бинарного образа
    /// </summary>
    /// <returns>Бинарное представление</returns>
    internal byte[] ToBytes()
    {
        byte[] binary = new byte[28 + PixelData.Length];

        // Fields are written big-endian at the same offsets that Parse reads.
        Array.Copy(BigEndianConverter2.GetBigEndianBytes(GetFormatId()), 0, binary, 0, 4);

        Array.Copy(BigEndianConverter2.GetBigEndianBytes(Width), 0, binary, 4, 4);
        Array.Copy(BigEndianConverter2.GetBigEndianBytes(Height), 0, binary, 8, 4);
        Array.Copy(BigEndianConverter2.GetBigEndianBytes(GetRowStride()), 0, binary, 12, 4);
        Array.Copy(BigEndianConverter2.GetBigEndianBytes(GetImageSize()), 0, binary, 16, 4);

        Array.Copy(BigEndianConverter2.GetBigEndianBytes(DataLength), 0, binary, 20, 4);
        Array.Copy(BigEndianConverter2.GetBigEndianBytes(GetBitsPerPixel()), 0, binary, 24, 2);
        Array.Copy(BigEndianConverter2.GetBigEndianBytes(GetPlaneCount()), 0, binary, 26, 2);
        Array.Copy(PixelData, 0, binary, 28, PixelData.Length);
        return binary;
    }

    /// <summary>
    /// Stores the image encoded as JPEG
    /// </summary>
    /// <param name="image">
    /// The source image
    /// </param>
    private void LoadImage(Image image)
    {
        MemoryStream ms = new MemoryStream();
        try
        {
            image.Save(ms, new SelneNo.ImageOptions.JpegOptions() { CompressionType = SelneNo.FileFormats.Jpeg.JpegCompressionMode.Baseline, BitsPerChannel = 8, ColorType = SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Rgb, Quality = 100 });
            // The payload is the JPEG file bytes, not raw rows, so DataLength generally differs
            // from GetImageSize.
            LoadImage(PixelData = ms.ToArray(), image.Width, image.Height);
        }
        finally
        {
            // The stream is disposed even if Save throws.
            ms.Dispose();
        }
    }

    /// <summary>
    /// Stores the image data
    /// </summary>
    /// <param name="scanLine">Image data</param>
    /// <param name="width">Width</param>
    /// <param name="height">Height</param>
    private void LoadImage(byte[] scanLine, int width, int height)
    {
        PixelData = scanLine;
        Height = height;
        Width = width;
        DataLength = scanLine.Length;
    }
}
