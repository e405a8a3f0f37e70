using System;
using System.Collections;
using SelneNo;
using SelneNo.Xmp;
using SelneNo.Exif;
using SelneNo.Metadata;

/// <summary>
/// WebP metadata.
/// </summary>
internal sealed class WebpImageInfo : ICloneable, IMetadataContainer, IHasExifData, IHasMetadata, IHasXmpData
{
    /// <summary>
    ///     Image compression format (lossless, lossy).
    /// </summary>
    private WebpChunkType encodingKind;

    /// <summary>
    ///     Alpha info flag
    /// </summary>
    private bool hasAlpha;

    /// <summary>
    ///     Animation flag
    /// </summary>
    private bool isAnimated;

    /// <summary>
    ///     Canvas width.
    /// </summary>
    private int canvasWidth;

    /// <summary>
    ///     Canvas height.
    /// </summary>
    private int canvasHeight;

    /// <summary>
    ///     Format kind.
    /// </summary>
    private WebpChunkType formatKind;

    /// <summary>
    ///     Pixel mode.
    /// </summary>
    private WebpPixelMode pixelMode;

    /// <summary>
    ///     Compression method.
    /// </summary>
    private WebpCompressionMethod compressionMethod;

    /// <summary>
    ///     Filter mode.
    /// </summary>
    private WebpFilterMode filterMode;

    /// <summary>
    ///     File length.
    /// </summary>
    private long fileLength;

    /// <summary>
    ///     Frame delay.
    /// </summary>
    private int frameDelay;

    /// <summary>
    ///     Animation background color.
    /// </summary>
    private int animBackgroundColor;

    /// <summary>
    ///     Loop count.
    /// </summary>
    private short loopCount;

    /// <summary>
    ///     Frame x offset.
    /// </summary>
    private int offsetX;

    /// <summary>
    ///     Frame y offset.
    /// </summary>
    private int offsetY;

    /// <summary>
    ///     ICC profile buffer.
    /// </summary>
    private byte[] iccProfileBuffer;

    /// <summary>
    ///     Frame width.
    /// </summary>
    private int frameWidth;

    /// <summary>
    ///     Frame height.
    /// </summary>
    private int frameHeight;

    /// <summary>
    ///     Image data offset.
    /// </summary>
    private int imageOffset;

    /// <summary>
    ///     Image data length.
    /// </summary>
    private int imageLength;

    /// <summary>
    ///     Image quality. (0..100)
    /// </summary>
    private float quality;

    private SelneNo.Xmp.XmpPacketWrapper xmpData;

    private SelneNo.Exif.ExifData exifData;


    /// <summary>
    ///     Gets a value indicating whether this instance has any extended data.
    /// </summary>
    /// <returns>
    ///     true if the image is animated or has an ICC profile, exif or xmp data; otherwise, false.
    /// </returns>
    public bool HasAnyMetadata()
    {
        // Animation counts as extended data here. An ICC profile counts only when its buffer is
        // non-empty.
        return this.IsAnimated() || this.HasIccProfile() || this.ExifData != null || this.XmpData != null;
    }

    /// <summary>
    ///     Gets a value indicating whether the image is in lossless mode.
    /// </summary>
    public bool IsLossless()
    {
        // Only the Lossless chunk type counts; every other encoding kind reads as lossy.
        return this.encodingKind == WebpChunkType.Lossless;
    }
    
    /// <summary>
    ///     Sets whether image is in lossless mode.
    /// </summary>
    public void SetLossless(bool lossless)
    {
        this.encodingKind = lossless ? WebpChunkType.Lossless : WebpChunkType.Lossy;
    }

    /// <summary>
    ///     Gets a value indicating whether the image has an ICC profile.
    /// </summary>
    public bool HasIccProfile()
    {
        byte[] profile = this.GetIccProfileBuffer();

        // An empty buffer is treated as no profile, the same as null.
        return profile != null && profile.Length != 0;
    }

