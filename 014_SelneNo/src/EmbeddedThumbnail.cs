using System.IO;
using SelneNo;
using SelneNo.ImageOptions;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Emf.Emf.Records;
using Newtonsoft.Json;

/// <summary>
/// Bitmap thumbnail data.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal class EmbeddedThumbnail : PsdResource
{
    /// <summary>
    /// The thumbnail data (32-bpp ARGB).
    /// </summary>
    [JsonProperty]
    private int[] thumbnailData;

    /// <summary>
    /// The image format of the thumbnail.
    /// </summary>
    [JsonProperty]
    private FileSignature format;

    /// <summary>
    /// The image width.
    /// </summary>
    [JsonProperty]
    private int width;

    /// <summary>
    /// The image height.
    /// </summary>
    [JsonProperty]
    private int height;

    /// <summary>
    /// Bits per pixel, always 24.
    /// </summary>
    [JsonProperty]
    private short bitsPixel;

    /// <summary>
    /// Number of planes, always 1.
    /// </summary>
    [JsonProperty]
    private short planesCount;

    /// <summary>
    /// The cached encoded JPEG bytes.
    /// </summary>
    [JsonProperty]
    private byte[] cachedJpegData;

    /// <summary>
    /// The JPEG options used when the thumbnail image is in JPEG format.
    /// </summary>
    [JsonProperty]
    private SelneNo.ImageOptions.JpegOptions jpegOptions = new SelneNo.ImageOptions.JpegOptions();

    /// <summary>
    /// Initializes a new instance of the <see cref="EmbeddedThumbnail"/> class.
    /// </summary>
    [JsonConstructor]
    public EmbeddedThumbnail()
    {
        // Writing only accepts 24 bits per pixel and one plane, so a new instance already passes
        // those checks.
        bitsPixel = 24;
        planesCount = 1;
        SetId(1036);
    }

    /// <summary>
    /// Gets the JPEG options.
    /// </summary>
    public SelneNo.ImageOptions.JpegOptions GetJpegOptions()
    {
        return jpegOptions;
    }

    /// <summary>
    /// Sets the JPEG options.
    /// </summary>
    public void SetJpegOptions(SelneNo.ImageOptions.JpegOptions value)
    {
        jpegOptions = value;
    }

    /// <summary>
    /// Gets the image format.
    /// </summary>
    public FileSignature GetFormat()
    {
        return format;
    }

    /// <summary>
    /// Sets the image format.
    /// </summary>
    public void SetFormat(FileSignature value)
    {
        format = value;
    }

    /// <summary>
    /// Gets the image width.
    /// </summary>
    public int GetWidth()
    {
        return width;
    }

    /// <summary>
    /// Sets the image width.
    /// </summary>
    public void SetWidth(int value)
    {
        width = value;
    }

    /// <summary>
    /// Gets the image height.
    /// </summary>
    public int GetHeight()
    {
        return height;
    }

    /// <summary>
    /// Sets the image height.
    /// </summary>
    public void SetHeight(int value)
    {
        height = value;
    }

    /// <summary>
    /// Gets the image stride.
    /// </summary>
    public int GetStride()
    {
        // Rows are padded to a multiple of 4 bytes. For example, width 10 at 24 bits gives (240 +
        // 31) / 32 * 4 = 32 bytes per row, not 30.
        return (width * bitsPixel + 31) / 32 * 4;
    }

    /// <summary>
    /// Gets the uncompressed image size.
    /// </summary>
    public int GetPixelDataSize()
    {
        return GetStride() * height * planesCount;
    }

    /// <summary>
    /// Gets the actual image size.
    /// </summary>
    public int GetDataLength()
    {
        // Only FileSignature.None reports the padded raw size. Any other format reports the
        // encoded JPEG length, which may run the encoder.
        if (format == FileSignature.None)
        {
            return GetPixelDataSize();
        }

        return GetSerializedJpegData().Length;
    }

    /// <summary>
    /// Gets the bits per pixel.
    /// </summary>
    public short GetBitsPerPixel()
    {
        return bitsPixel;
    }

    /// <summary>
    /// Sets the bits per pixel.
    /// </summary>
    public void SetBitsPerPixel(short value)
    {
        bitsPixel = value;
    }

    /// <summary>
    /// Gets the number of planes.
    /// </summary>
    public short GetPlanesCount()
    {
        return planesCount;
    }

    /// <summary>
    /// Sets the number of planes.
    /// </summary>
    public void SetPlanesCount(short value)
    {
        planesCount = value;
    }

    /// <summary>
    /// Gets the thumbnail data as ints.
    /// </summary>
    public int[] GetPixelData()
    {
        return thumbnailData;
    }

    /// <summary>
    /// Sets the thumbnail data.
    /// </summary>
    public void SetPixelData(int[] value)
    {
        thumbnailData = value;
    }

    /// <summary>
    /// Gets the thumbnail data as colors.
    /// </summary>
    public SelneNo.Color[] GetColors()
    {
        return ColorConversion4.ToColors(thumbnailData);
    }

    /// <summary>
    /// Sets the thumbnail data.
    /// </summary>
    public void SetColors(SelneNo.Color[] value)
    {
        thumbnailData = ColorConversion4.ToArgbArray(value);
    }

    /// <inheritdoc />
    public override int GetDataSize()
    {
        // 28 is the header that WriteHeader emits: six 4-byte integers plus two 2-byte integers.
        int result = 28;
        if (format == FileSignature.JPEG)
        {
            byte[] data = GetSerializedJpegData();
            result += data.Length;
        }
        else
        {
            // The raw branch counts 3 bytes per pixel with no row padding, so a 10 by 10 thumbnail
            // adds 300.
            result += width * height * 3;
        }

        return result;
    }

    /// <inheritdoc />
    public override int GetVersion()
    {
        return 5;
    }

    /// <inheritdoc />
    public override void BeforeWrite()
    {
        // Null pixel data counts as zero pixels, so it passes only when width or height is zero.
        int count = thumbnailData == null ? 0 : thumbnailData.Length;
        if (width * height != count)
        {
            throw new PsdContextException(StringDecoder.DecodeString(312872591), this);
        }

        if (planesCount != 1)
        {
            throw new PsdContextException(StringDecoder.DecodeString(312872553), this);
        }

        if (bitsPixel != 24)
        {
            throw new PsdContextException(StringDecoder.DecodeString(312872451), this);
        }
    }

    /// <inheritdoc />
    protected override void PreserveData()
    {
        // The encoded bytes are cached before the base step, so later size and write calls reuse
        // one encoding.
        if (format == FileSignature.JPEG)
        {
            cachedJpegData = GetSerializedJpegData();
        }

        base.PreserveData();
    }

    /// <inheritdoc />
    protected override void OnDeactivated()
    {
        // Dropping the cache makes the next JPEG request encode the current pixels again.
        cachedJpegData = null;
        base.OnDeactivated();
    }

    /// <summary>
    /// Writes the thumbnail header.
    /// </summary>
    protected void WriteHeader(SelneNo.StreamContainer stream)
    {
        // All fields are big-endian. Their order and count must match the 28 header bytes assumed
        // in GetDataSize.
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes((int)format));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(width));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(height));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetStride()));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetPixelDataSize()));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetDataLength()));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(bitsPixel));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(planesCount));
    }

    /// <summary>
    /// Serializes the data to the JPEG format.
    /// </summary>
    private byte[] GetSerializedJpegData()
    {
        // Without a cache, each call encodes afresh and the result is not stored, so every size or
        // header query pays a full encode.
        byte[] result = cachedJpegData;
        if (result == null)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (SelneNo.FileFormats.Jpeg.JpegImage jpegImage = new SelneNo.FileFormats.Jpeg.JpegImage(jpegOptions, width, height))
                {
                    jpegImage.NeedBlurScalingIfNotNecessary = true;
                    // Pixels are read as 32-bit ARGB over the full bounds, so thumbnailData must
                    // hold width times height entries.
                    jpegImage.SaveArgb32Pixels(jpegImage.Bounds, thumbnailData);
                    jpegImage.Save(ms);
                }

                // The stream outlives the image, so its bytes are still readable after the image
                // is disposed.
                result = ms.ToArray();
            }
        }

        return result;
    }
}
