/*
 * Wraps an image as JPEG bytes with a 28-byte big-endian header describing an uncompressed 24-bit,
 * single-plane bitmap of the same size. InitializeFromImage encodes the image and records its
 * dimensions and compressed length. ToBytes writes the header fields followed by the JPEG payload.
 * FromBytes checks each header field against the values derived from the stored width and height,
 * then copies out the payload. Only Width, Height, CompressedSize and JfifData take part in JSON
 * serialization.
 */
using System;
using System.IO;

[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed partial class JfifImage
{
    private byte[] _jfifData;

    internal JfifImage(SelneNo.Image image)
    {
        InitializeFromImage(image);
    }

    /// <summary>
    /// Width, in pixels, of the image
    /// </summary>
    [Newtonsoft.Json.JsonProperty()]
    internal Int32 Width { get; private set; }

    /// <summary>
    /// Height, in pixels of the image
    /// </summary>
    [Newtonsoft.Json.JsonProperty()]
    internal Int32 Height { get; private set; }

    internal Int32 GetVersion()
    {
        return 1;
    }

    /// <summary>
    /// Bits per pixel of image
    /// </summary>
    internal Int16 GetBitsPerPixel()
    {
        return 24;
    }

    /// <summary>
    /// Color planes (interleaved pixels)
    /// </summary>
    internal Int16 GetPlaneCount()
    {
        return 1;
    }

    /// <summary>
    /// Data size of scanline.  Divisable by 4.
    /// </summary>
    internal Int32 GetStride()
    {
        // Rounds each row up to a whole number of 32-bit words, e.g. Width 10 gives (240 + 31) /
        // 32 = 8 words, so 32 bytes.
        var scanBytes = (((Width * GetBitsPerPixel()) + 31) / 32) * 4;

        return scanBytes;
    }

    /// <summary>
    /// Data size of image
    /// </summary>
    internal Int32 GetImageSize()
    {
        // Stride times height times plane count; for Width 10 and Height 5, that is 32 * 5 * 1 =
        // 160.
        var scanBytes = GetStride();
        var dataSize = scanBytes * Height;
        dataSize *= GetPlaneCount();

        return dataSize;
    }

    [Newtonsoft.Json.JsonProperty()]
    internal Int32 CompressedSize { get; private set; }

    [Newtonsoft.Json.JsonProperty()]
    internal Byte[] JfifData
    {
        get
        {
            return _jfifData;
        }
        private set
        {
            _jfifData = value;
        }
    }

    internal static JfifImage FromBytes(Byte[] headerData)
    {
        // The header is 28 bytes: version, width, height, stride, image size and compressed size
        // as Int32 at offsets 0 to 20, then bits per pixel and planes as Int16 at 24 and 26.
        if (headerData == null || headerData.Length < 28)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312941721));
        }

        var output = new JfifImage();

        if (EndianBitConverter.ReadInt32BigEndian(headerData, 0) != output.GetVersion())
        {
            throw new ArgumentException(StringDecoder.DecodeString(312941671));
        }

        // Width and Height must be set before the stride and size checks, because those values are
        // computed from them.
        output.Width = EndianBitConverter.ReadInt32BigEndian(headerData, 4);
        output.Height = EndianBitConverter.ReadInt32BigEndian(headerData, 8);

        var dataPlaneSize = EndianBitConverter.ReadInt32BigEndian(headerData, 12);

        if (dataPlaneSize != output.GetStride())
        {
            throw new ArgumentException(StringDecoder.DecodeString(312941602) + dataPlaneSize);
        }

        var dataSize = EndianBitConverter.ReadInt32BigEndian(headerData, 16);

        if (dataSize != output.GetImageSize())
        {
            throw new ArgumentException(StringDecoder.DecodeString(312942563) + dataSize);
        }

        output.CompressedSize = EndianBitConverter.ReadInt32BigEndian(headerData, 20);

        // Everything after the header is the payload, and its length must equal the recorded
        // compressed size.
        var jfifDataSize = headerData.Length - 28;
        if (output.CompressedSize != jfifDataSize)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312942499));
        }

        var tempBitsPerPixel = EndianBitConverter.ReadInt16BigEndian(headerData, 24);

        if (tempBitsPerPixel != output.GetBitsPerPixel())
        {
            throw new ArgumentException(StringDecoder.DecodeString(312942350) + tempBitsPerPixel);
        }

        var tempColorPlanes = EndianBitConverter.ReadInt16BigEndian(headerData, 26);

        if (tempColorPlanes != output.GetPlaneCount())
        {
            throw new ArgumentException(StringDecoder.DecodeString(312942300) + tempColorPlanes);
        }

        output.JfifData = new Byte[jfifDataSize];

        Array.Copy(headerData, 28, output.JfifData, 0, jfifDataSize);

        return output;
    }

    /// <summary>
    /// Converts headers to byte array for serialization
    /// </summary>
    internal Byte[] ToBytes()
    {
        // Field offsets match the ones FromBytes reads, so output from this method passes those
        // checks.
        var output = new Byte[28 + JfifData.Length];

        Array.Copy(EndianBitConverter.GetBigEndianBytes(GetVersion()), 0, output, 0, 4);
        Array.Copy(EndianBitConverter.GetBigEndianBytes(Width), 0, output, 4, 4);
        Array.Copy(EndianBitConverter.GetBigEndianBytes(Height), 0, output, 8, 4);
        Array.Copy(EndianBitConverter.GetBigEndianBytes(GetStride()), 0, output, 12, 4);
        Array.Copy(EndianBitConverter.GetBigEndianBytes(GetImageSize()), 0, output, 16, 4);
        Array.Copy(EndianBitConverter.GetBigEndianBytes(CompressedSize), 0, output, 20, 4);
        Array.Copy(EndianBitConverter.GetBigEndianBytes(GetBitsPerPixel()), 0, output, 24, 2);
        Array.Copy(EndianBitConverter.GetBigEndianBytes(GetPlaneCount()), 0, output, 26, 2);

        Array.Copy(JfifData, 0, output, 28, JfifData.Length);

        return output;
    }

    private void InitializeFromImage(SelneNo.Image image)
    {
        using (var ms = new MemoryStream())
        {
            // Encodes a baseline, 8-bit-per-channel RGB JPEG at quality 100 into memory.
            image.Save(ms, new SelneNo.ImageOptions.JpegOptions()
            {
                CompressionType = SelneNo.FileFormats.Jpeg.JpegCompressionMode.Baseline,
                BitsPerChannel = 8,
                ColorType = SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Rgb,
                Quality = 100,
            });

            var imageBytes = ms.ToArray();
            JfifData = imageBytes;
            Init(imageBytes, image.Width, image.Height);
        }
    }

    /// <summary>
    /// CompressedSize is taken from the payload length, which keeps the header value at offset 20
    /// equal to the bytes ToBytes appends.
    /// </summary>
    private void Init(byte[] jfifData, int bitmapWidth, int heigth)
    {
        JfifData = jfifData;
        Height = heigth;
        Width = bitmapWidth;

        //compressed data length after jpeg make all the required compression
        CompressedSize = jfifData.Length;
    }
}