    /// <summary>
    ///     Gets a value indicating whether the image has alpha data.
    /// </summary>
    /// <returns>
    ///     true if this instance has alpha data; otherwise, false.
    /// </returns>
    public bool HasAlpha()
    {
        return this.hasAlpha;
    }

    /// <summary>
    ///     Sets value indicating whether image has ALPHA data.
    /// </summary>
    public void SetAlpha(bool hasAlpha)
    {
        this.hasAlpha = hasAlpha;
    }
    
    /// <summary>
    ///     Gets a value indicating whether image is animated.
    /// </summary>
    public bool IsAnimated()
    {
        return this.isAnimated;
    }

    /// <summary>
    ///     Sets value indicating whether image is Animated.
    /// </summary>
    public void SetAnimated(bool val)
    {
        this.isAnimated = val;
    }

    /// <summary>
    ///     Gets the canvas width.
    /// </summary>
    public int GetCanvasWidth()
    {
        return this.canvasWidth;
    }

    /// <summary>
    ///     Sets the canvas width.
    /// </summary>
    public void SetCanvasWidth(int width)
    {
        this.canvasWidth = width;
    }

    /// <summary>
    ///     Gets the canvas height.
    /// </summary>
    public int GetCanvasHeight()
    {
        return this.canvasHeight;
    }

    /// <summary>
    ///     Sets the canvas height.
    /// </summary>
    public void SetCanvasHeight(int height)
    {
        this.canvasHeight = height;
    }

    /// <summary>
    ///     Gets the format kind.
    /// </summary>
    public WebpChunkType GetFormatKind()
    {
        return this.formatKind;
    }

    /// <summary>
    ///     Sets the format kind.
    /// </summary>
    public void SetFormatKind(WebpChunkType formatKind)
    {
        this.formatKind = formatKind;
    }

    /// <summary>
    ///     Gets the pixel mode.
    /// </summary>
    public WebpPixelMode GetPixelMode()
    {
        return this.pixelMode;
    }

    /// <summary>
    ///     Sets the pixel mode.
    /// </summary>
    public void SetPixelMode(WebpPixelMode pixelMode)
    {
        this.pixelMode = pixelMode;
    }

    /// <summary>
    ///     Gets the compression method.
    /// </summary>
    public WebpCompressionMethod GetCompressionMethod()
    {
        return this.compressionMethod;
    }

    /// <summary>
    ///     Sets the compression method.
    /// </summary>
    public void SetCompressionMethod(WebpCompressionMethod compressionMethod)
    {
        this.compressionMethod = compressionMethod;
    }

    /// <summary>
    ///     Gets the filter mode.
    /// </summary>
    public WebpFilterMode GetFilterMode()
    {
        return this.filterMode;
    }

    /// <summary>
    ///     Sets the filter mode.
    /// </summary>
    public void SetFilterMode(WebpFilterMode filterMode)
    {
        this.filterMode = filterMode;
    }

    /// <summary>
    ///     Gets the file length.
    /// </summary>
    public long GetFileLength()
    {
        return this.fileLength;
    }

    /// <summary>
    ///     Sets the file length.
    /// </summary>
    public void SetFileLength(long fileLength)
    {
        this.fileLength = fileLength;
    }

    /// <summary>
    ///     Gets the frame delay.
    /// </summary>
    public int GetFrameDelay()
    {
        return this.frameDelay;
    }

    /// <summary>
    ///     Sets the frame delay.
    /// </summary>
    public void SetFrameDelay(int frameDelay)
    {
        this.frameDelay = frameDelay;
    }

    /// <summary>
    ///     Gets the animation background color.
    /// </summary>
    public int GetAnimBackgroundColor()
    {
        return this.animBackgroundColor;
    }

    /// <summary>
    ///     Sets the animation background color.
    /// </summary>
    public void SetAnimBackgroundColor(int backgroundColor)
    {
        this.animBackgroundColor = backgroundColor;
    }

    /// <summary>
    ///     Gets the loop count.
    /// </summary>
    public short GetLoopCount()
    {
        return this.loopCount;
    }

