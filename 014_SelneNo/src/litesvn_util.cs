/// <summary>
/// Carries the properties of a WebP image through get/set pairs over private fields: dimensions,
/// codec kind, alpha and animation flags, frame timing, compression parameters, quality and a raw
/// payload, plus its Exif and XMP metadata. Two byte views are computed from other values rather
/// than stored. The flags byte is built from animation, alpha, payload and metadata presence, and
/// the packed format byte folds three enums into two-bit fields. ApplyToOptions pushes a subset of
/// these values into WebPOptions, and WebpPropertyBindings further down exposes its own four fields
/// as named, untyped get/set bindings on a PropertyContainer.
/// </summary>
internal sealed class WebpFileInfo : System.ICloneable, SelneNo.IMetadataContainer, SelneNo.Exif.IHasExifData, SelneNo.IHasMetadata, SelneNo.Xmp.IHasXmpData
{
    public WebpFileInfo()
    {
    }

    /// <summary>
    /// Animation and a non-empty raw payload count here alongside Exif and XMP, so an animated file
    /// with neither Exif nor XMP still returns true.
    /// </summary>
    public bool HasAnyMetadata()
    {
        WebpFileInfo l_this = this;
        return l_this.GetHasAnimation() || l_this.HasRawPayload() || l_this.ExifData != null || l_this.XmpData != null;
    }

    /// <summary>
    /// Reads vp8Kind, which only SetLossless writes; that field is separate from the one behind
    /// GetVp8Format, so setting one does not change the other.
    /// </summary>
    public bool IsLossless()
    {
        return vp8Kind == SelneNo.FileFormats.Webp.Internal.Codec.Enums.Vp8Type.Lossless;
    }

    public void SetLossless(bool value)
    {
        // A false argument maps to Lossy, so this setter can only store one of these two values.
        vp8Kind = value ? SelneNo.FileFormats.Webp.Internal.Codec.Enums.Vp8Type.Lossless : SelneNo.FileFormats.Webp.Internal.Codec.Enums.Vp8Type.Lossy;
    }

    /// <summary>
    /// Null and zero-length payloads are treated alike, so SetRawPayload(new byte[0]) makes this
    /// return false and clears the payload entry in GetFlagsByte.
    /// </summary>
    public bool HasRawPayload()
    {
        byte[] payload = GetRawPayload();
        if (payload == null)
        {
            return false;
        }

        return payload.Length != 0;
    }

    public bool GetHasAlpha()
    {
        return hasAlpha;
    }

    public void SetHasAlpha(bool value)
    {
        hasAlpha = value;
    }

    public bool GetHasAnimation()
    {
        return hasAnimation;
    }

    public void SetHasAnimation(bool value)
    {
        hasAnimation = value;
    }

    public int GetImageWidth()
    {
        return imageWidth;
    }

    public void SetImageWidth(int value)
    {
        imageWidth = value;
    }

    public int GetImageHeight()
    {
        return imageHeight;
    }

    public void SetImageHeight(int value)
    {
        imageHeight = value;
    }

    public SelneNo.FileFormats.Webp.Internal.Codec.Enums.Vp8Type GetVp8Format()
    {
        return vp8Format;
    }

    public void SetVp8Format(SelneNo.FileFormats.Webp.Internal.Codec.Enums.Vp8Type value)
    {
        vp8Format = value;
    }

    public CompressionMode2 GetCompressionMode()
    {
        return compressionMode;
    }

    public void SetCompressionMode(CompressionMode2 value)
    {
        compressionMode = value;
    }

    public ChromaSubsampling GetChromaSubsampling()
    {
        return chromaSubsampling;
    }

    public void SetChromaSubsampling(ChromaSubsampling value)
    {
        chromaSubsampling = value;
    }

    public ColorSpace GetColorSpace()
    {
        return colorSpace;
    }

    public void SetColorSpace(ColorSpace value)
    {
        colorSpace = value;
    }

    public long GetFileSize()
    {
        return fileSize;
    }

    public void SetFileSize(long value)
    {
        fileSize = value;
    }

    public int GetFrameOffsetX()
    {
        return frameOffsetX;
    }

    public void SetFrameOffsetX(int value)
    {
        frameOffsetX = value;
    }

    public int GetFrameOffsetY()
    {
        return frameOffsetY;
    }

    public void SetFrameOffsetY(int value)
    {
        frameOffsetY = value;
    }

    public short GetAnimLoopCount()
    {
        return animLoopCount;
    }

    public void SetAnimLoopCount(short value)
    {
        animLoopCount = value;
    }

    public int GetFrameDuration()
    {
        return frameDuration;
    }

    public void SetFrameDuration(int value)
    {
        frameDuration = value;
    }

    public int GetFrameIndex()
    {
        return frameIndex;
    }

    public void SetFrameIndex(int value)
    {
        frameIndex = value;
    }

    public byte[] GetRawPayload()
    {
        return rawPayload;
    }

    public void SetRawPayload(byte[] value)
    {
        rawPayload = value;
    }

