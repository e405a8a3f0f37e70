/*
 * Models one layer of a layered raster document as a cached raster image. Its pixels live in
 * per-channel byte buffers, and its extra properties live in an array of typed resource blocks.
 * Bounds are kept as four edges, and Width and Height are derived from them. Channel buffers are
 * re-laid lazily in GetChannels once the recorded channel size no longer matches the bounds.
 * Accessors for name, opacity, colour, timestamp and effects find, add or remove resources by
 * exact type, and each add or remove replaces the array through SetResources so the change hook
 * and effects rebinding run. GetRecordLength and GetExtraDataLength predict the bytes
 * WriteLayerRecord emits in big-endian order, so the three must change together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Png;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal partial class PsdLayer : RasterCachedImage
{
    /// <summary>
    /// Fallback lock object that GetSyncRoot returns when the layer has no DataStreamContainer.
    /// </summary>
    private readonly object syncObject;
    [JsonProperty]
    private string guid;
    /// <summary>
    /// Bit index inside flags that marks the layer hidden: a set bit means hidden and a clear bit
    /// means visible, so with position 1, flags 0x02 reads as hidden.
    /// </summary>
    [JsonProperty]
    private int visibilityBitPosition;
    /// <summary>
    /// GetBlendingOptions reads this flag to rebind an existing effects wrapper to the current
    /// resources; it is cleared only once a PsdLayerEffects resource is found.
    /// </summary>
    [JsonProperty]
    private bool needToUpdateBlendingOptionsEffectResources;
    /// <summary>
    /// Width and height the channel buffers were last laid out for. SyncChannelDataSize compares it
    /// with the current bounds to decide whether the buffers must be rebuilt.
    /// </summary>
    [JsonProperty]
    private SelneNo.Size channelDataSize;
    /// <summary>
    /// The four edges are the layer's position. Width is right minus left and Height is bottom
    /// minus top, so left 10 and right 50 give Width 40.
    /// </summary>
    [JsonProperty]
    private int top;
    [JsonProperty]
    private int left;
    [JsonProperty]
    private int bottom;
    [JsonProperty]
    private int right;
    [JsonProperty]
    private PsdChannelInfo[] channelInformation;
    [JsonProperty]
    private ResourceBase[] resources;
    [JsonProperty]
    private string name;
    [JsonProperty]
    private BlendModeKind blendModeKey;
    [JsonProperty]
    private byte opacity;
    [JsonProperty]
    private byte clipping;
    /// <summary>
    /// Raw flag byte written unchanged into the layer record; it holds the visibility bit and the
    /// bits SetLockType sets and clears.
    /// </summary>
    [JsonProperty]
    private byte flags;
    [JsonProperty]
    private byte filler;

    [JsonProperty]
    private ImageSegment layerMaskData;
    [JsonProperty]
    private BlendRangeSet layerBlendingRangesData;
    [JsonProperty]
    private PsdOptions layerOptions;
    [JsonProperty]
    private PsdHeader header;
    [JsonProperty]
    private IColorPalette palette;
    /// <summary>
    /// Built lazily by GetBlendingOptions. It is serialized only through
    /// BlendingOptionsSerializable, which re-attaches the pattern handler when a value is restored.
    /// </summary>
    private LayerEffects blendingOptions;
    /// <summary>
    /// Returns the live array held in the field. Callers that add or remove entries go through
    /// AddResource or RemoveResource so the change hooks run.
    /// </summary>
    public ResourceBase[] GetResources()
    {
        lock (cstk)
        {
            return resources;
        }
    }
    /// <summary>
    /// Replaces the whole resource array under the lock. The change hook runs first so subclasses
    /// see the new array. Only when the layer is attached to a container are the layer effects then
    /// rebound to the document's pattern set.
    /// </summary>
    public void SetResources(ResourceBase[] value)
    {
        lock (cstk)
        {
            resources = value;
            OnResourcesChanged();
            if (Container != null)
            {
                ApplyEffectsSource(GetEffectsSource());
            }
        }
    }
    /// <summary>
    /// A channel with id -1 is treated as transparency, the same id CreateRgbaChannels gives its
    /// alpha channel. A null channel array reports no alpha.
    /// </summary>
    public override bool HasAlpha
    {
        get
        {
            lock (cstk)
            {
                if (channelInformation == null)
                {
                    return false;
                }
                for (int i = 0; i < channelInformation.Length; i++)
                {
                    if (channelInformation[i].GetChannelId() == -1)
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
        lock (cstk)
        {
            return name;
        }
    }
    /// <summary>
    /// A null value is rejected and ValidateShortString must pass before the field changes, so a
    /// failed check keeps the old name. Only the plain name changes; SetLayerName also updates the
    /// Unicode name block.
    /// </summary>
    public void SetName(string value)
    {
        lock (cstk)
        {
            if (value == null)
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312976815));
            }
            PsdIoHelpers.ValidateShortString(value);
            name = value;
        }
    }
    /// <summary>
    /// Builds the effects wrapper on first use. When the layer has no resource of exactly
    /// PsdLayerEffects type, a default one is created with this layer's header, marked valid and
    /// added, so the layer record grows by that resource from then on. Later calls return the
    /// cached object and rebind it to the current resources only while the update flag is set. This
    /// method takes no lock.
    /// </summary>
    public LayerEffects GetBlendingOptions()
    {
        if (blendingOptions == null)
        {
            PsdLayerEffects adjustmentLayerInfo = GetLayerEffects();
            if (adjustmentLayerInfo == null)
            {
                adjustmentLayerInfo = PsdLayerEffects.CreateDefaultLayer();
                adjustmentLayerInfo.Header = GetHeader();
                adjustmentLayerInfo.HasValidFields = true;
                AddResource(adjustmentLayerInfo);
            }
            PatternSet vectorOrigination = GetEffectsSource();
            blendingOptions = new LayerEffects(adjustmentLayerInfo, vectorOrigination);
            blendingOptions.AddPatternCreatedHandler(OnPatternCreated);
        }
        else if (needToUpdateBlendingOptionsEffectResources)
        {
            PsdLayerEffects adjustmentLayerInfo = GetLayerEffects();
            if (adjustmentLayerInfo != null)
            {
                PatternSet vectorOrigination = GetEffectsSource();
                blendingOptions.SetResources(adjustmentLayerInfo, vectorOrigination);
                needToUpdateBlendingOptionsEffectResources = false;
            }
        }

        return blendingOptions;
    }
    [JsonProperty]
    private LayerEffects BlendingOptionsSerializable
    {
        get { return blendingOptions; }
        // This setter is the path taken when the value is restored. Re-attaching OnPatternCreated
        // lets patterns created by restored effects still reach the container's additional info.
        set
        {
            blendingOptions = value;
            if (blendingOptions != null)
            {
                blendingOptions.AddPatternCreatedHandler(OnPatternCreated);
            }
        }
    }
    /// <summary>
    /// Prefers the Unicode name block over the plain name. For a group layer, a LayerGroup section
    /// gives an empty name, and any other section (or none) adds the ". Folder: " prefix. A
    /// trailing ".0" loses its last character: "Copy.0" becomes "Copy.". A name of exactly ".0" is
    /// kept because its length must exceed 2.
    /// </summary>
    public string GetLayerName()
    {
        lock (cstk)
        {
            String n = null;
            DataBlock unicodeLayerName = GetNameBlock();
            if (unicodeLayerName == null)
            {
                n = name;
            }
            else
            {
                bool isGroup = this is PsdLayerGroup;
                n = unicodeLayerName.GetText();
                if (isGroup)
                {
                    BlendModeSection sectionDividerSetting = GetSectionSetting();
                    if (sectionDividerSetting != null && sectionDividerSetting.SectionType == SectionType.LayerGroup)
                    {
                        n = ""; //group layer without name
                    }
                    else
                    {
                        n = ". Folder: " + unicodeLayerName.GetText();
                    }
                }
                if (n.Length > 2 && n.Substring(n.Length - 2, 2).Equals(".0"))
                {
                    n = n.Substring(0, n.Length - 1);
                }
            }

            return n;
        }
    }
    /// <summary>
    /// Undoes GetLayerName's decoration when a name block exists. On a group layer the ". Folder: "
    /// prefix is stripped, or the name is emptied for a LayerGroup section, so a value read from
    /// GetLayerName round-trips. Without a name block the value is stored unchanged in the plain
    /// name.
    /// </summary>
    public void SetLayerName(string value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312976737));
        }
        lock (cstk)
        {
            String n = value;
            PsdIoHelpers.ValidateShortString(n);
            DataBlock unicodeLayerName = GetNameBlock();
            if (unicodeLayerName != null)
            {
                //Adjust name
                if (this is PsdLayerGroup)
                {
                    //GroupLayer
                    BlendModeSection sectionDividerSetting = GetSectionSetting();
                    if (sectionDividerSetting != null && sectionDividerSetting.SectionType == SectionType.LayerGroup)
                    {
                        n = ""; //group layer without name
                    }
                    else if (n.StartsWith(". Folder: "))
                    {
                        n = n.Substring(". Folder: ".Length);
                    }
                }
                unicodeLayerName.SetText(n);
            }

            name = n;
        }
    }
    /// <summary>
    /// Reads the fill opacity from the SolidFill2 resource, and a missing resource means fully
    /// opaque (100). Convert.ToInt32 rounds to nearest: FillOpacity 128 gives 50.2, returned as 50.
    /// </summary>
    public int GetOpacityPercent()
    {
        lock (cstk)
        {
            SolidFill2 solidColorData = GetSolidFill();
            if (solidColorData == null)
            {
                return 100;
            }
            return Convert.ToInt32((solidColorData.FillOpacity / 255.0) * 100.0);
        }
    }
    /// <summary>
    /// Accepts 0 to 100 inclusive. The byte cast truncates: 50 gives 127.5, stored as 127, which
    /// reads back as 50. Storing 100 yields 255 and then removes the resource, so full opacity is
    /// always represented by having no resource. With no resource, 100 returns early without adding
    /// one.
    /// </summary>
    public void SetOpacityPercent(int value)
    {
        lock (cstk)
        {
            if (value < 0 || value > 100)
            {
                throw new ResourceException2("Wrong solid color opacity value");
            }
            SolidFill2 solidColorData = GetSolidFill();
            if (solidColorData == null)
            {
                if (value == 100)
                {
                    return;
                }
                solidColorData = new SolidFill2();
                AddResource(solidColorData);
            }
            solidColorData.FillOpacity = (byte)((value / 100.0) * 255.0);
            //remove solidColorData if not needed
            if (solidColorData.FillOpacity == 255)
            {
                RemoveResource(solidColorData);
            }
        }
    }
    /// <summary>
    /// Falls back to the Unix epoch in UTC when the layer has no ResourceBundle.
    /// </summary>
    public DateTime GetTimestamp()
    {
        ResourceBundle i32ColorTable = GetResourceBundle();
        if (i32ColorTable != null)
        {
            return i32ColorTable.GetTimestamp();
        }

        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }
    /// <summary>
    /// Does nothing when the layer has no resource array at all; otherwise it creates the bundle if
    /// missing and stores the time.
    /// </summary>
    public void SetTimestamp(DateTime value)
    {
        if (resources == null)
        {
            return;
        }
        ResourceBundle i32ColorTable = GetResourceBundle();
        if (i32ColorTable == null)
        {
            i32ColorTable = new ResourceBundle();
            i32ColorTable.SetTimestamp(value);
            AddResource(i32ColorTable);
        }
        i32ColorTable.SetTimestamp(value);
    }
    /// <summary>
    /// Returns the default ColorValue when no exact ColorRecord2 resource exists.
    /// </summary>
    public ColorValue GetColor()
    {
        ColorRecord2 solidColorData = GetColorRecord();
        if (solidColorData != null)
        {
            return solidColorData.Color;
        }

        return default(ColorValue);
    }
    /// <summary>
    /// Like SetTimestamp, this is a no-op without a resource array, and it adds a ColorRecord2 on
    /// first use.
    /// </summary>
    public void SetColor(ColorValue value)
    {
        if (resources == null)
        {
            return;
        }
        ColorRecord2 solidColorData = GetColorRecord();
        if (solidColorData == null)
        {
            solidColorData = new ColorRecord2();
            AddResource(solidColorData);
        }
        solidColorData.Color = value;
    }
    public int GetTop()
    {
        lock (cstk)
        {
            return top;
        }
    }
    /// <summary>
    /// The top and left setters also call OnLayerMoved so the offset resource follows the position;
    /// the bottom and right setters skip it. Changing one edge also changes the size: top 10 to 20
    /// with bottom 50 shrinks Height from 40 to 30. SetRectangle moves all edges at once.
    /// </summary>
    public void SetTop(int value)
    {
        lock (cstk)
        {
            top = value;
            __n857c8883866f7402f5cee5ed(true);
            OnLayerMoved();
        }
    }
    public int GetLeft()
    {
        lock (cstk)
        {
            return left;
        }
    }
    public void SetLeft(int value)
    {
        lock (cstk)
        {
            left = value;
            __n857c8883866f7402f5cee5ed(true);
            OnLayerMoved();
        }
    }
    public int GetBottom()
    {
        lock (cstk)
        {
            return bottom;
        }
    }
    public void SetBottom(int value)
    {
        lock (cstk)
        {
            bottom = value;
            __n857c8883866f7402f5cee5ed(true);
        }
    }
    public int GetRight()
    {
        lock (cstk)
        {
            return right;
        }
    }
    public void SetRight(int value)
    {
        lock (cstk)
        {
            right = value;
            __n857c8883866f7402f5cee5ed(true);
        }
    }
    /// <summary>
    /// Counting goes through GetChannels, so it can also re-lay the channel buffers; a null channel
    /// array counts as 0.
    /// </summary>
    public ushort GetChannelCount()
    {
        lock (cstk)
        {
            ushort result = 0;
            if (GetChannels() != null)
            {
                result = (ushort)GetChannels().Length;
            }
            return result;
        }
    }
    /// <summary>
    /// Reconciles the buffers with the current bounds before returning (see SyncChannelDataSize),
    /// so callers see buffers sized for Width times Height.
    /// </summary>
    public PsdChannelInfo[] GetChannels()
    {
        lock (cstk)
        {
            SyncChannelDataSize();
            return channelInformation;
        }
    }
    /// <summary>
    /// channelDataSize is left unchanged here, and the next GetChannels reconciles it against the
    /// new buffers.
    /// </summary>
    public void SetChannels(PsdChannelInfo[] value)
    {
        lock (cstk)
        {
            channelInformation = value;
            __n857c8883866f7402f5cee5ed(true);
        }
    }
    /// <summary>
    /// Constant signature written before the blend mode key in the layer record; the lock has no
    /// effect on the constant.
    /// </summary>
    public int GetFixedMarker()
    {
        lock (cstk)
        {
            return 0x3842494D;
        }
    }
    public virtual BlendModeKind GetBlendModeKey()
    {
        lock (cstk)
        {
            return blendModeKey;
        }
    }
    public virtual void SetBlendModeKey(BlendModeKind value)
    {
        lock (cstk)
        {
            blendModeKey = value;
        }
    }
    public byte GetOpacity()
    {
        lock (cstk)
        {
            return opacity;
        }
    }
    public void SetOpacity(byte value)
    {
        lock (cstk)
        {
            opacity = value;
        }
    }
    public byte GetClipping()
    {
        lock (cstk)
        {
            return clipping;
        }
    }
    public void SetClipping(byte value)
    {
        lock (cstk)
        {
            clipping = value;
        }
    }
    /// <summary>
    /// Reinterprets the raw flag byte as ColorMode without conversion; SetFlags casts it back.
    /// </summary>
    public ColorMode GetFlags()
    {
        lock (cstk)
        {
            return (ColorMode)flags;
        }
    }
    public void SetFlags(ColorMode value)
    {
        lock (cstk)
        {
            flags = (byte)value;
        }
    }
    public byte GetFiller()
    {
        lock (cstk)
        {
            return filler;
        }
    }
    public void SetFiller(byte value)
    {
        lock (cstk)
        {
            filler = value;
        }
    }
    /// <summary>
    /// The 34 is the fixed part WriteLayerRecord writes: four 4-byte edges (16), the 2-byte channel
    /// count, the 4-byte marker, the 4-byte blend key, four single bytes and the 4-byte extra
    /// length. Each channel adds its data size plus 6, plus 4 more in version 2. Example: 3
    /// channels of 100 bytes in version 1 give 3*106 + 34 = 352, plus the extra data length.
    /// </summary>
    public int GetRecordLength()
    {
        int result;
        lock (cstk)
        {
            int num = 0;
            if (GetChannelCount() > 0)
            {
                PsdChannelInfo[] array = channelInformation;
                int i = 0;
                while (i < array.Length)
                {
                    PsdChannelInfo channel = array[i];
                    num += channel.GetDataSize() + 6;
                    if (header.Version == 2)
                    {
                        num += 4;
                    }

                    i++;
                }
            }

            // The effects resource releases its resources before the extra length is summed, so
            // the sum reads resource sizes after that release.
            ReleaseEffectsResources();
            int num2 = 34 + num + GetExtraDataLength();
            result = num2;
        }

        return result;
    }
    /// <summary>
    /// Starts at 9, then adds the mask and blending-range sizes when present. It adds the encoded
    /// plain name, padded so that name bytes plus one is a multiple of 4, and each resource's body
    /// size plus its header size for this version, with the body padded to 4. Example: a 5-byte
    /// name adds 7, and a 10-byte body with a 12-byte header adds 24.
    /// </summary>
    public int GetExtraDataLength()
    {
        int result;
        lock (cstk)
        {
            int num = 9;
            if (GetLayerMaskData() != null)
            {
                num += GetLayerMaskData().GetDataSize();
            }

            if (GetLayerBlendingRanges() != null)
            {
                num += GetLayerBlendingRanges().GetDataSize();
            }

            if (GetName() != null)
            {
                int num2 = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312475699)).GetByteCount(GetName());
                if ((num2 + 1) % 4 != 0)
                {
                    num2 += 4 - (num2 + 1) % 4;
                }

                num += num2;
            }

            if (GetResources() != null)
            {
                ResourceBase[] array = GetResources();
                for (int i = 0; i < array.Length; i++)
                {
                    ResourceBase resource = array[i];
                    num += resource.GetThirdCode() + resource.GetHeaderSize(header.Version);
                    if (resource.GetThirdCode() % 4 != 0)
                    {
                        num += 4 - resource.GetThirdCode() % 4;
                    }
                }
            }

            result = num;
        }

        return result;
    }
    public ImageSegment GetLayerMaskData()
    {
        lock (cstk)
        {
            return layerMaskData;
        }
    }
    public void SetLayerMaskData(ImageSegment value)
    {
        lock (cstk)
        {
            layerMaskData = value;
        }
    }
    public BlendRangeSet GetLayerBlendingRanges()
    {
        lock (cstk)
        {
            return layerBlendingRangesData;
        }
    }
    public void SetLayerBlendingRanges(BlendRangeSet value)
    {
        lock (cstk)
        {
            layerBlendingRangesData = value;
        }
    }
    /// <summary>
    /// Prefers the layer options' channel bit count, then the bits per pixel of a PsdImage
    /// container, and falls back to 32. Throws if the layer has been disposed.
    /// </summary>
    public override int BitsPerPixel
    {
        get
        {
            lock (cstk)
            {
                VerifyNotDisposed();
                if (GetLayerOptions() != null)
                {
                    return GetLayerOptions().ChannelBitsCount;
                }
                if (Container != null && Container is PsdImage)
                {
                    return ((PsdImage)Container).BitsPerPixel;
                }
                return 32;
            }
        }
    }
    public override int Height
    {
        get
        {
            lock (cstk)
            {
                return bottom - top;
            }
        }
    }

    public override int Width
    {
        get
        {
            lock (cstk)
            {
                return right - left;
            }
        }
    }
    public PsdOptions GetLayerOptions()
    {
        lock (cstk)
        {
            return layerOptions;
        }
    }
    public bool IsVisible()
    {
        lock (cstk)
        {
            return (flags & (1 << visibilityBitPosition)) == 0;
        }
    }
    /// <summary>
    /// Showing clears the visibility bit and hiding sets it, keeping every other bit. Example:
    /// position 1, flags 0x0B shown becomes 0x09.
    /// </summary>
    public void SetVisible(bool value)
    {
        lock (cstk)
        {
            byte visibilityBit = (byte)(1 << visibilityBitPosition);
            if (value)
            {
                flags &= (byte)(~visibilityBit);
            }
            else
            {
                flags |= visibilityBit;
            }
        }
    }
    /// <summary>
    /// Returns false as soon as any layer from GetChildLayers is hidden. An empty list, as happens
    /// without a container, counts as visible.
    /// </summary>
    public virtual bool IsGroupVisible()
    {
        var isVisible = true;
        foreach (var layer in GetChildLayers())
        {
            if (!layer.IsVisible())
            {
                isVisible = false;
                break;
            }
        }
        return isVisible;
    }
    /// <summary>
    /// Gets the layer lock type
    /// </summary>
    public PixelLockFlags GetLockType()
    {
        // The lock state lives in the resource whose second code equals this id, found by
        // FindResourceById. Without one, the layer reports PixelLockFlags.None.
        var lockedUnlocked = FindResourceById(1819504742) as ObjectLock;
        return lockedUnlocked != null ? lockedUnlocked.LockType : PixelLockFlags.None;
    }
    /// <summary>
    /// Sets the layer lock type
    /// </summary>
    public void SetLockType(PixelLockFlags value)
    {
        var lockType = value;
        var lockedUnlocked = FindResourceById(1819504742) as ObjectLock;
        // Nothing happens when no lock resource exists, so a lock can be changed here but not
        // added.
        if (lockedUnlocked != null)
        {
            lockedUnlocked.LockType = value;
            // Mask 247 clears bit 3 and 8 sets it, so bit 3 of the flags tracks whether any lock
            // is set; 254 clears bit 0 in both branches. Example: flags 0x09 locked gives 0x08,
            // and set to None gives 0x00.
            if (lockType == PixelLockFlags.None)
            {
                SetFlags(GetFlags() & (ColorMode)247);
                SetFlags(GetFlags() & (ColorMode)254);
            }
            else
            {
                SetFlags(GetFlags() | (ColorMode)8);
                SetFlags(GetFlags() & (ColorMode)254);
            }
        }
    }
    internal Rectangle GetRectangle()
    {
        lock (cstk)
        {
            return new Rectangle(GetLeft(), GetTop(), Width, Height);
        }
    }
    /// <summary>
    /// Writes all four edges before one move notification, so the offset resource receives only the
    /// final position.
    /// </summary>
    internal void SetRectangle(Rectangle value)
    {
        lock (cstk)
        {
            left = value.Left;
            top = value.Top;
            right = value.Right;
            bottom = value.Bottom;
            __n857c8883866f7402f5cee5ed(true);
            OnLayerMoved();
        }
    }
    internal PsdHeader GetHeader()
    {
        lock (cstk)
        {
            return header;
        }
    }
    /// <summary>
    /// Null is rejected. The header is also pushed into a PsdRasterLoader2 data loader so later
    /// pixel loading uses the same header.
    /// </summary>
    internal void SetHeader(PsdHeader value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312976698));
        }
        lock (cstk)
        {
            header = value;
            PsdRasterLoader2 psdDataLoader = DataLoader as PsdRasterLoader2;
            if (psdDataLoader != null)
            {
                psdDataLoader.SetHeader(value);
            }
        }
    }
    /// <summary>
    /// Scales the layer opacity by the fill percent: opacity 200 at 50 percent gives 200/255 * 0.5
    /// * 255 = 100. The byte cast truncates any fraction.
    /// </summary>
    internal byte ComputeEffectiveOpacity()
    {
        lock (cstk)
        {
            return (byte)(GetOpacity() / 255.0 * (GetOpacityPercent() / 100.0) * 255.0);
        }
    }
    internal IColorPalette GetPalette()
    {
        lock (cstk)
        {
            return palette;
        }
    }
    internal void SetPalette(IColorPalette value)
    {
        lock (cstk)
        {
            palette = value;
        }
    }
    /// <summary>
    /// When attached, the layer returns its container's SyncRoot so layers sharing that container
    /// lock the same object.
    /// </summary>
    internal object GetSyncRoot()
    {
        if (DataStreamContainer == null)
        {
            return syncObject;
        }
        return DataStreamContainer.SyncRoot;
    }
    internal string GetGuid()
    {
        return guid;
    }
    public PsdLayer Clone()
    {
        return (PsdLayer)cwez();
    }
    /// <summary>
    /// Each of these Save overloads validates bounds first, so a layer failing ValidateBounds
    /// throws PsdImageException before anything is written.
    /// </summary>
    public override void Save(string filePath, ImageOptionsBase options)
    {
        ValidateBounds();
        base.Save(filePath, options);
    }
    public override void Save(string filePath, bool overWrite)
    {
        ValidateBounds();
        base.Save(filePath, overWrite);
    }
    public override void Save(Stream stream, ImageOptionsBase optionsBase, Rectangle boundsRectangle)
    {
        ValidateBounds();
        base.Save(stream, optionsBase, boundsRectangle);
    }
    public override void Save(string filePath, ImageOptionsBase options, Rectangle boundsRectangle)
    {
        ValidateBounds();
        base.Save(filePath, options, boundsRectangle);
    }
    /// <summary>
    /// Compares only shallow features: the same runtime type, the same null-ness and length of the
    /// channel and resource arrays, equal bounds, and equal names from GetLayerName. Channel bytes
    /// and resource contents are not compared. GetHashCode uses the same features, so equal layers
    /// hash equally.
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
        PsdLayer psdLayer = (PsdLayer)obj;
        if (psdLayer.channelInformation != null)
        {
            if (channelInformation != null)
            {
                if (channelInformation.Length != psdLayer.channelInformation.Length)
                {
                    return false;
                }
            }
        }
        if ((psdLayer.channelInformation == null && channelInformation != null) ||
            (psdLayer.channelInformation != null && channelInformation == null))
        {
            return false;
        }
        if (psdLayer.resources != null)
        {
            if (resources != null)
            {
                if (resources.Length != psdLayer.resources.Length)
                {
                    return false;
                }
            }
        }
        if ((psdLayer.resources == null && resources != null) ||
            (psdLayer.resources != null && resources == null))
        {
            return false;
        }
        return psdLayer.Bounds.Equals(Bounds) && psdLayer.GetLayerName().Equals(GetLayerName());
    }
    /// <summary>
    /// The hash combines bounds, name, and the lengths of the channel and resource arrays.
    /// </summary>
    public override int GetHashCode()
    {
        Rectangle bounds = Bounds;
        int hash = bounds.GetHashCode() ^ GetLayerName().GetHashCode();
        if (channelInformation != null)
        {
            hash ^= channelInformation.Length;
        }
        if (resources != null)
        {
            hash ^= resources.Length;
        }
        return hash;
    }
    /// <summary>
    /// All checks run before anything is stored, so a rejected mask leaves the old one in place.
    /// The data must hold one byte per mask pixel: a mask spanning left 0 to 10 and top 0 to 4
    /// needs 40 bytes. A LayerMaskInfo must also match its second rectangle's area. A null mask
    /// skips the checks and clears the mask, and layer blocks are rebuilt either way.
    /// </summary>
    public void SetMaskWithValidation(ImageSegment mask)
    {
        if (mask != null)
        {
            if (mask.GetImageData() == null)
            {
                throw new PsdImageException("Mask rows offset data is required");
            }
            if (mask.GetRight() < mask.GetLeft())
            {
                throw new PsdImageException("Mask Left and Right are negative");
            }
            if (mask.GetBottom() < mask.GetTop())
            {
                throw new PsdImageException("Mask Top and Bottom are negative");
            }
            if ((mask.GetBottom() - mask.GetTop()) * (mask.GetRight() - mask.GetLeft()) != mask.GetImageData().Length)
            {
                throw new PsdImageException("Mask rows offset data length is incorrect");
            }
        }
        LayerMaskInfo gmast = mask as LayerMaskInfo;
        if (gmast != null)
        {
            if (gmast.GetUserMaskData() == null)
            {
                throw new PsdImageException("Global Mask color range data is required");
            }
            if (gmast.GetRight2() < gmast.GetLeft2())
            {
                throw new PsdImageException("Global Mask Left and Right are negative");
            }
            if (gmast.GetBottom2() < gmast.GetTop2())
            {
                throw new PsdImageException("Global Mask Top and Bottom are negative");
            }
            if (gmast.GetRectangle().Height * gmast.GetRectangle().Width != gmast.GetUserMaskData().Length)
            {
                throw new PsdImageException("Global Mask color components data length is incorrect");
            }
        }
        SetLayerMaskData(mask);
        ImageTransformer.RebuildLayerBlocks(this);
    }
    /// <summary>
    /// Draws this layer onto dstLayer, growing dstLayer to the union of both bounds. dstLayer's
    /// pixels are first copied into a temporary PNG of its size. Re-bounding dstLayer then zeroes
    /// its channels, and the saved pixels are written back at its offset inside the union. Finally
    /// this layer is blended in at its own offset using its blend mode and effective opacity.
    /// Example: this layer at 10..30 and dstLayer at 0..15 give a union of 0..30, a dst offset of
    /// (0,0) and a 20 by 20 drawing area at (10,10).
    /// </summary>
    public virtual void MergeWith(PsdLayer dstLayer)
    {
        Rectangle srcBounds = GetRectangle();
        Rectangle dstBounds = dstLayer.GetRectangle();
        Rectangle retBounds = Rectangle.Union(srcBounds, dstBounds);
        var srcImageWithBounds = new PngImage(dstBounds.Width, dstBounds.Height);
        try
        {
            var redrawMaskLayerOperator = new PartialPixelLoader2(dstLayer, new PartialArgbPixelLoader(srcImageWithBounds));
            TileProcessor.Process(srcImageWithBounds.Bounds, redrawMaskLayerOperator, null);
            dstLayer.ApplyRectangle(retBounds);
            var redrawMaskLayerOperatorE = new PartialPixelLoader2(
                srcImageWithBounds,
                new PartialArgbPixelLoader(
                    dstLayer,
                    new Point(Math.Abs(dstBounds.Left - retBounds.Left), Math.Abs(dstBounds.Top - retBounds.Top))));
            TileProcessor.Process(dstLayer.Bounds, redrawMaskLayerOperatorE, null);
            var rectofDrawing = new Rectangle(GetLeft() - retBounds.Left, GetTop() - retBounds.Top, Width, Height);
            var operationToSrcImg = new PartialArgbPixelLoader(dstLayer);


            var loaders = new List<IPartialArgb32PixelLoader>();
            loaders.Add(new LayerRenderer.LayerPixelLoader(this));
            // With clipping set to 1, dstLayer's pixels over its bounds join the loader chain
            // between this layer's pixels and the offset loader.
            if (clipping == 0x01)
            {
                loaders.Add(new PartialArgbLoader3(dstLayer, dstLayer.Bounds));
            }
            loaders.Add(new OffsetArgbPixelLoader(new Point(rectofDrawing.Left, rectofDrawing.Top)));
            var blender = new PartialPixelLoader(
                new CompositePixelLoader2(loaders.ToArray()),
                rectofDrawing,
                GetBlendModeKey(),
                ComputeEffectiveOpacity(),
                new Point(),
                 true);
            var destImgOperator = new PartialPixelLoader2(
                dstLayer,
                new CompositePixelLoader2(new IPartialArgb32PixelLoader[] { blender, operationToSrcImg }));
            TileProcessor.Process(dstLayer.Bounds, destImgOperator, null);
        }
        finally
        {
            // The temporary image is disposed even when a tile pass throws.
            srcImageWithBounds.Dispose();
        }
    }
    /// <summary>
    /// Offsets must be non-negative. Each dimension grows only when the image overruns the layer,
    /// and growth is capped at the document size in the header. Example: width 100, document width
    /// 200, offset 50 and image width 120 give 170. Offset 100 with image width 150 would give 250,
    /// capped to 200.
    /// </summary>
    public void CompositePixels(Point offset, RasterImage image)
    {
        if (offset.X < 0 || offset.Y < 0)
        {
            throw new PsdImageException("Specified offset is wrong");
        }
        int currentWidth = Width;
        int currentHeight = Height;
        int h = offset.X + image.Width > currentWidth ? (offset.X + image.Width > header.GetWidth() ? header.GetWidth() : offset.X + image.Width) : currentWidth;
        int v = offset.Y + image.Height > currentHeight ? (offset.Y + image.Height > header.GetHeight() ? header.GetHeight() : offset.Y + image.Height) : currentHeight;

        //replace layer if its zero size 
        bool isEmptyResize = currentWidth == 0 && currentHeight == 0;
        // A 0 by 0 layer is rebuilt from the image. Its bounds become 0..h by 0..v, and
        // ChannelSplitLoader replaces its channels with three colour channels, keeping no alpha.
        // Clipping and opacity are then reset to 0 and 255.
        if (isEmptyResize)
        {
            SetTop(0);
            SetLeft(0);
            SetBottom(v);
            SetRight(h);
            IPartialArgb32PixelLoader pixelLoader = new ChannelSplitLoader(this);
            image.LoadPartialArgb32Pixels(new Rectangle(left, top, h, v), pixelLoader);
            SetClipping(0);
            SetOpacity(255);
            ResetChannels();
        }

        // Otherwise the layer is resized only if it must grow, and the image is drawn from the
        // offset up to the new size. The bounds are then pinned to origin 0,0 with size h by v, so
        // a layer placed elsewhere moves to the document's top-left.
        if (!isEmptyResize)
        {
            if (v > currentHeight || h > currentWidth)
            {
                Resize(h, v);
            }
            var currentGraphics = new Graphics(this);
            currentGraphics.DrawImage(image, new Rectangle(offset, new SelneNo.Size(h - offset.X, v - offset.Y)));
            SetTop(0);
            SetLeft(0);
            SetBottom(v);
            SetRight(h);
            __n857c8883866f7402f5cee5ed(true);
        }
    }

    internal static PsdLayer Create(PsdHeader header, IColorPalette palette, LayerGroupRegistry cache)
    {
        return new PsdLayer(header, palette, cache);
    }
    /// <summary>
    /// Bytes per row for a given width: 1 and 8 bits both give one byte per pixel, while 16, 24 and
    /// 32 give 2, 3 and 4. Any other depth yields 0. Example: 24 bits at width 10 give 30.
    /// </summary>
    internal static int ComputeScanlineBytes(int bitsPerPixel, int width)
    {
        int length = 0;
        switch (bitsPerPixel)
        {
            case 1:
            case 8:
                length = width;
                break;
            case 16:
                length = width * 2;
                break;
            case 24:
                length = width * 3;
                break;
            case 32:
                length = width * 4;
                break;
        }
        return length;
    }
    /// <summary>
    /// Acts only when an exact PsdLayerEffects resource exists. GetBlendingOptions may build the
    /// wrapper first, which is then bound to the given pattern set, possibly null.
    /// </summary>
    internal void ApplyEffectsSource(PatternSet vectorOrigination)
    {
        PsdLayerEffects adjustmentLayerInfo = GetLayerEffects();
        if (adjustmentLayerInfo == null)
        {
            return;
        }
        GetBlendingOptions().SetResources(adjustmentLayerInfo, vectorOrigination);
    }
    /// <summary>
    /// Walks the container's layers from the last entry backwards, keeping a stack. An open or
    /// closed folder section pushes that layer, and a LayerGroup section pops the latest one if
    /// any. The walk stops after processing the layer whose guid matches this one, so this layer
    /// can be in the result. Without a container or layer-and-mask info, the list is empty.
    /// </summary>
    internal List<PsdLayer> GetChildLayers()
    {
        var layers = new List<PsdLayer>();
        if (Container == null || ((PsdImage)Container).GetLayerAndMaskInfo() == null)
        {
            return layers;
        }
        lock (cstk)
        {
            var imageLayers = ((PsdImage)Container).GetLayerAndMaskInfo().blmb();
            for (var i = imageLayers.Length - 1; i >= 0; i--)
            {
                var l = imageLayers[i];
                if (l.TryGetResource(out BlendModeSection sectionDividerSetting))
                {
                    //identify folder layer
                    if (sectionDividerSetting.SectionType == SectionType.LayerGroup || sectionDividerSetting.SectionType == SectionType.OpenFolder || sectionDividerSetting.SectionType == SectionType.ClosedFolder)
                    {
                        if (sectionDividerSetting.SectionType == SectionType.OpenFolder || sectionDividerSetting.SectionType == SectionType.ClosedFolder)
                        {
                            layers.Add(l);
                        }
                        else if (layers.Count > 0)
                        {
                            layers.RemoveAt(layers.Count - 1);
                        }
                    }
                }
                if (l.GetGuid() == GetGuid())
                {
                    break;
                }
            }
        }
        return layers;
    }
    /// <summary>
    /// Returns the first resource assignable to T, subclasses included, unlike FindExactResource,
    /// which requires the exact runtime type. Returns false and null when nothing matches or no
    /// resources exist.
    /// </summary>
    internal bool TryGetResource<T>(out T resource) where T : ResourceBase
    {
        resource = null;
        if (resources != null)
        {
            lock (cstk)
            {
                ResourceBase[] array = resources;
                int i = 0;
                while (i < array.Length)
                {
                    ResourceBase item = array[i];
                    resource = item as T;
                    if (resource != null)
                    {
                        break;
                    }
                    i++;
                }
            }
        }
        return resource != null;
    }
    /// <summary>
    /// Hook run inside SetResources under the lock, before the effects are rebound; it does nothing
    /// here.
    /// </summary>
    internal virtual void OnResourcesChanged()
    {
    }
    /// <summary>
    /// Returns null for a type that is not a ResourceBase type; otherwise the first instance-of
    /// match, subclasses included.
    /// </summary>
    internal ResourceBase GetResourceByType(Type type)
    {
        if (typeof(ResourceBase).IsAssignableFrom(type) && GetResources() != null)
        {
            ResourceBase[] array = GetResources();
            for (int i = 0; i < array.Length; i++)
            {
                ResourceBase item = array[i];
                if (type.IsInstanceOfType(item))
                {
                    return item;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Matches on the second code and the first match wins; unlike most accessors here, it takes no
    /// lock.
    /// </summary>
    internal ResourceBase FindResourceById(int id)
    {
        if (resources != null)
        {
            foreach (var it in resources)
            {
                if (it.GetSecondCode() == id)
                {
                    return it;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Rejects a layer whose bottom or right edge is 0, and any layer whose plain name contains
    /// "&lt;/Layer group".
    /// </summary>
    internal void ValidateBounds()
    {
        SelneNo.Rectangle bounds = Bounds;
        if (bounds.Bottom == 0 || bounds.Right == 0 || (name != null && name.Contains("</Layer group")))
        {
            throw new PsdImageException("Cannot save Layer with zero Width or Height.");
        }
    }
    /// <summary>
    /// Stores the plain name without the null check, ValidateShortString, name-block update or lock
    /// that SetName and SetLayerName apply.
    /// </summary>
    internal void SetRawName(string value)
    {
        name = value;
    }
    /// <summary>
    /// Row width comes from the mask's left and right edges, so a mask must be set.
    /// </summary>
    internal int GetLayerMaskRowBytes(int bitsPerPixel)
    {
        return ComputeScanlineBytes(bitsPerPixel, layerMaskData.GetRight() - layerMaskData.GetLeft());
    }
    /// <summary>
    /// Expects the mask to be a LayerMaskInfo and uses the width of its second rectangle.
    /// </summary>
    internal int GetMaskRowBytes(int bitsPerPixel)
    {
        return ComputeScanlineBytes(bitsPerPixel, ((LayerMaskInfo)layerMaskData).GetRight2() - ((LayerMaskInfo)layerMaskData).GetLeft2());
    }
    internal int GetChannelRowBytes(int bitsPerPixel)
    {
        return ComputeScanlineBytes(bitsPerPixel, Width);
    }
    /// <summary>
    /// Applies the edges through the setters, so the move hook runs for top and left. Only when the
    /// bounds actually change does every channel get a new zero-filled Width times Height buffer,
    /// dropping old pixels. MergeWith copies dstLayer's pixels out before this call and writes them
    /// back after.
    /// </summary>
    internal virtual void ApplyRectangle(SelneNo.Rectangle rectangle)
    {
        SelneNo.Rectangle bounds = Bounds;
        SetTop(rectangle.Top);
        SetLeft(rectangle.Left);
        SetBottom(rectangle.Bottom);
        SetRight(rectangle.Right);
        if (Bounds != bounds)
        {
            for (int i = 0; i < GetChannels().Length; i++)
            {
                byte[] value = new byte[Width * Height];
                GetChannels()[i].SetInfoData(value);
            }
            __nf0771defe08937e987712e51(null, default(SelneNo.Size?));
        }
    }
    /// <summary>
    /// Uses the current BitsPerPixel and Width: 32 bits at width 20 give 80 bytes.
    /// </summary>
    internal int GetRowBytes()
    {
        return GetChannelRowBytes(BitsPerPixel);
    }
    /// <summary>
    /// Stores each non-null channel's own data again as its info data; expects channelInformation
    /// to be set.
    /// </summary>
    internal void ResetChannels()
    {
        foreach (var it in channelInformation)
        {
            if (it != null)
            {
                it.SetInfoData(it.GetData());
            }
        }
    }
    /// <summary>
    /// Writes big-endian fields in the order GetRecordLength counts them. The extra length is
    /// written before its content, so GetExtraDataLength must match the bytes that follow. A
    /// missing mask or blending-range block is written as 4 zero bytes. Channel headers use the
    /// header's version, while resources use the version argument.
    /// </summary>
    internal void WriteLayerRecord(StreamContainer stream, int version, int psdContainerByteWidth)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312977810));
        }
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(top));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(left));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(bottom));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(right));
        stream.Write(ByteOrderConverter.UInt16ToBigEndianBytes(GetChannelCount()));
        if (GetChannelCount() > 0)
        {
            PsdChannelInfo[] array = GetChannels();
            foreach (PsdChannelInfo channel in array)
            {
                channel.WriteChannelHeader(stream, header.Version);
            }
        }
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetFixedMarker()));
        stream.Write(ByteOrderConverter.UInt32ToBigEndianBytes((uint)GetBlendModeKey()));
        stream.WriteByte(GetOpacity());
        stream.WriteByte(GetClipping());
        stream.WriteByte((byte)GetFlags());
        stream.WriteByte(GetFiller());
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetExtraDataLength()));
        if (GetLayerMaskData() != null)
        {
            GetLayerMaskData().WriteData(stream);
        }
        else
        {
            stream.Write(new byte[4]);
        }
        if (GetLayerBlendingRanges() != null)
        {
            GetLayerBlendingRanges().WriteTo(stream);
        }
        else
        {
            stream.Write(new byte[4]);
        }
        // The Pascal-string writer returns how many bytes it wrote; padding brings that count to a
        // multiple of 4, so 6 bytes get 2 zero bytes.
        int nameLength = PsdIoHelpers.WritePascalString(stream, name);
        if (nameLength % 4 != 0)
        {
            stream.Write(new byte[4 - (nameLength % 4)]);
        }
        if (GetResources() != null)
        {
            ResourceBase[] array3 = GetResources();
            foreach (var resource in array3)
            {
                // Padding follows the body size from GetThirdCode rather than the bytes actually
                // written, the same rule GetExtraDataLength uses.
                var resourceLength = resource.GetThirdCode() % 4;
                resource.WriteBody(stream, version);
                if (resourceLength != 0)
                {
                    stream.Write(new byte[4 - resourceLength]);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first PatternSet in the container's additional info, or null when detached or
    /// none exists.
    /// </summary>
    internal PatternSet GetEffectsSource()
    {
        PsdImage layerPsd = (PsdImage)Container;
        if (layerPsd != null && layerPsd.GetAdditionalInfo() != null)
        {
            var val = layerPsd.GetAdditionalInfo();
            foreach (var res in val)
            {
                if (res is PatternSet)
                {
                    return (PatternSet)res;
                }
            }
        }
        return null;
    }
    internal virtual void OnLayerMoved()
    {
        UpdateOffsetResource();
    }
    /// <summary>
    /// Keeps the top-left corner and moves bottom and right: top 5 with height 10 gives bottom 15.
    /// Edges are written directly, so no move hook runs.
    /// </summary>
    protected override void UpdateDimensions(int width, int height)
    {
        bottom = top + height;
        right = left + width;
    }
    /// <summary>
    /// Requires layer options, whose version and channel bit count are passed to WriteLayerRecord.
    /// The stream wrapper is disposed even when writing throws.
    /// </summary>
    protected override void SaveData(Stream stream)
    {
        VerifyNotDisposed();
        var container = new StreamContainer(stream);
        try
        {
            WriteLayerRecord(container, GetLayerOptions().Version, GetLayerOptions().ChannelBitsCount);
        }
        finally
        {
            container.Dispose();
        }
    }
    /// <summary>
    /// Disposes the options, then every not yet disposed layer held by block-data resources, so
    /// nested layers are released with this one. The arrays are cleared before the base release.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (layerOptions != null)
        {
            layerOptions.Dispose();
        }
        layerOptions = null;
        if (resources != null)
        {
            foreach (var resource in resources)
            {
                if (resource is IBlockData blockData && blockData.Layers != null)
                {
                    foreach (PsdLayer removedPsdLayer in blockData.Layers)
                    {
                        if (removedPsdLayer != null && !removedPsdLayer.Disposed)
                        {
                            removedPsdLayer.Dispose();
                        }
                    }
                }
            }
        }
        resources = null;
        channelInformation = null;
        base.ReleaseManagedResources();
    }
    private static void RunDescriptorHandler(IImageLoaderDescriptor[] descriptors)
    {
        BridgeInvoker invoker = Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd();
        invoker.cxyk(Resources.OpenResource(), "bVq@91,CV2", new object[] { descriptors });
    }
    private static void RunDescriptorHandler2(IImageLoaderDescriptor[] descriptors)
    {
        BridgeInvoker invoker = Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd();
        invoker.cxyk(Resources.OpenResource(), "D)X:/1,CV1", new object[] { descriptors });
    }
    private static RasterImage LoadRasterImage(Stream stream)
    {
        return (RasterImage)Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "*B,f41,CV3", new object[] { stream });
    }
    /// <summary>
    /// Builds red, green and blue channels plus a fully opaque alpha channel. The loop gives ids 0
    /// to 3, and index 3 is then overwritten with -1. The alpha buffer takes its length from the
    /// red array.
    /// </summary>
    private static PsdChannelInfo[] CreateRgbaChannels(byte[] red, byte[] green, byte[] blue)
    {
        PsdChannelInfo[] channels = new PsdChannelInfo[]
        {
            new PsdChannelInfo(), new PsdChannelInfo(), new PsdChannelInfo(), new PsdChannelInfo()
        };
        channels[0].SetData(red);
        channels[1].SetData(green);
        channels[2].SetData(blue);
        int index;
        for (index = 0; index < channels.Length; index++)
        {
            channels[index].SetChannelId((short)index);
        }
        PsdChannelInfo channelA = channels[3];
        channelA.SetChannelId(-1);
        channelA.SetData(new byte[red.Length]);
        for (int i = 0; i < channelA.GetData().Length; i++)
        {
            channelA.GetData()[i] = 255;
        }
        return channels;
    }
    /// <summary>
    /// Does nothing when there are no channels or the recorded size already matches the bounds. If
    /// a channel's data length differs from the recorded size, only the record is updated and the
    /// method returns. Otherwise each buffer is rebuilt at Width times Height, keeping the
    /// overlapping top-left region and zero-filling the rest.
    /// </summary>
    private void SyncChannelDataSize()
    {
        if (channelInformation == null || channelInformation.Length == 0)
        {
            return;
        }
        int newChannelLength = Width * Height;
        if (channelDataSize.Width == Width && channelDataSize.Height == Height)
        {
            return;
        }
        lock (cstk)
        {
            for (int c = 0; c < channelInformation.Length; c++)
            {
                PsdChannelInfo channel = channelInformation[c];
                if (channel != null)
                {
                    if (channel.GetData() != null && channelDataSize.Width * channelDataSize.Height != channel.GetData().Length)
                    {
                        channelDataSize = Size;
                        return;
                    }
                    byte[] orig = channel.GetData();
                    byte[] tmp = new byte[newChannelLength];
                    if (orig != null)
                    {
                        // Example: from 4x3 to 6x2, 4 columns and 2 rows are copied, and pixel
                        // (3,1) moves from index 1*4+3 = 7 to 1*6+3 = 9.
                        int copyWidth = channelDataSize.Width < Width ? channelDataSize.Width : Width;
                        int copyHeight = channelDataSize.Height < Height ? channelDataSize.Height : Height;
                        for (int x = 0; x < copyWidth; x++)
                        {
                            for (int y = 0; y < copyHeight; y++)
                            {
                                int srcIndex = y * channelDataSize.Width + x;
                                if (srcIndex < orig.Length)
                                {
                                    int dstIndex = y * Width + x;
                                    tmp[dstIndex] = orig[srcIndex];
                                }
                            }
                        }
                    }
                    channel.SetData(tmp);
                }
            }
            ResetChannels();
            channelDataSize = Size;
        }
    }
    /// <summary>
    /// Replaces the first PatternSet in the container's additional info: the existing one is
    /// removed, then a payload carried by the event is appended. An empty array is created first if
    /// the container has none.
    /// </summary>
    private void OnPatternCreated(object sender, EventArgs args)
    {
        PsdImage obj = (PsdImage)Container;
        if (obj.GetAdditionalInfo() == null)
        {
            obj.SetAdditionalInfo(new ResourceBase[0]);
        }
        foreach (ResourceBase r in obj.GetAdditionalInfo())
        {
            if (r is PatternSet)
            {
                var rest = new List<ResourceBase>(obj.GetAdditionalInfo());
                rest.Remove(r);
                obj.SetAdditionalInfo(rest.ToArray());
                break;
            }
        }
        if (args is PayloadEventArgs e)
        {
            var l = new List<ResourceBase>(obj.GetAdditionalInfo());
            l.Add(e.GetPayload());
            obj.SetAdditionalInfo(l.ToArray());
        }
    }
    /// <summary>
    /// Installs the loader and options and takes the palette from the loader's raster image.
    /// </summary>
    private void InitializeDataLoader(RasterImageAdapter loader, PsdOptions options)
    {
        DataLoader = loader;
        layerOptions = options;
        Palette = loader.RasterImage.Palette;
    }
    /// <summary>
    /// Copy-on-write: the new resource is appended to a fresh array and committed through
    /// SetResources, so the change hook and effects rebinding run. A null array is treated as
    /// empty.
    /// </summary>
    internal void AddResource(ResourceBase resource)
    {
        List<ResourceBase> resources = GetResources() != null ? new List<ResourceBase>(GetResources()) : new List<ResourceBase>();
        resources.Add(resource);
        SetResources(resources.ToArray());
    }
    /// <summary>
    /// Removes only the first equal entry and commits through SetResources. Requires a non-null
    /// array, since building the list from null throws ArgumentNullException.
    /// </summary>
    internal void RemoveResource(ResourceBase resource)
    {
        List<ResourceBase> resources = new List<ResourceBase>(GetResources());
        resources.Remove(resource);
        SetResources(resources.ToArray());
    }
    /// <summary>
    /// Does nothing when there is no exact PsdLayerEffects resource.
    /// </summary>
    private void ReleaseEffectsResources()
    {
        var adjustmentLayer = GetLayerEffects();
        adjustmentLayer?.ReleaseResources();
    }
    /// <summary>
    /// Copies left and top into the first DoublePoint2 resource and leaves any later ones
    /// unchanged.
    /// </summary>
    private void UpdateOffsetResource()
    {
        if (GetResources() == null)
        {
            return;
        }
        foreach (ResourceBase r in resources)
        {
            if (r is DoublePoint2)
            {
                ((DoublePoint2)r).X = left;
                ((DoublePoint2)r).Y = top;
                break;
            }
        }
    }
    /// <summary>
    /// These lookups use an exact runtime type match, so instances of subclasses are not found.
    /// </summary>
    private ColorRecord2 GetColorRecord()
    {
        return (ColorRecord2)FindExactResource(typeof(ColorRecord2));
    }
    private ResourceBundle GetResourceBundle()
    {
        return (ResourceBundle)FindExactResource(typeof(ResourceBundle));
    }
    private SolidFill2 GetSolidFill()
    {
        return (SolidFill2)FindExactResource(typeof(SolidFill2));
    }
    private DataBlock GetNameBlock()
    {
        return (DataBlock)FindExactResource(typeof(DataBlock));
    }
    private PsdLayerEffects GetLayerEffects()
    {
        return (PsdLayerEffects)FindExactResource(typeof(PsdLayerEffects));
    }
    private BlendModeSection GetSectionSetting()
    {
        return (BlendModeSection)FindExactResource(typeof(BlendModeSection));
    }
    /// <summary>
    /// Skips null entries, returns the first exact type match, and takes no lock.
    /// </summary>
    private ResourceBase FindExactResource(Type type)
    {
        if (resources != null)
        {
            foreach (ResourceBase resource in resources)
            {
                if (resource != null)
                {
                    if (resource.GetType() == type)
                    {
                        return resource;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Turns loaded ARGB pixels into three colour channels and installs them on the layer. Each
    /// Process call replaces all channels with that rectangle's data, which suits a
    /// single-rectangle load such as the one in CompositePixels.
    /// </summary>
    internal sealed class ChannelSplitLoader : IPartialArgb32PixelLoader
    {
        private readonly PsdLayer layer;
        public ChannelSplitLoader(PsdLayer layer)
        {
            this.layer = layer;
        }
        public void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
        {
            if (layer != null)
            {
                int i;
                PsdChannelInfo[] array = new PsdChannelInfo[]
                {
                    new PsdChannelInfo(),
                    new PsdChannelInfo(),
                    new PsdChannelInfo()
                };
                int j;
                byte[] r = new byte[pixelsRectangle.Width * pixelsRectangle.Height];
                byte[] array2 = new byte[pixelsRectangle.Width * pixelsRectangle.Height];
                byte[] array3 = new byte[pixelsRectangle.Width * pixelsRectangle.Height];
                // Bits 16-23, 8-15 and 0-7 give red, green and blue, and the alpha bits 24-31 are
                // dropped: 0xFF336699 gives 0x33, 0x66 and 0x99.
                for (i = 0; i < pixels.Length; i++)
                {
                    r[i] = (byte)(pixels[i] >> 16);
                    array2[i] = (byte)(pixels[i] >> 8);
                    array3[i] = (byte)pixels[i];
                }
                array[0].SetData(r);
                array[1].SetData(array2);
                array[2].SetData(array3);
                for (j = 0; j < array.Length; j++)
                {
                    array[j].SetChannelId((short)j);
                }
                layer.SetChannels(array);
            }
        }
    }
}