    /// <summary>
    ///     Sets the loop count.
    /// </summary>
    public void SetLoopCount(short loopCount)
    {
        this.loopCount = loopCount;
    }

    /// <summary>
    ///     Gets the frame x offset.
    /// </summary>
    public int GetOffsetX()
    {
        return this.offsetX;
    }

    /// <summary>
    ///     Sets the frame x offset.
    /// </summary>
    public void SetOffsetX(int offsetX)
    {
        this.offsetX = offsetX;
    }

    /// <summary>
    ///     Gets the frame y offset.
    /// </summary>
    public int GetOffsetY()
    {
        return this.offsetY;
    }

    /// <summary>
    ///     Sets the frame y offset.
    /// </summary>
    public void SetOffsetY(int offsetY)
    {
        this.offsetY = offsetY;
    }

    /// <summary>
    ///     Gets the ICC profile buffer.
    /// </summary>
    public byte[] GetIccProfileBuffer()
    {
        return this.iccProfileBuffer;
    }

    /// <summary>
    ///     Sets the ICC profile buffer.
    /// </summary>
    public void SetIccProfileBuffer(byte[] iccProfileBuffer)
    {
        this.iccProfileBuffer = iccProfileBuffer;
    }

    /// <summary>
    ///     Do not use - internal function
    /// </summary>
    public byte GetMetadataFlags()
    {
        // Flags occupy indexes 1 to 5; indexes 0, 6 and 7 are always false. Which bit each index
        // lands on follows ByteOrderConverter2.BoolsToBytes.
        bool[] flagBits = new bool[8];
        flagBits[1] = this.IsAnimated();
        flagBits[2] = this.XmpData != null;
        flagBits[3] = this.ExifData != null;
        flagBits[4] = this.HasAlpha();
        flagBits[5] = this.HasIccProfile();

        byte vp8xValue = ByteOrderConverter2.BoolsToBytes(flagBits)[0];

        return vp8xValue;
    }

    /// <summary>
    ///     Do not use - internal function
    /// </summary>
    public void SetMetadataFlags(byte vp8XValues)
    {
        // BitArray index 0 is the least significant bit of the byte. Only the animation flag is
        // read back. Alpha is left unchanged, and the XMP, EXIF and ICC flags follow from those
        // fields.
        System.Collections.BitArray flagBits = new System.Collections.BitArray(new byte[] { vp8XValues });
        this.SetAnimated(flagBits[1]);
    }

    /// <summary>
    ///     Gets the frame width.
    /// </summary>
    public int GetFrameWidth()
    {
        return this.frameWidth;
    }

    /// <summary>
    ///     Sets the frame width.
    /// </summary>
    public void SetFrameWidth(int frameWidth)
    {
        this.frameWidth = frameWidth;
    }

    /// <summary>
    ///     Gets the frame height.
    /// </summary>
    public int GetFrameHeight()
    {
        return this.frameHeight;
    }

    /// <summary>
    ///     Sets the frame height.
    /// </summary>
    public void SetFrameHeight(int frameHeight)
    {
        this.frameHeight = frameHeight;
    }

    /// <summary>
    ///     Gets the filter mode, compression method and pixel mode packed into one byte.
    /// </summary>
    public byte GetPackedModes()
    {
        // Layout: bits 0 to 1 hold the filter, 2 to 3 the compression method, and 4 to 5 the pixel
        // mode. Each value is masked to two bits, so values above 3 lose their high bits. Filter
        // 1, compression 2 and pixel 3 give 1 + 8 + 48 = 57.
        int packed = (int)this.GetFilterMode() & 3;
        packed = packed | ((int)this.GetCompressionMethod() & 3) << 2;
        return (byte)(packed | ((int)this.GetPixelMode() & 3) << 4);
    }

