/*
 * Represents one layer of a layered raster document: its edge coordinates, per-channel pixel
 * buffers, flag bytes, name, mask, blending ranges and a list of typed resource records, along
 * with the code that writes them out as a binary layer record. Most accessors take the same lock,
 * and many properties are stored in resource records rather than fields, so they are read and
 * written through the resource lookups near the end of the file. Changing the resources goes
 * through SetResources, which fires OnResourcesChanged and, once the layer has a container,
 * re-points the style collection. Channel buffers are re-laid out lazily by GetChannels when the
 * layer size differs from the size they were last laid out for. Serialization relies on
 * GetDataSize and GetExtraDataLength agreeing byte for byte with what WriteLayerRecord emits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.ImageOptions;
using SelneNo.FileFormats.Png;

[Configuration(FormatKind.Psd)]
[Label]
internal partial class PsdLayer : RasterCachedImage
{
    /// <summary>
    /// Set when the style collection must be rebound to the current effects layer; GetLayerTracker
    /// clears it after rebinding.
    /// </summary>
    [Serialized]
    private bool stylesDirty;

    /// <summary>
    /// Width and height the channel buffers were last laid out for; ResizeChannels compares it with
    /// the current Size to decide whether to re-lay out the buffers.
    /// </summary>
    [Serialized]
    private Size channelSize;

    /// <summary>
    /// Edge coordinates of the layer; Width is right - left and Height is bottom - top, so right
    /// must not be less than left and bottom not less than top for a non-negative size.
    /// </summary>
    [Serialized]
    private int top;

    [Serialized]
    private int left;

    [Serialized]
    private int bottom;

    [Serialized]
    private int right;

    /// <summary>
    /// One entry per colour or alpha channel; an entry whose channel id is -1 is treated as alpha
    /// by HasAlpha.
    /// </summary>
    [Serialized]
    private PsdChannelData[] channels;

    /// <summary>
    /// Typed resource records attached to the layer. AddResource and RemoveResource replace the
    /// array instead of changing it in place; it starts empty, and ReleaseManagedResources sets it
    /// to null.
    /// </summary>
    [Serialized]
    private ImageHeaderBase[] resources;

    [Serialized]
    private byte channelDepthFlags;

    [Serialized]
    private byte clippingFlag;

    /// <summary>
    /// Flag byte exposed both as the ColorMode value and as the visibility bit tested by IsVisible,
    /// so changing one through its setter can affect the other.
    /// </summary>
    [Serialized]
    private byte colorModeFlags;

    [Serialized]
    private byte paddingFlag;

    [Serialized]
    private ObjectHeader layerMask;

    [Serialized]
    private PixelSegments blendingRanges;

    /// <summary>
    /// Options used by SaveData for the version and bits per channel; BitsPerPixel prefers its
    /// channel bit count when present.
    /// </summary>
    [Serialized]
    private PsdOptions psdOptions;

    [Serialized]
    private PsdHeader header;

    [Serialized]
    private IColorPalette colorPalette;

    /// <summary>
    /// Backing store for the style collection, created lazily by GetLayerTracker and restored
    /// through the serialized StyleCollection property.
    /// </summary>
    private LayerStyleCollection layerStyles;

    [DefaultConstructor]
    public PsdLayer(Stream stream)
        : this(LoadRasterImage(stream), true)
    {
    }

    /// <summary>
    /// Creates a layer with no group registry for its transformer.
    /// </summary>
    internal PsdLayer(PsdHeader a, IColorPalette b)
        : this(a, b, (GroupRegistry)null)
    {
    }

    /// <summary>
    /// Lock object returned by GetSyncRoot when no data stream container is attached.
    /// </summary>
    private readonly object syncRoot = new object();

    /// <summary>
    /// Per-instance identifier; GetGroupMembers compares it to find this layer in the container's
    /// layer list, and it is serialized so the value survives a round trip.
    /// </summary>
    [Serialized]
    private string instanceId = Guid.NewGuid().ToString();

    /// <summary>
    /// Bit position inside colorModeFlags that marks the layer as hidden; with the value 1 the mask
    /// is 0x02.
    /// </summary>
    [Serialized]
    private int visibilityBit = 1;

    [Serialized]
    private string name = string.Empty;

    /// <summary>
    /// Blend value written as a 32-bit field of the layer record and passed to the compositing
    /// adapter in MergeWith.
    /// </summary>
    [Serialized]
    private BlendMode compressionMethod = BlendMode.Normal;

    /// <summary>
    /// Stores the header and palette before creating the pixel loader that takes both, then
    /// attaches a transformer bound to this layer and the given group registry.
    /// </summary>
    private PsdLayer(PsdHeader a, IColorPalette b, GroupRegistry c)
    {
        header = a;
        colorPalette = b;
        DataLoader = new PsdRasterImage2(this, b, a);
        dpbg(new LayerTransformer(this, c));
        // Starts with an empty array, so resource lookups find nothing instead of skipping a null
        // list, and AddResource can extend it.
        resources = new ImageHeaderBase[0];
    }

    /// <summary>
    /// Returns the live array; callers that need a different set should go through SetResources,
    /// AddResource or RemoveResource so the change hooks run.
    /// </summary>
    public ImageHeaderBase[] GetResources()
    {
        lock (djxh)
        {
            return resources;
        }
    }

    /// <summary>
    /// Replaces the resource list, runs the OnResourcesChanged hook, and, when the layer already
    /// belongs to a container, rebinds the style collection to the container's palette record.
    /// </summary>
    public void SetResources(ImageHeaderBase[] a)
    {
        lock (djxh)
        {
            resources = a;
            OnResourcesChanged();
            // Without a container there is no place to read a palette record from, so the
            // rebinding step is skipped.
            if (Container == null)
            {
                return;
            }
            ApplyPaletteResource(GetPaletteResource());
        }
    }

    /// <summary>
    /// True only when some channel has id -1; a null channel array counts as no alpha.
    /// </summary>
    public override bool HasAlpha
    {
        get
        {
            lock (djxh)
            {
                if (channels == null)
                {
                    return false;
                }
                for (int i = 0; i < channels.Length; i++)
                {
                    if (channels[i].GetChannelId() == -1)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }

    public string GetName()
    {
        lock (djxh)
        {
            return name;
        }
    }

    /// <summary>
    /// Rejects null, then lets PsdStrings check the length before storing; unlike SetLayerName it
    /// never touches the text resource.
    /// </summary>
    public void SetName(string a)
    {
        lock (djxh)
        {
            if (a == null)
            {
                throw new ArgumentNullException(StringTable.GetString(1522726658));
            }
            PsdStrings.ValidateNameLength(a);
            name = a;
        }
    }

    /// <summary>
    /// Builds the style collection on first use. If the layer has no effects resource, a default
    /// one is created, tied to this layer's header, marked visible and added as a resource so it is
    /// later written with the layer; the collection then tracks that resource and the container's
    /// palette record and reports changes to OnStyleChanged. On later calls the collection is only
    /// rebound when stylesDirty is set and an effects resource exists.
    /// </summary>
    public LayerStyleCollection GetLayerTracker()
    {
        if (layerStyles == null)
        {
            PsdLayer2 effectsLayer = GetEffectsLayer();
            if (effectsLayer == null)
            {
                effectsLayer = PsdLayer2.CreateDefaultLayer();
                effectsLayer.Owner = GetImageSource();
                effectsLayer.IsVisible = true;
                AddResource(effectsLayer);
            }
            RecordTable recordTable = GetPaletteResource();
            layerStyles = new LayerStyleCollection(effectsLayer, recordTable);
            layerStyles.AddChangeHandler(OnStyleChanged);
        }
        else if (stylesDirty)
        {
            PsdLayer2 effectsLayer2 = GetEffectsLayer();
            if (effectsLayer2 != null)
            {
                layerStyles.SetSources(effectsLayer2, GetPaletteResource());
                stylesDirty = false;
            }
        }
        return layerStyles;
    }

    /// <summary>
    /// Serialization entry for the style collection; the setter re-attaches the change handler
    /// because a deserialized collection carries no subscription to this layer.
    /// </summary>
    [Serialized]
    private LayerStyleCollection StyleCollection
    {
        get { return layerStyles; }
        set
        {
            layerStyles = value;
            if (layerStyles != null)
            {
                layerStyles.AddChangeHandler(OnStyleChanged);
            }
        }
    }

    /// <summary>
    /// Prefers the text resource over the plain name field. Group layers get either a fixed string
    /// for a section divider header block or a fixed prefix followed by the text. When the result
    /// is longer than two characters and ends with a particular two-character suffix, only the
    /// final character is dropped.
    /// </summary>
    public string GetLayerName()
    {
        lock (djxh)
        {
            TextDataRecord textRecord = GetTextResource();
            if (textRecord == null)
            {
                return name;
            }
            bool flag = this is PsdLayerGroup;
            string result = textRecord.GetText();
            if (flag)
            {
                PsdHeaderBlock headerBlock = GetHeaderBlock();
                if (headerBlock != null && headerBlock.ColorMode == ColorModeType.SectionDivider)
                {
                    result = StringTable.GetString(1522726903);
                }
                else
                {
                    result = StringTable.GetString(1522726852) + textRecord.GetText();
                }
            }
            if (result.Length > 2 && result.Substring(result.Length - 2, 2).Equals(StringTable.GetString(1523033245)))
            {
                result = result.Substring(0, result.Length - 1);
            }
            return result;
        }
    }

    /// <summary>
    /// Mirrors GetLayerName in reverse: a section divider group gets the fixed divider string, and
    /// a group name that starts with the group prefix has its first 13 characters removed before
    /// being stored in the text resource. The name field always receives the possibly adjusted
    /// value, even when there is no text resource.
    /// </summary>
    public void SetLayerName(string a)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522726832));
        }
        lock (djxh)
        {
            string s = a;
            PsdStrings.ValidateNameLength(s);
            TextDataRecord textRecord = GetTextResource();
            if (textRecord != null)
            {
                if (this is PsdLayerGroup)
                {
                    PsdHeaderBlock headerBlock = GetHeaderBlock();
                    if (headerBlock != null && headerBlock.ColorMode == ColorModeType.SectionDivider)
                    {
                        s = StringTable.GetString(1522726903);
                    }
                    else if (s.StartsWith(StringTable.GetString(1522726852)))
                    {
                        s = s.Substring(13);
                    }
                }
                textRecord.SetText(s);
            }
            name = s;
        }
    }

    /// <summary>
    /// Converts the stored 0-255 opacity to a 0-100 percentage, rounding with Convert.ToInt32; for
    /// example 128 gives 50.196, returned as 50. No opacity resource means fully opaque, so 100 is
    /// returned.
    /// </summary>
    public int GetOpacity()
    {
        lock (djxh)
        {
            OpacityAttribute opacity = GetOpacityResource();
            if (opacity == null)
            {
                return 100;
            }
            return Convert.ToInt32((double)opacity.Opacity / 255.0 * 100.0);
        }
    }

    /// <summary>
    /// Accepts 0 to 100 and stores it as a byte scaled to 255 with truncation; for example 50
    /// becomes 127.5 and is stored as 127, which reads back as 50. Fully opaque is represented by
    /// having no opacity resource, so setting 100 either returns early or removes the resource
    /// after the value reaches 255.
    /// </summary>
    public void SetOpacity(int a)
    {
        lock (djxh)
        {
            if (a < 0 || a > 100)
            {
                throw new PsdFormatException2(StringTable.GetString(1522726821));
            }
            OpacityAttribute opacity = GetOpacityResource();
            if (opacity == null)
            {
                if (a == 100)
                {
                    return;
                }
                opacity = new OpacityAttribute();
                AddResource(opacity);
            }
            opacity.Opacity = (byte)((double)a / 100.0 * 255.0);
            if (opacity.Opacity == 255)
            {
                RemoveResource(opacity);
            }
        }
    }

    /// <summary>
    /// Falls back to the Unix epoch in UTC when the layer has no timestamp resource.
    /// </summary>
    public DateTime GetModifiedDate()
    {
        BlockCollection timestampBlock = GetTimestampResource();
        if (timestampBlock != null)
        {
            return timestampBlock.GetTimestamp();
        }
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }

    /// <summary>
    /// Does nothing when the resource list is null; otherwise creates the timestamp resource on
    /// demand and sets the value.
    /// </summary>
    public void SetModifiedDate(DateTime a)
    {
        if (resources == null)
        {
            return;
        }
        BlockCollection timestampBlock = GetTimestampResource();
        if (timestampBlock == null)
        {
            timestampBlock = new BlockCollection();
            timestampBlock.SetTimestamp(a);
            AddResource(timestampBlock);
        }
        timestampBlock.SetTimestamp(a);
    }

    public Color2 GetFillColor()
    {
        ElementCode elementCode = GetFillColorResource();
        if (elementCode != null)
        {
            return elementCode.Code;
        }
        return default(Color2);
    }

    /// <summary>
    /// Does nothing when the resource list is null; otherwise creates the fill colour resource on
    /// demand before storing the colour.
    /// </summary>
    public void SetFillColor(Color2 a)
    {
        if (resources == null)
        {
            return;
        }
        ElementCode elementCode = GetFillColorResource();
        if (elementCode == null)
        {
            elementCode = new ElementCode();
            AddResource(elementCode);
        }
        elementCode.Code = a;
    }

    public int GetTop()
    {
        lock (djxh)
        {
            return top;
        }
    }

    /// <summary>
    /// Edge setters call dobt(true) after changing the coordinate; top and left also call
    /// OnBoundsChanged, which copies left and top into the position resource.
    /// </summary>
    public void SetTop(int a)
    {
        lock (djxh)
        {
            top = a;
            dobt(true);
            OnBoundsChanged();
        }
    }

    public int GetLeft()
    {
        lock (djxh)
        {
            return left;
        }
    }

    public void SetLeft(int a)
    {
        lock (djxh)
        {
            left = a;
            dobt(true);
            OnBoundsChanged();
        }
    }

    public int GetBottom()
    {
        lock (djxh)
        {
            return bottom;
        }
    }

    /// <summary>
    /// Does not call OnBoundsChanged, because SyncPositionResource only copies the left and top
    /// edges.
    /// </summary>
    public void SetBottom(int a)
    {
        lock (djxh)
        {
            bottom = a;
            dobt(true);
        }
    }

    public int GetRight()
    {
        lock (djxh)
        {
            return right;
        }
    }

    public void SetRight(int a)
    {
        lock (djxh)
        {
            right = a;
            dobt(true);
        }
    }

    /// <summary>
    /// Counts through GetChannels, so a pending channel re-layout runs first; the count is narrowed
    /// to ushort because it is written as a 16-bit field.
    /// </summary>
    public ushort GetChannelCount()
    {
        lock (djxh)
        {
            ushort num = 0;
            if (GetChannels() != null)
            {
                num = (ushort)GetChannels().Length;
            }
            return num;
        }
    }

    /// <summary>
    /// Re-lays out the channel buffers to the current size before returning them, so callers always
    /// see buffers of the current width times height when a layout was possible.
    /// </summary>
    public PsdChannelData[] GetChannels()
    {
        lock (djxh)
        {
            ResizeChannels();
            return channels;
        }
    }

    /// <summary>
    /// Replaces the channel array without resizing it; the next GetChannels call compares the
    /// buffers against channelSize.
    /// </summary>
    public void SetChannels(PsdChannelData[] a)
    {
        lock (djxh)
        {
            channels = a;
            dobt(true);
        }
    }

    /// <summary>
    /// Fixed value written right after the channel headers in the layer record.
    /// </summary>
    public int GetSignature()
    {
        lock (djxh)
        {
            return 943868237;
        }
    }

    public virtual BlendMode GetCompressionMethod()
    {
        lock (djxh)
        {
            return compressionMethod;
        }
    }

    public virtual void SetCompressionMethod(BlendMode a)
    {
        lock (djxh)
        {
            compressionMethod = a;
        }
    }

    public byte GetChannelDepthFlags()
    {
        lock (djxh)
        {
            return channelDepthFlags;
        }
    }

    public void SetChannelDepthFlags(byte a)
    {
        lock (djxh)
        {
            channelDepthFlags = a;
        }
    }

    public byte GetClippingFlag()
    {
        lock (djxh)
        {
            return clippingFlag;
        }
    }

    public void SetClippingFlag(byte a)
    {
        lock (djxh)
        {
            clippingFlag = a;
        }
    }

    public ColorMode GetColorMode()
    {
        lock (djxh)
        {
            return (ColorMode)colorModeFlags;
        }
    }

    public void SetColorMode(ColorMode a)
    {
        lock (djxh)
        {
            colorModeFlags = (byte)a;
        }
    }

    public byte GetPaddingFlag()
    {
        lock (djxh)
        {
            return paddingFlag;
        }
    }

    public void SetPaddingFlag(byte a)
    {
        lock (djxh)
        {
            paddingFlag = a;
        }
    }

    /// <summary>
    /// Size of the whole layer record plus channel data: 34 fixed bytes, then each channel's length
    /// plus 6, plus 4 more per channel when the header version is 2, then the extra data. For
    /// example, four 100-byte channels in version 1 give 4 * 106 + 34 = 458 bytes before the extra
    /// data.
    /// </summary>
    public int GetDataSize()
    {
        lock (djxh)
        {
            int num = 0;
            if (GetChannelCount() > 0)
            {
                foreach (PsdChannelData channel in GetChannels())
                {
                    num += channel.GetLength() + 6;
                    if (header.GetVersion() == 2)
                    {
                        num += 4;
                    }
                }
            }
            // Runs the effects layer before the extra data is measured, so its size reflects any
            // effects applied.
            ApplyEffects();
            return 34 + num + GetExtraDataLength();
        }
    }

    /// <summary>
    /// Must match the bytes WriteLayerRecord writes after the extra data length field. It starts at
    /// 9, adds the mask and blending range sizes, and adds the name's encoded length padded so that
    /// length + 1 is a multiple of 4. For example, a 5-byte name gives 5 + 1 = 6, so 2 bytes are
    /// added and 7 is counted.
    /// </summary>
    public int GetExtraDataLength()
    {
        lock (djxh)
        {
            int num = 9;
            if (GetLayerMask() != null)
            {
                num += GetLayerMask().GetHeaderSize();
            }
            if (GetBlendingRanges() != null)
            {
                num += GetBlendingRanges().GetByteSize();
            }
            if (GetName() != null)
            {
                int byteCount = EncodingHelper.GetEncodingByName(StringTable.GetString(1522884412)).GetByteCount(GetName());
                if ((byteCount + 1) % 4 != 0)
                {
                    byteCount += 4 - (byteCount + 1) % 4;
                }
                num += byteCount;
            }
            // Each resource adds its GetFlags value plus its record size for the header version,
            // with GetFlags padded up to a multiple of 4, matching the padding WriteLayerRecord
            // writes after each resource.
            if (GetResources() != null)
            {
                foreach (ImageHeaderBase resource in GetResources())
                {
                    num += resource.GetFlags() + resource.GetRecordSize(header.GetVersion());
                    if (resource.GetFlags() % 4 != 0)
                    {
                        num += 4 - resource.GetFlags() % 4;
                    }
                }
            }
            return num;
        }
    }

    public ObjectHeader GetLayerMask()
    {
        lock (djxh)
        {
            return layerMask;
        }
    }

    public void SetLayerMask(ObjectHeader a)
    {
        lock (djxh)
        {
            layerMask = a;
        }
    }

    public PixelSegments GetBlendingRanges()
    {
        lock (djxh)
        {
            return blendingRanges;
        }
    }

    public void SetBlendingRanges(PixelSegments a)
    {
        lock (djxh)
        {
            blendingRanges = a;
        }
    }

    /// <summary>
    /// Chooses the layer options' bits per channel first, then the containing image's bits per
    /// pixel, and 32 when neither is available.
    /// </summary>
    public override int BitsPerPixel
    {
        get
        {
            lock (djxh)
            {
                VerifyNotDisposed();
                if (GetPsdOptions() != null)
                {
                    return GetPsdOptions().ChannelBitsCount;
                }
                if (Container != null && Container is PsdImage2)
                {
                    return ((PsdImage2)Container).BitsPerPixel;
                }
                return 32;
            }
        }
    }

    public override int Height
    {
        get
        {
            lock (djxh)
            {
                return bottom - top;
            }
        }
    }

    public override int Width
    {
        get
        {
            lock (djxh)
            {
                return right - left;
            }
        }
    }

    public PsdOptions GetPsdOptions()
    {
        lock (djxh)
        {
            return psdOptions;
        }
    }

    /// <summary>
    /// The visibility bit being clear means visible; for example, colorModeFlags 0x02 with
    /// visibilityBit 1 reports the layer as hidden.
    /// </summary>
    public bool IsVisible()
    {
        lock (djxh)
        {
            return ((uint)colorModeFlags & (uint)(1 << visibilityBit)) == 0;
        }
    }

    /// <summary>
    /// Hiding sets the visibility bit and showing clears it, leaving the other flag bits unchanged.
    /// </summary>
    public void SetVisible(bool a)
    {
        lock (djxh)
        {
            byte b = (byte)(1 << visibilityBit);
            if (!a)
            {
                colorModeFlags |= b;
                return;
            }
            colorModeFlags &= (byte)(~b);
        }
    }

    /// <summary>
    /// False as soon as any enclosing folder found by GetGroupMembers is hidden; a layer with no
    /// enclosing folders counts as visible.
    /// </summary>
    public virtual bool IsGroupVisible()
    {
        foreach (PsdLayer member in GetGroupMembers())
        {
            if (!member.IsVisible())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Reads the lock flags from the resource whose GetVersion equals the given id, returning None
    /// when that resource is absent.
    /// </summary>
    public LockOptions GetBlendMode()
    {
        ImageHeaderBase resource = FindResourceById(1819504742);
        if (resource != null)
        {
            return ((PixelLockSettings)resource).LockFlags;
        }
        return LockOptions.None;
    }

    /// <summary>
    /// Only acts when the lock resource exists. None clears both the UsefulInformation and
    /// TransparencyProtected flags; any other value sets UsefulInformation and clears
    /// TransparencyProtected.
    /// </summary>
    public void SetBlendMode(LockOptions a)
    {
        LockOptions lockOptions = a;
        ImageHeaderBase resource = FindResourceById(1819504742);
        if (resource != null)
        {
            ((PixelLockSettings)resource).LockFlags = a;
            if (lockOptions == LockOptions.None)
            {
                SetColorMode(GetColorMode() & ~ColorMode.UsefulInformation);
                SetColorMode(GetColorMode() & ~ColorMode.TransparencyProtected);
                return;
            }
            SetColorMode(GetColorMode() | ColorMode.UsefulInformation);
            SetColorMode(GetColorMode() & ~ColorMode.TransparencyProtected);
        }
    }

    internal Rectangle GetBounds()
    {
        lock (djxh)
        {
            return new Rectangle(GetLeft(), GetTop(), Width, Height);
        }
    }

    /// <summary>
    /// Writes all four edges directly instead of through the edge setters, then runs the change
    /// steps once.
    /// </summary>
    internal void SetBounds(Rectangle a)
    {
        lock (djxh)
        {
            left = a.Left;
            top = a.Top;
            right = a.Right;
            bottom = a.Bottom;
            dobt(true);
            OnBoundsChanged();
        }
    }

    internal PsdHeader GetImageSource()
    {
        lock (djxh)
        {
            return header;
        }
    }

    /// <summary>
    /// Rejects null, and also passes the new header to the pixel loader when it is the header-aware
    /// loader type, so both keep the same header.
    /// </summary>
    internal void SetImageSource(PsdHeader a)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522726527));
        }
        lock (djxh)
        {
            header = a;
            PsdRasterImage2 loader = DataLoader as PsdRasterImage2;
            if (loader != null)
            {
                loader.SetHeader(a);
            }
        }
    }

    /// <summary>
    /// Combines the channel depth flag byte with the percentage opacity into one 0-255 value; for
    /// example, 255 and 50 percent give 127.5, truncated to 127.
    /// </summary>
    internal byte GetOpacityByte()
    {
        lock (djxh)
        {
            return (byte)((double)GetChannelDepthFlags() / 255.0 * ((double)GetOpacity() / 100.0) * 255.0);
        }
    }

    internal IColorPalette GetColorPalette()
    {
        lock (djxh)
        {
            return colorPalette;
        }
    }

    internal void SetColorPalette(IColorPalette a)
    {
        lock (djxh)
        {
            colorPalette = a;
        }
    }

    /// <summary>
    /// Uses the data stream container's lock when one is attached, so this layer synchronizes with
    /// the container's stream; otherwise uses its own lock object.
    /// </summary>
    internal object GetSyncRoot()
    {
        if (DataStreamContainer == null)
        {
            return syncRoot;
        }
        return DataStreamContainer.SyncRoot;
    }

    internal string GetInstanceId()
    {
        return instanceId;
    }

    /// <summary>
    /// Each Save overload checks the layer with ValidateForSave before handing off to the base
    /// class.
    /// </summary>
    public override void Save(string filePath, ImageOptionsBase options)
    {
        ValidateForSave();
        base.Save(filePath, options);
    }

    public override void Save(string filePath, bool overWrite)
    {
        ValidateForSave();
        base.Save(filePath, overWrite);
    }

    public override void Save(Stream stream, ImageOptionsBase optionsBase, Rectangle boundsRectangle)
    {
        ValidateForSave();
        base.Save(stream, optionsBase, boundsRectangle);
    }

    public override void Save(string filePath, ImageOptionsBase options, Rectangle boundsRectangle)
    {
        ValidateForSave();
        base.Save(filePath, options, boundsRectangle);
    }

    /// <summary>
    /// Layers are equal when they have the same runtime type, matching nullness and length of the
    /// channel and resource arrays, equal bounds and equal layer names; the contents of the arrays
    /// are not compared.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (GetType() != obj.GetType())
        {
            return false;
        }
        PsdLayer other = (PsdLayer)obj;
        if (other.channels != null && channels != null && other.channels.Length != channels.Length)
        {
            return false;
        }
        if ((other.channels == null && channels != null) || (other.channels != null && channels == null))
        {
            return false;
        }
        if (other.resources != null && resources != null && other.resources.Length != resources.Length)
        {
            return false;
        }
        if ((other.resources == null && resources != null) || (other.resources != null && resources == null))
        {
            return false;
        }
        return other.Bounds.Equals(Bounds) && other.GetLayerName().Equals(GetLayerName());
    }

    /// <summary>
    /// Combines the bounds and layer name hashes with the hash codes of the channel and resource
    /// array references.
    /// </summary>
    public override int GetHashCode()
    {
        Rectangle bounds = Bounds;
        int num = bounds.GetHashCode() ^ GetLayerName().GetHashCode();
        if (channels != null)
        {
            num ^= channels.GetHashCode();
        }
        if (resources != null)
        {
            num ^= resources.GetHashCode();
        }
        return num;
    }

    /// <summary>
    /// Validates a mask before storing it: its data must exist, its edges must not be inverted, and
    /// the data length must equal width times height, one byte per pixel, for example 40 bytes for
    /// a 10 by 4 mask. A BoundedRecord mask must pass the same checks for its second rectangle.
    /// Null skips the checks and clears the mask. The layer data is then rebuilt by
    /// LayerTransformer.
    /// </summary>
    public void SetLayerData(ObjectHeader a)
    {
        if (a != null)
        {
            if (a.GetData() == null)
            {
                throw new PsdImageException(StringTable.GetString(1522726496));
            }
            if (a.GetRight() < a.GetLeft())
            {
                throw new PsdImageException(StringTable.GetString(1522726445));
            }
            if (a.GetBottom() < a.GetTop())
            {
                throw new PsdImageException(StringTable.GetString(1522726629));
            }
            if ((a.GetBottom() - a.GetTop()) * (a.GetRight() - a.GetLeft()) != a.GetData().Length)
            {
                throw new PsdImageException(StringTable.GetString(1522726589));
            }
        }
        BoundedRecord extended = a as BoundedRecord;
        if (extended != null)
        {
            if (extended.GetData2() == null)
            {
                throw new PsdImageException(StringTable.GetString(1522725155));
            }
            if (extended.GetRight2() < extended.GetLeft2())
            {
                throw new PsdImageException(StringTable.GetString(1522725353));
            }
            if (extended.GetBottom2() < extended.GetTop2())
            {
                throw new PsdImageException(StringTable.GetString(1522725267));
            }
            if (extended.GetBounds4().Height * extended.GetBounds4().Width != extended.GetData2().Length)
            {
                throw new PsdImageException(StringTable.GetString(1522724933));
            }
        }
        SetLayerMask(a);
        LayerTransformer.RebuildLayerData(this);
    }

    /// <summary>
    /// Composites this layer onto layer a and grows a to the union of both bounds. For example,
    /// this layer at (10,10) sized 20x20 and a at (0,0) sized 15x15 give a union of (0,0) sized
    /// 30x30, a restore offset of (0,0) and a drawing region of (10,10) sized 20x20 inside the
    /// union.
    /// </summary>
    public virtual void MergeWith(PsdLayer a)
    {
        Rectangle bounds = GetBounds();
        Rectangle rectangle = a.GetBounds();
        Rectangle rectangle2 = Rectangle.Union(bounds, rectangle);
        // The temporary image holds a's current pixels, because ApplyBounds replaces a's channel
        // buffers with new zeroed ones when its bounds change.
        PngImage pngImage = new PngImage(rectangle.Width, rectangle.Height);
        try
        {
            PartialLoaderAdapter image_param = new PartialLoaderAdapter(a, new OffsetPixelLoader(pngImage));
            RectangleTiler.ProcessRegion(pngImage.Bounds, image_param, null);
            a.ApplyBounds(rectangle2);
            // Offset of a's former origin inside the union rectangle, where its saved pixels are
            // written back.
            Point point = new Point(Math.Abs(rectangle.Left - rectangle2.Left), Math.Abs(rectangle.Top - rectangle2.Top));
            PartialLoaderAdapter image_param2 = new PartialLoaderAdapter(pngImage, new OffsetPixelLoader(a, point));
            RectangleTiler.ProcessRegion(a.Bounds, image_param2, null);
            Rectangle region = new Rectangle(GetLeft() - rectangle2.Left, GetTop() - rectangle2.Top, Width, Height);
            OffsetPixelLoader loader_param = new OffsetPixelLoader(a);
            List<IPartialArgb32PixelLoader> list = new List<IPartialArgb32PixelLoader>();
            list.Add(new ImageLoaders.LayerPixelLoader(this));
            // When the clipping flag is 1, a mask blender over a's bounds is added to the loader
            // chain, which clips this layer against a.
            if (clippingFlag == 1)
            {
                list.Add(new MaskBlender(a, a.Bounds));
            }
            list.Add(new OffsetPixelLoader2(new Point(region.Left, region.Top)));
            // Combines this layer's pixels, placed at its offset in the union, with a's pixels
            // using this layer's blend value and combined opacity byte.
            PartialArgb32Adapter loader_param2 = new PartialArgb32Adapter(new CompositePartialArgb32PixelLoader(list.ToArray()), region, GetCompressionMethod(), GetOpacityByte(), default(Point), true);
            IPartialArgb32PixelLoader[] ldrs = new IPartialArgb32PixelLoader[]
                                                   {
                                                       loader_param2,
                                                       loader_param
                                                   };
            PartialLoaderAdapter image_param3 = new PartialLoaderAdapter(a, new CompositePartialArgb32PixelLoader(ldrs));
            RectangleTiler.ProcessRegion(a.Bounds, image_param3, null);
        }
        finally
        {
            // Disposes the temporary image even if any copy or composite step throws.
            pngImage.Dispose();
        }
    }

    /// <summary>
    /// Draws a raster image into the layer at a non-negative point, growing the layer as needed but
    /// never beyond the document header size. For example, with a layer 100 wide, a header 300
    /// wide, X = 50 and a raster 200 wide, 250 exceeds 100 but not 300, so the width becomes 250; a
    /// 400-wide raster would be capped at 300.
    /// </summary>
    public void DrawRaster(Point a, RasterImage c)
    {
        if (a.X < 0 || a.Y < 0)
        {
            throw new PsdImageException(StringTable.GetString(1522725052));
        }

        int width = Width;
        int height = Height;
        int num = (a.X + c.Width > width) ? ((a.X + c.Width > header.GetWidth()) ? header.GetWidth() : (a.X + c.Width)) : width;
        int num2 = (a.Y + c.Height > height) ? ((a.Y + c.Height > header.GetHeight()) ? header.GetHeight() : (a.Y + c.Height)) : height;
        bool flag = width == 0 && height == 0;

        // An empty layer has no pixels to draw over, so its bounds are set directly and the
        // raster's pixels are split into three channels by ChannelSplitLoader; the clipping flag
        // is cleared, the depth flag set to 255 and the channel buffers copied to their secondary
        // data.
        if (flag)
        {
            SetTop(0);
            SetLeft(0);
            SetBottom(num2);
            SetRight(num);

            IPartialArgb32PixelLoader ldrs = new ChannelSplitLoader(this);
            c.LoadPartialArgb32Pixels(new Rectangle(left, top, num, num2), ldrs);
            SetClippingFlag(0);
            SetChannelDepthFlags(255);
            ResetChannelData();
            return;
        }

        // Grows the layer first so the drawing target is large enough for the clamped size.
        if (num2 > height || num > width)
        {
            Resize(num, num2);
        }

        Graphics graphics = new Graphics(this);
        graphics.DrawImage(c, new Rectangle(a, new Size(num - a.X, num2 - a.Y)));

        // Moves the layer origin to the document origin after drawing.
        SetTop(0);
        SetLeft(0);
        SetBottom(num2);
        SetRight(num);
        dobt(true);
    }

    internal static PsdLayer Create(PsdHeader a, IColorPalette b, GroupRegistry c)
    {
        return new PsdLayer(a, b, c);
    }

    /// <summary>
    /// Bytes per row for a bit depth and pixel width: 1 and 8 give one byte per pixel, 16 two, 24
    /// three and 32 four; any other depth gives 0. For example, 32 bits and a width of 10 give 40.
    /// </summary>
    internal static int GetBytesPerRow(int a, int b)
    {
        int num = 0;
        switch (a)
        {
            case 1:
            case 8:
                num = b;
                break;
            case 16:
                num = b * 2;
                break;
            case 24:
                num = b * 3;
                break;
            case 32:
                num = b * 4;
                break;
        }
        return num;
    }

    /// <summary>
    /// Rebinds the style collection to the given palette record, but only when the layer has an
    /// effects resource; GetLayerTracker creates the collection if needed.
    /// </summary>
    internal void ApplyPaletteResource(RecordTable a)
    {
        PsdLayer2 effectsLayer = GetEffectsLayer();
        if (effectsLayer == null)
        {
            return;
        }
        GetLayerTracker().SetSources(effectsLayer, a);
    }

    /// <summary>
    /// Finds the folders that enclose this layer by walking the container's layer array from the
    /// last entry toward the first. Open and closed folder headers are pushed onto the list and a
    /// section divider pops the most recent one, so the list holds the folders still open when the
    /// walk reaches this layer. The check for this layer comes after the push, so a folder layer
    /// includes itself. Without a container or layer collection the list is empty.
    /// </summary>
    internal List<PsdLayer> GetGroupMembers()
    {
        List<PsdLayer> list = new List<PsdLayer>();
        if (Container == null || ((PsdImage2)Container).GetLayerCollection() == null)
        {
            return list;
        }
        lock (djxh)
        {
            PsdLayer[] array = ((PsdImage2)Container).GetLayerCollection().bgey();
            for (int i = array.Length - 1; i >= 0; i--)
            {
                PsdLayer layer = array[i];
                if (layer.TryGetResource(out PsdHeaderBlock headerBlock))
                {
                    if (headerBlock.ColorMode == ColorModeType.SectionDivider || headerBlock.ColorMode == ColorModeType.OpenFolder || headerBlock.ColorMode == ColorModeType.ClosedFolder)
                    {
                        if (headerBlock.ColorMode == ColorModeType.OpenFolder || headerBlock.ColorMode == ColorModeType.ClosedFolder)
                        {
                            list.Add(layer);
                        }
                        else if (list.Count > 0)
                        {
                            list.RemoveAt(list.Count - 1);
                        }
                    }
                }
                if (layer.GetInstanceId() == GetInstanceId())
                {
                    break;
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Returns the first resource that can be cast to T, so subclasses of T also match; out value
    /// is null when nothing matches or resources is null.
    /// </summary>
    internal bool TryGetResource<T>(out T a) where T : ImageHeaderBase
    {
        a = default(T);
        if (resources != null)
        {
            lock (djxh)
            {
                foreach (ImageHeaderBase obj in resources)
                {
                    a = (obj as T);
                    if (a != null)
                    {
                        break;
                    }
                }
            }
        }
        return a != null;
    }

    internal virtual void OnResourcesChanged()
    {
    }

    /// <summary>
    /// Matches by IsInstanceOfType, so subclasses count, and returns null for types not derived
    /// from ImageHeaderBase.
    /// </summary>
    internal ImageHeaderBase GetResource(Type a)
    {
        if (typeof(ImageHeaderBase).IsAssignableFrom(a))
        {
            ImageHeaderBase[] array = GetResources();
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    ImageHeaderBase resource = array[i];
                    if (a.IsInstanceOfType(resource))
                    {
                        return resource;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Matches the resource whose GetVersion value equals the given id; the first match wins.
    /// </summary>
    internal ImageHeaderBase FindResourceById(int a)
    {
        if (resources != null)
        {
            foreach (ImageHeaderBase resource in resources)
            {
                if (resource.GetVersion() == a)
                {
                    return resource;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Refuses to save a layer whose bottom or right edge is 0 or whose name contains a particular
    /// string.
    /// </summary>
    internal void ValidateForSave()
    {
        Rectangle bounds = Bounds;
        if (bounds.Bottom == 0 || bounds.Right == 0 || name.Contains(StringTable.GetString(1522725016)))
        {
            throw new PsdImageException(StringTable.GetString(1522725748));
        }
    }

    /// <summary>
    /// Sets the name field without null or length checks and without touching the text resource.
    /// </summary>
    internal void SetLayerNameInternal(string a)
    {
        name = a;
    }

    /// <summary>
    /// Requires a non-null layer mask; GetMaskRowStride additionally requires it to be a
    /// BoundedRecord and uses its second rectangle's width.
    /// </summary>
    internal int GetLayerRowStride(int a)
    {
        return GetBytesPerRow(a, layerMask.GetRight() - layerMask.GetLeft());
    }

    internal int GetMaskRowStride(int a)
    {
        return GetBytesPerRow(a, ((BoundedRecord)layerMask).GetRight2() - ((BoundedRecord)layerMask).GetLeft2());
    }

    internal int GetRowStride(int a)
    {
        return GetBytesPerRow(a, Width);
    }

    /// <summary>
    /// Moves the edges through the setters so the change hooks run. If the bounds actually changed,
    /// every channel gets a new zeroed secondary buffer of the new width times height, then
    /// dmqx(null, null) is called; pixel content is therefore not kept and must be restored by the
    /// caller, as MergeWith does.
    /// </summary>
    internal virtual void ApplyBounds(Rectangle a)
    {
        Rectangle bounds = Bounds;
        SetTop(a.Top);
        SetLeft(a.Left);
        SetBottom(a.Bottom);
        SetRight(a.Right);
        if (Bounds != bounds)
        {
            for (int i = 0; i < GetChannels().Length; i++)
            {
                byte[] array = new byte[Width * Height];
                GetChannels()[i].SetSecondaryData(array);
            }
            dmqx(null, null);
        }
    }

    internal int GetDefaultRowStride()
    {
        return GetRowStride(BitsPerPixel);
    }

    /// <summary>
    /// Copies each channel's primary data reference into its secondary data, skipping null entries;
    /// the channel array itself must not be null.
    /// </summary>
    internal void ResetChannelData()
    {
        foreach (PsdChannelData channel in channels)
        {
            if (channel != null)
            {
                channel.SetSecondaryData(channel.GetCompressedData());
            }
        }
    }

    /// <summary>
    /// Writes the layer record in order: four big-endian 32-bit edges (top, left, bottom, right),
    /// the 16-bit channel count and each channel header, the fixed signature, the blend value as 32
    /// bits, four flag bytes, the extra data length, then the mask, blending ranges, padded name
    /// and each padded resource. The length written must match what follows, so any change here
    /// needs a matching change in GetExtraDataLength.
    /// </summary>
    internal void WriteLayerRecord(StreamContainer a, int b, int c)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522725639));
        }
        a.Write(BigEndianConverter.GetBytesBigEndianInt32(top));
        a.Write(BigEndianConverter.GetBytesBigEndianInt32(left));
        a.Write(BigEndianConverter.GetBytesBigEndianInt32(bottom));
        a.Write(BigEndianConverter.GetBytesBigEndianInt32(right));
        a.Write(BigEndianConverter.GetBytesBigEndianUInt16(GetChannelCount()));
        if (GetChannelCount() > 0)
        {
            foreach (PsdChannelData channel in GetChannels())
            {
                channel.WriteHeader(a, header.GetVersion());
            }
        }
        a.Write(BigEndianConverter.GetBytesBigEndianInt32(GetSignature()));
        a.Write(BigEndianConverter.GetBytesBigEndianUInt32((uint)GetCompressionMethod()));
        a.WriteByte(GetChannelDepthFlags());
        a.WriteByte(GetClippingFlag());
        a.WriteByte((byte)GetColorMode());
        a.WriteByte(GetPaddingFlag());
        a.Write(BigEndianConverter.GetBytesBigEndianInt32(GetExtraDataLength()));
        // A missing mask or missing blending ranges is written as four zero bytes.
        if (GetLayerMask() != null)
        {
            GetLayerMask().WriteBody(a);
        }
        else
        {
            a.Write(new byte[4]);
        }
        if (GetBlendingRanges() != null)
        {
            GetBlendingRanges().WriteTo(a);
        }
        else
        {
            a.Write(new byte[4]);
        }
        // Pads the Pascal string to a multiple of 4 using the byte count PsdStrings returns; for
        // example 7 bytes gets 1 zero byte.
        int num = PsdStrings.WritePascalString(a, name);
        if (num % 4 != 0)
        {
            a.Write(new byte[4 - num % 4]);
        }
        if (GetResources() != null)
        {
            foreach (ImageHeaderBase resource in GetResources())
            {
                // Padding is based on the resource's GetFlags value modulo 4, the same rule
                // GetExtraDataLength uses for counting.
                int num2 = resource.GetFlags() % 4;
                resource.ReadFields(a, b);
                if (num2 != 0)
                {
                    a.Write(new byte[4 - num2]);
                }
            }
        }
    }

    /// <summary>
    /// Looks in the containing image's additional info for the first RecordTable; returns null with
    /// no container or no info.
    /// </summary>
    internal RecordTable GetPaletteResource()
    {
        PsdImage2 psdImage = (PsdImage2)Container;
        if (psdImage != null && psdImage.GetLayerAdditionalInfo() != null)
        {
            foreach (ImageHeaderBase resource in psdImage.GetLayerAdditionalInfo())
            {
                if (resource is RecordTable)
                {
                    return (RecordTable)resource;
                }
            }
        }
        return null;
    }

    internal virtual void OnBoundsChanged()
    {
        SyncPositionResource();
    }

    /// <summary>
    /// Keeps the top-left corner and moves the bottom and right edges; for example top 5 and a new
    /// height of 10 give bottom 15.
    /// </summary>
    protected override void UpdateDimensions(int newWidth, int newHeight)
    {
        bottom = top + newHeight;
        right = left + newWidth;
    }

    /// <summary>
    /// Requires psdOptions to be set, since the version and channel bit count come from it; the
    /// stream wrapper is disposed even if writing fails.
    /// </summary>
    protected override void SaveData(Stream stream)
    {
        VerifyNotDisposed();
        StreamContainer streamContainer = new StreamContainer(stream);
        try
        {
            WriteLayerRecord(streamContainer, GetPsdOptions().Version, GetPsdOptions().ChannelBitsCount);
        }
        finally
        {
            streamContainer.Dispose();
        }
    }

    /// <summary>
    /// Disposes the options, then disposes any layers held by buffer-type resources that are not
    /// yet disposed, before dropping the resource and channel arrays and letting the base class
    /// release the rest.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (psdOptions != null)
        {
            psdOptions.Dispose();
        }
        psdOptions = null;
        if (resources != null)
        {
            foreach (ImageHeaderBase obj in resources)
            {
                IByteBuffer buffer = obj as IByteBuffer;
                if (buffer != null && buffer.asop() != null)
                {
                    foreach (PsdLayer layer in buffer.asop())
                    {
                        if (layer != null && !layer.Disposed)
                        {
                            layer.Dispose();
                        }
                    }
                }
            }
        }
        resources = null;
        channels = null;
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Both helpers hand the descriptor array as a single argument to the shared script engine
    /// together with its resource stream and a named entry.
    /// </summary>
    private static void ProcessLoaderDescriptors(IImageLoaderDescriptor[] a)
    {
        object[] array = new object[]
        {
            a
        };
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), StringTable.GetString(1520046173), array);
    }

    private static void ProcessLoaderDescriptorsAlt(IImageLoaderDescriptor[] a)
    {
        object[] array = new object[]
        {
            a
        };
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), StringTable.GetString(1522725106), array);
    }

    /// <summary>
    /// Produces the raster image used by the public stream constructor by running a named entry of
    /// the shared script engine on the given stream.
    /// </summary>
    private static RasterImage LoadRasterImage(Stream a)
    {
        object[] array = new object[]
        {
            a
        };
        return (RasterImage)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), StringTable.GetString(1522725996), array);
    }

    /// <summary>
    /// Builds three colour channels with ids 0, 1 and 2 from the given buffers, plus an alpha
    /// channel with id -1 sized like the first buffer and filled with 255, meaning fully opaque.
    /// </summary>
    private static PsdChannelData[] CreateRgbaChannels(byte[] a, byte[] b, byte[] c)
    {
        PsdChannelData[] array = new PsdChannelData[]
        {
            new PsdChannelData(),
            new PsdChannelData(),
            new PsdChannelData(),
            new PsdChannelData()
        };
        array[0].SetCompressedData(a);
        array[1].SetCompressedData(b);
        array[2].SetCompressedData(c);
        for (int i = 0; i < array.Length; i++)
        {
            array[i].SetChannelId((short)i);
        }
        PsdChannelData alphaChannel = array[3];
        alphaChannel.SetChannelId(-1);
        alphaChannel.SetCompressedData(new byte[a.Length]);
        for (int j = 0; j < alphaChannel.GetCompressedData().Length; j++)
        {
            alphaChannel.GetCompressedData()[j] = byte.MaxValue;
        }
        return array;
    }

    /// <summary>
    /// Re-lays out every channel buffer from channelSize to the current Size, copying the
    /// overlapping top-left area row by row and zero-filling the rest. For example, going from 4x3
    /// to 2x5 copies 2 columns of 3 rows each, from index k*4+j to k*2+j. Each re-laid-out buffer
    /// is also copied to the channel's secondary data.
    /// </summary>
    private void ResizeChannels()
    {
        if (channels == null || channels.Length == 0)
        {
            return;
        }
        Size oldSize = channelSize;
        Size size = Size;
        int num2 = size.Width * size.Height;
        if (oldSize.Width == size.Width && oldSize.Height == size.Height)
        {
            return;
        }
        lock (djxh)
        {
            for (int i = 0; i < channels.Length; i++)
            {
                PsdChannelData channel = channels[i];
                if (channel != null)
                {
                    // A buffer whose length does not match the recorded size cannot be re-laid
                    // out, so the current size is just recorded and the method returns. This
                    // happens after loading, for example, when channelSize is still 0x0 and a
                    // 10x10 layer holds 100-byte buffers.
                    if (channel.GetCompressedData() != null && oldSize.Width * oldSize.Height != channel.GetCompressedData().Length)
                    {
                        channelSize = size;
                        return;
                    }
                    byte[] array = channel.GetCompressedData();
                    byte[] array2 = new byte[num2];
                    if (array != null)
                    {
                        int num3 = Math.Min(oldSize.Width, size.Width);
                        int num4 = Math.Min(oldSize.Height, size.Height);
                        for (int j = 0; j < num3; j++)
                        {
                            for (int k = 0; k < num4; k++)
                            {
                                int num5 = k * oldSize.Width + j;
                                // Skips source indexes beyond the buffer so a short buffer cannot
                                // cause an out-of-range read.
                                if (num5 < array.Length)
                                {
                                    int num6 = k * size.Width + j;
                                    array2[num6] = array[num5];
                                }
                            }
                        }
                    }
                    channel.SetCompressedData(array2);
                }
            }
            ResetChannelData();
            channelSize = size;
        }
    }

    /// <summary>
    /// Keeps the container's additional info in step with style changes: the first RecordTable
    /// there is removed, and when the event carries an item, that item is appended. An empty array
    /// is created first if the info is missing, so the loop and list copy have something to work
    /// on.
    /// </summary>
    private void OnStyleChanged(object sender, EventArgs e)
    {
        PsdImage2 psdImage = (PsdImage2)Container;
        if (psdImage.GetLayerAdditionalInfo() == null)
        {
            psdImage.SetLayerAdditionalInfo(new ImageHeaderBase[0]);
        }
        foreach (ImageHeaderBase resource in psdImage.GetLayerAdditionalInfo())
        {
            if (resource is RecordTable)
            {
                List<ImageHeaderBase> rest = new List<ImageHeaderBase>(psdImage.GetLayerAdditionalInfo());
                rest.Remove(resource);
                psdImage.SetLayerAdditionalInfo(rest.ToArray());
                break;
            }
        }
        ItemEventArgs itemArgs = e as ItemEventArgs;
        if (itemArgs != null)
        {
            List<ImageHeaderBase> list = new List<ImageHeaderBase>(psdImage.GetLayerAdditionalInfo());
            list.Add(itemArgs.GetItem());
            psdImage.SetLayerAdditionalInfo(list.ToArray());
        }
    }

    /// <summary>
    /// Swaps in a wrapped pixel loader and its options and takes the palette from the wrapped
    /// image.
    /// </summary>
    private void SetDataLoader(RasterImageWrapper2 a, PsdOptions b)
    {
        DataLoader = a;
        psdOptions = b;
        Palette = a.GetInnerImage().Palette;
    }

    /// <summary>
    /// Appends by building a new array and passing it through SetResources, so the change hooks and
    /// palette rebinding run.
    /// </summary>
    internal void AddResource(ImageHeaderBase a)
    {
        List<ImageHeaderBase> list = (GetResources() != null) ? new List<ImageHeaderBase>(GetResources()) : new List<ImageHeaderBase>();
        list.Add(a);
        SetResources(list.ToArray());
    }

    /// <summary>
    /// Requires a non-null resource list, since a List cannot be built from null; removes only the
    /// first occurrence.
    /// </summary>
    internal void RemoveResource(ImageHeaderBase a)
    {
        List<ImageHeaderBase> list = new List<ImageHeaderBase>(GetResources());
        list.Remove(a);
        SetResources(list.ToArray());
    }

    private void ApplyEffects()
    {
        PsdLayer2 effectsLayer = GetEffectsLayer();
        if (effectsLayer != null)
        {
            effectsLayer.ApplyEffects();
        }
    }

    /// <summary>
    /// Copies the layer's left and top edges into the first position resource, if there is one.
    /// </summary>
    private void SyncPositionResource()
    {
        if (GetResources() == null)
        {
            return;
        }
        foreach (ImageHeaderBase resource in resources)
        {
            CdrPointData pointData = resource as CdrPointData;
            if (pointData != null)
            {
                pointData.X = left;
                pointData.Y = top;
                return;
            }
        }
    }

    private ElementCode GetFillColorResource()
    {
        return (ElementCode)FindResourceByType(typeof(ElementCode));
    }

    private BlockCollection GetTimestampResource()
    {
        return (BlockCollection)FindResourceByType(typeof(BlockCollection));
    }

    private OpacityAttribute GetOpacityResource()
    {
        return (OpacityAttribute)FindResourceByType(typeof(OpacityAttribute));
    }

    private TextDataRecord GetTextResource()
    {
        return (TextDataRecord)FindResourceByType(typeof(TextDataRecord));
    }

    private PsdLayer2 GetEffectsLayer()
    {
        return (PsdLayer2)FindResourceByType(typeof(PsdLayer2));
    }

    private PsdHeaderBlock GetHeaderBlock()
    {
        return (PsdHeaderBlock)FindResourceByType(typeof(PsdHeaderBlock));
    }

    /// <summary>
    /// Unlike TryGetResource and GetResource, matches only the exact runtime type, so subclasses
    /// are not found; null entries are skipped.
    /// </summary>
    private ImageHeaderBase FindResourceByType(Type a)
    {
        if (resources != null)
        {
            foreach (ImageHeaderBase resource in resources)
            {
                if (resource != null && resource.GetType() == a)
                {
                    return resource;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Pixel loader that turns loaded ARGB pixels into three channels of one byte per pixel and
    /// installs them on the layer.
    /// </summary>
    internal sealed class ChannelSplitLoader : IPartialArgb32PixelLoader
    {
        private readonly PsdLayer layer;

        public ChannelSplitLoader(PsdLayer a)
        {
            layer = a;
        }

        /// <summary>
        /// Takes bits 16-23, 8-15 and 0-7 of each pixel as channels 0, 1 and 2 and drops the alpha
        /// byte. Each call replaces the layer's whole channel array with this rectangle's data, so
        /// only the last processed rectangle remains.
        /// </summary>
        public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
        {
            if (layer != null)
            {
                PsdChannelData[] array = new PsdChannelData[]
                {
                    new PsdChannelData(),
                    new PsdChannelData(),
                    new PsdChannelData()
                };
                byte[] array2 = new byte[pixelsRectangle.Width * pixelsRectangle.Height];
                byte[] array3 = new byte[pixelsRectangle.Width * pixelsRectangle.Height];
                byte[] array4 = new byte[pixelsRectangle.Width * pixelsRectangle.Height];
                for (int i = 0; i < pixels.Length; i++)
                {
                    array2[i] = (byte)(pixels[i] >> 16);
                    array3[i] = (byte)(pixels[i] >> 8);
                    array4[i] = (byte)pixels[i];
                }
                array[0].SetCompressedData(array2);
                array[1].SetCompressedData(array3);
                array[2].SetCompressedData(array4);
                for (int i = 0; i < array.Length; i++)
                {
                    array[i].SetChannelId((short)i);
                }
                layer.SetChannels(array);
            }
        }
    }
}