    public byte GetFlagsByte()
    {
        // Array positions 1 through 5 carry animation, XMP present, Exif present, alpha and
        // payload present; positions 0, 6 and 7 are always false. Only the first byte of the
        // helper's result is returned, and it holds all eight entries.
        return BinaryHelpers2.BoolsToBytes(new bool[]
               {
                   false, GetHasAnimation(), XmpData != null, ExifData != null, GetHasAlpha(), HasRawPayload(), false, false
               })[0];
    }

    public void SetFlagsByte(byte value)
    {
        // BitArray index 0 is the least significant bit of the first byte, so index 1 below is the
        // 0x02 bit.
        System.Collections.BitArray l_bitArray = new System.Collections.BitArray(new byte[]
                                                                                  {
                                                                                      value
                                                                                  });
        // Only the animation bit is read back; the XMP, Exif, alpha and payload bits stand for
        // data that must be set through their own members. For example 0x02 sets animation to
        // true, while 0x10 leaves every other field unchanged and sets animation to false.
        SetHasAnimation(l_bitArray[1]);
    }

    public int GetQuantizer()
    {
        return quantizer;
    }

    public void SetQuantizer(int value)
    {
        quantizer = value;
    }

    public int GetPartitionCount()
    {
        return partitionCount;
    }

    public void SetPartitionCount(int value)
    {
        partitionCount = value;
    }

    public byte GetPackedFormatByte()
    {
        // Each enum is masked to two bits: colour space in bits 0–1, chroma subsampling in bits
        // 2–3, compression mode in bits 4–5, and bits 6–7 are zero. With values 1, 2 and 3 the
        // result is 1 | 8 | 48 = 57; enum values above 3 lose their high bits.
        return (byte)((int)GetColorSpace() & 3 |
                      ((int)GetChromaSubsampling() & 3) << 2 |
                      ((int)GetCompressionMode() & 3) << 4);
    }

    public void SetPackedFormatByte(byte value)
    {
        // Only the low four bits are unpacked: from 57, chroma is (57 >> 2) & 3 = 2 and colour
        // space is 57 & 3 = 1. Bits 4–5 are not read, so the compression mode keeps its current
        // value.
        SetChromaSubsampling((ChromaSubsampling)(value >> 2 & 3));
        SetColorSpace((ColorSpace)(value & 3));
    }

    public int GetFilterLevel()
    {
        return filterLevel;
    }

    public void SetFilterLevel(int value)
    {
        filterLevel = value;
    }

    public int GetSegmentCount()
    {
        return segmentCount;
    }

    public void SetSegmentCount(int value)
    {
        segmentCount = value;
    }

    public float GetQuality()
    {
        return quality;
    }

    public void SetQuality(float value)
    {
        quality = value;
    }

    /// <summary>
    /// Gets or sets the xmp data.
    /// </summary>
    public SelneNo.Xmp.XmpPacketWrapper XmpData
    {
        get
        {
            return xmpData;
        }

        set
        {
            xmpData = value;
        }
    }

    /// <summary>
    /// Gets or sets the exif data.
    /// </summary>
    public SelneNo.Exif.ExifData ExifData
    {
        get
        {
            return exifData;
        }

        set
        {
            exifData = value;
        }
    }

    /// <summary>
    /// Creates a shallow copy of this instance.
    /// </summary>
    /// <returns>A copy of this instance.</returns>
    public WebpFileInfo Duplicate()
    {
        // MemberwiseClone copies field references, so the copy shares the same rawPayload array
        // and the same XMP and Exif objects, and mutating them through one instance is visible
        // through the other.
        return (WebpFileInfo)MemberwiseClone();
    }

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>
    /// A new object that is a copy of this instance.
    /// </returns>
    object System.ICloneable.Clone()
    {
        return Duplicate();
    }

    public float GetEffectiveQuality(bool allowFullRange)
    {
        // Returns the stored quality when it lies in (0, 100] with allowFullRange, or in (0, 80]
        // without it, and otherwise falls back to 80. For example, 90 yields 90 with the flag and
        // 80 without it; 0, negatives and NaN (every comparison false) yield 80 either way.
        if (allowFullRange)
        {
            if (GetQuality() > 0 &&
                GetQuality() <= 100)
            {
                return GetQuality();
            }

            return 80;
        }

        if (GetQuality() > 0 &&
            GetQuality() <= 80)
        {
            return GetQuality();
        }

        return 80;
    }

    /// <summary>
    /// Trys to set metadata.
    /// </summary>
    /// <param name="metadata">The metadata.</param>
    public bool TrySetMetadata(SelneNo.Metadata.IImageMetadataFormat metadata)
    {
        // Delegates to ImageMetadataHelper with this container and the WebP format tag, and
        // returns the helper's result as is.
        return ImageMetadataHelper.TrySetMetadata(this, metadata, SelneNo.FileFormat.Webp);
    }