    /// <summary>
    ///     Sets the compression method and filter mode from a packed byte.
    /// </summary>
    public void SetPackedModes(byte packedModes)
    {
        // Bits 4 to 5 (pixel mode) are ignored, so 57 restores compression 2 and filter 1 and
        // leaves the pixel mode as it was.
        this.SetCompressionMethod((WebpCompressionMethod)(packedModes >> 2 & 3));
        this.SetFilterMode((WebpFilterMode)(packedModes & 3));
    }

    /// <summary>
    ///     Gets the image data offset.
    /// </summary>
    public int GetImageOffset()
    {
        return this.imageOffset;
    }

    /// <summary>
    ///     Sets the image data offset.
    /// </summary>
    public void SetImageOffset(int imageOffset)
    {
        this.imageOffset = imageOffset;
    }

    /// <summary>
    ///     Gets the image data length.
    /// </summary>
    public int GetImageLength()
    {
        return this.imageLength;
    }

    /// <summary>
    ///     Sets the image data length.
    /// </summary>
    public void SetImageLength(int imageLength)
    {
        this.imageLength = imageLength;
    }

    /// <summary>
    ///     Gets the image's quality.
    /// </summary>
    public float GetQuality()
    {
        return this.quality;
    }

    /// <summary>
    ///     Sets the image's quality.
    /// </summary>
    public void SetQuality(float quality)
    {
        this.quality = quality;
    }

    public SelneNo.Xmp.XmpPacketWrapper XmpData
    {
        get { return this.xmpData; }
        set { this.xmpData = value; }
    }

    public SelneNo.Exif.ExifData ExifData
    {
        get { return this.exifData; }
        set { this.exifData = value; }
    }

    /// <summary>
    ///     Makes a shallow copy of current instance.
    /// </summary>
    /// <returns>
    ///     Returns copy of current instance.
    /// </returns>
    public WebpImageInfo ShallowCopy()
    {
        // MemberwiseClone shares the ICC buffer, XmpData and ExifData references with the
        // original, so changes made through either instance show in both.
        return (WebpImageInfo)this.MemberwiseClone();
    }

    /// <summary>
    ///     Clone the webp metadata container.
    /// </summary>
    object ICloneable.Clone()
    {
        return this.ShallowCopy();
    }

    /// <summary>
    /// Gets the quality value, or the default when it is out of range.
    /// </summary>
    /// <param name="resolveValue">If true, values up to 100 are accepted; otherwise values up to 80.</param>
    /// <returns>The quality value.</returns>
    public float GetQualityOrDefault(bool resolveValue)
    {
        // Zero, negative, NaN and too-large values all fall back to 80. A stored 90 returns 90
        // when resolveValue is true and 80 when it is false.
        if (resolveValue)
        {
            if (this.GetQuality() > 0 && this.GetQuality() <= 100)
            {
                return this.GetQuality();
            }
            else
            {
                return 80;
            }
        }
        else
        {
            return (this.GetQuality() > 0 && this.GetQuality() <= 80)
                ? this.GetQuality()
                : 80;
        }
    }

    public bool TrySetMetadata(IImageMetadataFormat value)
    {
        return MetadataHelper.TrySetExifXmpMetadata(
            this,
            value,
            FileFormat.Webp);
    }


    internal void ExportToOptions(SelneNo.ImageOptions.WebPOptions options)
    {
        // The short-to-ushort cast keeps the bits, so -1 becomes 65535.
        options.LoopCount = (ushort)this.GetLoopCount();
        // The int-to-uint cast keeps the bits, so -1 becomes 4294967295.
        options.AnimBackgroundColor = (uint)this.GetAnimBackgroundColor();
        // The buffer is passed by reference, not copied.
        options.IccProfileBuffer = this.GetIccProfileBuffer();
        options.Lossless = this.IsLossless();
        // The raw stored quality is passed, not GetQualityOrDefault, so 0 or out-of-range values
        // reach the options unchanged.
        options.Quality = this.GetQuality();

        // Bitmap-related data is copied after the scalar fields are set.
        MetadataHelper.CopyBitmapData(this, options);
    }
}