    internal void ApplyToOptions(SelneNo.ImageOptions.WebPOptions options)
    {
        WebpFileInfo l_this = this;

        // Casting short to ushort wraps negatives, so a loop count of -1 becomes 65535.
        options.AnimLoopCount = (ushort)l_this.GetAnimLoopCount();
        options.AnimBackgroundColor = (uint)l_this.GetFrameOffsetY();
        // Assigns the array reference, so later changes to the payload bytes are seen through both
        // this object and options.
        options.Payload = l_this.GetRawPayload();

        options.Lossless = l_this.IsLossless();

        options.Quality = l_this.GetQuality();

        // Metadata is copied last, after the scalar settings, by the shared helper.
        ImageMetadataHelper.CopyMetadata(this, options);
    }

    /// <summary>
    /// Written by SetLossless and read by IsLossless; distinct from vp8Format.
    /// </summary>
    private SelneNo.FileFormats.Webp.Internal.Codec.Enums.Vp8Type vp8Kind;
    private bool hasAlpha;
    private bool hasAnimation;
    private int imageWidth;
    private int imageHeight;
    private SelneNo.FileFormats.Webp.Internal.Codec.Enums.Vp8Type vp8Format;
    private CompressionMode2 compressionMode;
    private ChromaSubsampling chromaSubsampling;
    private ColorSpace colorSpace;
    private long fileSize;
    private int frameOffsetX;
    private int frameOffsetY;
    private short animLoopCount;
    private int frameDuration;
    private int frameIndex;
    /// <summary>
    /// May be null; HasRawPayload treats null and empty the same.
    /// </summary>
    private byte[] rawPayload;
    private int quantizer;
    private int partitionCount;
    private int filterLevel;
    private int segmentCount;
    private float quality;
    private SelneNo.Xmp.XmpPacketWrapper xmpData;
    private SelneNo.Exif.ExifData exifData;
}

/// <summary>
/// Registers four PropertyContainer entries, each an ActionBinding that pairs an untyped getter, an
/// untyped setter, the declared value type and a name looked up from StringTable by number. Callers
/// can then read and write these fields through the container instead of the typed accessors.
/// </summary>
internal sealed class WebpPropertyBindings : PropertyContainer
{
    public WebpPropertyBindings()
    {
        // The setter wrappers cast the incoming object to the declared type, so a value of any
        // other type throws InvalidCastException.
        entries.Add(new ActionBinding(new ValueFactory<object>(GetPrimaryItemValue), new System.Action<object>(SetPrimaryItemValue), typeof (ValueBinding), new string[]
                                                                                {
                                                                                    StringTable.GetString(1522751786)
                                                                                }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetItemListValue), new System.Action<object>(value =>
        {
            // The list is stored as passed, not copied, so the caller and this object share it.
            SetItemList((System.Collections.Generic.List<ValueBinding>)value);
        }), typeof (System.Collections.Generic.List<ValueBinding>), new string[]
                                                          {
                                                              StringTable.GetString(1522738003)
                                                          }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetIndexListValue), new System.Action<object>(SetIndexListValue), typeof (System.Collections.Generic.List<int>), new string[]
                                                                                                                  {
                                                                                                                      StringTable.GetString(1522751745)
                                                                                                                  }));
        // The count getter boxes the int; SetItemCountValue unboxes with (int), which throws on
        // null and on any other boxed type, such as a boxed long.
        entries.Add(new ActionBinding(new ValueFactory<object>(() =>
        {
            return (object)GetItemCount();
        }), new System.Action<object>(SetItemCountValue), typeof (int), new string[]
                                                    {
                                                        StringTable.GetString(1522751996)
                                                    }));
    }

    public ValueBinding GetPrimaryItem()
    {
        return primaryItem;
    }

    public void SetPrimaryItem(ValueBinding value)
    {
        primaryItem = value;
    }

    public System.Collections.Generic.List<ValueBinding> GetItemList()
    {
        return itemList;
    }

    public void SetItemList(System.Collections.Generic.List<ValueBinding> value)
    {
        itemList = value;
    }

    public System.Collections.Generic.List<int> GetIndexList()
    {
        return indexList;
    }

    public void SetIndexList(System.Collections.Generic.List<int> value)
    {
        indexList = value;
    }

    public int GetItemCount()
    {
        return itemCount;
    }

    public void SetItemCount(int value)
    {
        itemCount = value;
    }

    private ValueBinding primaryItem;
    private System.Collections.Generic.List<ValueBinding> itemList;
    private System.Collections.Generic.List<int> indexList;
    /// <summary>
    /// Stored independently of itemList and indexList, so nothing keeps it equal to either list's
    /// Count.
    /// </summary>
    private int itemCount;
    private object GetPrimaryItemValue()
    {
        return GetPrimaryItem();
    }

    /// <summary>
    /// Bridges the typed setter to the Action&lt;object&gt; shape that ActionBinding takes.
    /// </summary>
    private void SetPrimaryItemValue(object value)
    {
        SetPrimaryItem((ValueBinding)value);
    }

    private object GetItemListValue()
    {
        return GetItemList();
    }

    private object GetIndexListValue()
    {
        return GetIndexList();
    }

    private void SetIndexListValue(object value)
    {
        SetIndexList((System.Collections.Generic.List<int>)value);
    }

    private void SetItemCountValue(object value)
    {
        SetItemCount((int)value);
    }
}
