/*
 * Models one layer record of a layered image: its bounds, per-channel pixel arrays, blend settings
 * and an array of ChunkDescriptor child records holding optional properties such as fill opacity,
 * timestamp, color index, display text and effects. Most accessors lock SyncExclusiveOperation.
 * Optional properties are found by scanning the children for the first record of a given type, and
 * a record is created through AddChild the first time it is set. AddChild and RemoveChild rebuild
 * the array and pass it to SetChildren, which reruns InitializeSource and reattaches effects.
 * GetLength and GetExtraDataLength size the bytes that WriteRecord emits in the same field order.
 * Render, PlaceImage and ApplyClip change pixels by pushing rectangles through filler pipelines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal partial class ImageSource : CachedImage3
{
    /// <summary>
    /// Returns the live array rather than a copy, so callers that change it bypass SetChildren and
    /// its reinitialisation; AddChild and RemoveChild go through SetChildren instead.
    /// </summary>
    public ChunkDescriptor[] GetChildren()
    {
        lock (SyncExclusiveOperation)
        {
            return children;
        }
    }

    /// <summary>
    /// Every replacement of the child list reruns InitializeSource and, when the layer has an
    /// owner, reattaches effects to the owner's image block, so the effects follow whatever
    /// PsdLayer record is now present.
    /// </summary>
    public void SetChildren(ChunkDescriptor[] value)
    {
        lock (SyncExclusiveOperation)
        {
            children = value;
            InitializeSource();
            if (GetOwner() != null)
            {
                AttachEffects(GetImageBlock());
            }
        }
    }

    /// <summary>
    /// A channel with id -1 is the alpha channel that CreateChannels builds, so this reports
    /// whether the layer carries alpha; a null channel array gives false.
    /// </summary>
    public override bool IsMultiPage2()
    {
        lock (SyncExclusiveOperation)
        {
            if (channels == null)
            {
                return false;
            }

            for (int index = 0; index < channels.Length; index++)
            {
                if (channels[index].GetChannelId() == -1)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public string GetName()
    {
        lock (SyncExclusiveOperation)
        {
            return name;
        }
    }

    /// <summary>
    /// A null value is rejected before length validation, so ValidateShortString only ever sees a
    /// real string.
    /// </summary>
    public void SetName(string value)
    {
        lock (SyncExclusiveOperation)
        {
            if (value == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923665523));
            }

            PsdStreamHelper.ValidateShortString(value);
            name = value;
        }
    }

    /// <summary>
    /// Built lazily and without taking the lock. When no PsdLayer child exists, a default clipped
    /// one is created and appended, which also runs SetChildren and its effect reattachment. Later
    /// calls reattach to the current PsdLayer only when layerEffectsDirty is set, and the flag is
    /// cleared only if such a layer is found.
    /// </summary>
    public LayerEffects GetLayerEffects()
    {
        if (layerEffects == null)
        {
            PsdLayer layer = GetPsdLayer();
            if (layer == null)
            {
                layer = PsdLayer.CreateDefaultLayer();
                layer.SetClipped(true);
                AddChild(layer);
            }

            PsdImageBlock block = GetImageBlock();
            layerEffects = new LayerEffects(layer, block);
            // Every settings change reaches OnEffectsSettingsChanged, which swaps the sending
            // block into the owner's additional info.
            layerEffects.AddSettingsChanged(new EventHandler<PayloadEventArgs>(OnEffectsSettingsChanged));
        }
        else if (layerEffectsDirty)
        {
            PsdLayer layer = GetPsdLayer();
            if (layer != null)
            {
                layerEffects.Attach(layer, GetImageBlock());
                layerEffectsDirty = false;
            }
        }

        return layerEffects;
    }

    /// <summary>
    /// Falls back to the raw name field when there is no text record. Otherwise the text record is
    /// used, and for a group it is either replaced by a fixed resource string (section divider) or
    /// given a resource-string prefix.
    /// </summary>
    public string GetDisplayName()
    {
        lock (SyncExclusiveOperation)
        {
            TextRecord5 textRecord = GetTextRecord();
            if (textRecord == null)
            {
                return name;
            }

            bool isGroup = this is GroupLayer;
            string result = textRecord.GetText();
            if (isGroup)
            {
                SerializedRecord section = GetSerializedRecord();
                if (section != null && section.GetSource() == PsdColorMode.BoundingSectionDivider)
                {
                    result = ResourceStrings2.GetString(-923665518);
                }
                else
                {
                    result = string.Concat(ResourceStrings2.GetString(-923665597), textRecord.GetText());
                }
            }

            // When the last two characters equal a given resource string, only the final character
            // is dropped, so a 10-character result becomes 9 characters.
            if (result.Length > 2 && result.Substring(result.Length - 2, 2).Equals(ResourceStrings2.GetString(-923292694)))
            {
                result = result.Substring(0, result.Length - 1);
            }

            return result;
        }
    }

    /// <summary>
    /// Writes both the text record (when present) and the name field, so GetDisplayName and GetName
    /// agree afterwards for non-group layers.
    /// </summary>
    public void SetDisplayName(string value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923665569));
        }

        lock (SyncExclusiveOperation)
        {
            string result = value;
            PsdStreamHelper.ValidateShortString(result);
            TextRecord5 textRecord = GetTextRecord();
            if (textRecord != null)
            {
                if (this is GroupLayer)
                {
                    SerializedRecord section = GetSerializedRecord();
                    if (section != null && section.GetSource() == PsdColorMode.BoundingSectionDivider)
                    {
                        result = ResourceStrings2.GetString(-923665518);
                    }
                    else if (result.StartsWith(ResourceStrings2.GetString(-923665597)))
                    {
                        result = result.Substring(13);
                    }
                }

                textRecord.SetText(result);
            }

            name = result;
        }
    }

    /// <summary>
    /// The record holds a byte from 0 to 255, mapped to a percentage. For example, byte 128 gives
    /// 128 / 255 * 100 = 50.2, which Convert.ToInt32 rounds to 50. With no record the layer reads
    /// as fully opaque (100).
    /// </summary>
    public int GetFillOpacity()
    {
        lock (SyncExclusiveOperation)
        {
            SingleByteRecord record = GetFillOpacityRecord();
            if (record == null)
            {
                return 100;
            }

            return Convert.ToInt32(record.GetValue() / 255d * 100d);
        }
    }

    /// <summary>
    /// Values outside 0..100 throw FormatException. A missing record with value 100 needs nothing,
    /// because absence already reads as 100.
    /// </summary>
    public void SetFillOpacity(int value)
    {
        lock (SyncExclusiveOperation)
        {
            if (value < 0 || value > 100)
            {
                throw new FormatException(ResourceStrings2.GetString(-923665628));
            }

            SingleByteRecord record = GetFillOpacityRecord();
            if (record == null)
            {
                if (value == 100)
                {
                    return;
                }

                record = new SingleByteRecord();
                AddChild(record);
            }

            // The cast truncates. For example, 50 gives 127.5 and is stored as 127, which
            // GetFillOpacity reads back as 49.8, rounded to 50.
            record.SetValue((byte)(value / 100d * 255d));
            // A full-opacity record is removed so that 100 is represented by absence, matching the
            // early return above.
            if (record.GetValue() == 255)
            {
                RemoveChild(record);
            }
        }
    }

    /// <summary>
    /// Without a timestamp record the Unix epoch in UTC is returned, so callers cannot tell "unset"
    /// from that instant.
    /// </summary>
    public DateTime GetTimestamp()
    {
        ChunkCollection record = GetTimestampRecord();
        if (record != null)
        {
            return record.GetTimestamp();
        }

        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }

    /// <summary>
    /// Does nothing while the child array is null. Otherwise the record is created and appended on
    /// first use and then updated.
    /// </summary>
    public void SetTimestamp(DateTime value)
    {
        if (children == null)
        {
            return;
        }

        ChunkCollection record = GetTimestampRecord();
        if (record == null)
        {
            ChunkCollection created = new ChunkCollection();
            created.SetTimestamp(value);
            record = created;
            AddChild(record);
        }

        record.SetTimestamp(value);
    }

    /// <summary>
    /// Returns default(ColorIndex2) when no color index record exists.
    /// </summary>
    public ColorIndex2 GetColorIndex()
    {
        ColorIndexRecord2 record = GetColorIndexRecord();
        if (record != null)
        {
            return record.GetColorIndex();
        }

        return default(ColorIndex2);
    }

    /// <summary>
    /// Like SetTimestamp, this is a no-op until the layer has a child array.
    /// </summary>
    public void SetColorIndex(ColorIndex2 value)
    {
        if (children == null)
        {
            return;
        }

        ColorIndexRecord2 record = GetColorIndexRecord();
        if (record == null)
        {
            record = new ColorIndexRecord2();
            AddChild(record);
        }

        record.SetColorIndex(value);
    }

    public int GetTop()
    {
        lock (SyncExclusiveOperation)
        {
            return top;
        }
    }

    /// <summary>
    /// Only top and left changes run OnPositionChanged, which copies them into the position child
    /// record. SetBottom and SetRight just resize the bounds.
    /// </summary>
    public void SetTop(int value)
    {
        lock (SyncExclusiveOperation)
        {
            top = value;
            SetCacheEnabled(true);
            OnPositionChanged();
        }
    }

    public int GetLeft()
    {
        lock (SyncExclusiveOperation)
        {
            return left;
        }
    }

    public void SetLeft(int value)
    {
        lock (SyncExclusiveOperation)
        {
            left = value;
            SetCacheEnabled(true);
            OnPositionChanged();
        }
    }

    public int GetBottom()
    {
        lock (SyncExclusiveOperation)
        {
            return bottom;
        }
    }

    public void SetBottom(int value)
    {
        lock (SyncExclusiveOperation)
        {
            bottom = value;
            SetCacheEnabled(true);
        }
    }

    public int GetRight()
    {
        lock (SyncExclusiveOperation)
        {
            return right;
        }
    }

    public void SetRight(int value)
    {
        lock (SyncExclusiveOperation)
        {
            right = value;
            SetCacheEnabled(true);
        }
    }

    /// <summary>
    /// Goes through GetChannels, so the channel data is first resized to the current layer size as
    /// a side effect.
    /// </summary>
    public ushort GetChannelCount()
    {
        lock (SyncExclusiveOperation)
        {
            ushort count = 0;
            if (GetChannels() != null)
            {
                count = (ushort)GetChannels().Length;
            }

            return count;
        }
    }

    /// <summary>
    /// ResizeChannels runs before the array is returned, so each channel's data length matches the
    /// current width times height whenever the old data was consistent.
    /// </summary>
    public PsdChannelInfo[] GetChannels()
    {
        lock (SyncExclusiveOperation)
        {
            ResizeChannels();
            return channels;
        }
    }

    public void SetChannels(PsdChannelInfo[] value)
    {
        lock (SyncExclusiveOperation)
        {
            channels = value;
            SetCacheEnabled(true);
        }
    }

    /// <summary>
    /// A fixed value written by WriteRecord ahead of the blend fields.
    /// </summary>
    public int GetSignature()
    {
        lock (SyncExclusiveOperation)
        {
            return 943868237;
        }
    }

    public virtual ArgbColor4 GetItemType()
    {
        lock (SyncExclusiveOperation)
        {
            return itemType;
        }
    }

    public virtual void ItemType(ArgbColor4 value)
    {
        lock (SyncExclusiveOperation)
        {
            itemType = value;
        }
    }

    public byte GetLayerOpacity()
    {
        lock (SyncExclusiveOperation)
        {
            return layerOpacity;
        }
    }

    public void SetLayerOpacity(byte value)
    {
        lock (SyncExclusiveOperation)
        {
            layerOpacity = value;
        }
    }

    public byte GetClipping()
    {
        lock (SyncExclusiveOperation)
        {
            return clipping;
        }
    }

    public void SetClipping(byte value)
    {
        lock (SyncExclusiveOperation)
        {
            clipping = value;
        }
    }

    /// <summary>
    /// The stored byte is exposed as ObjectKind3. The visibility bit in the same byte is handled
    /// separately by GetVisible and SetVisible.
    /// </summary>
    public ObjectKind3 GetFlags()
    {
        lock (SyncExclusiveOperation)
        {
            return (ObjectKind3)flags;
        }
    }

    public void SetFlags(ObjectKind3 value)
    {
        lock (SyncExclusiveOperation)
        {
            flags = (byte)value;
        }
    }

    public byte GetFiller()
    {
        lock (SyncExclusiveOperation)
        {
            return filler;
        }
    }

    public void SetFiller(byte value)
    {
        lock (SyncExclusiveOperation)
        {
            filler = value;
        }
    }

    /// <summary>
    /// Matches WriteRecord's fixed fields: 4 bounds ints (16) + channel count (2) + signature (4) +
    /// item type (4) + four single bytes (4) + extra-data length (4) = 34. Each channel adds its
    /// data length plus 6, plus 4 more for header version 2. For example, four channels of 100
    /// bytes under version 1 give 34 + 424 + the extra length.
    /// </summary>
    public int GetLength()
    {
        lock (SyncExclusiveOperation)
        {
            int channelsLength = 0;
            if (GetChannelCount() > 0)
            {
                foreach (PsdChannelInfo channel in channels)
                {
                    channelsLength += channel.GetTotalLength() + 6;
                    if (header.GetVersion() == 2)
                    {
                        channelsLength += 4;
                    }
                }
            }

            // Sizing also notifies the PsdLayer child that channels changed, so this getter has a
            // side effect.
            NotifyLayerChannels();
            return 34 + channelsLength + GetExtraDataLength();
        }
    }

    /// <summary>
    /// Starts at 9 and adds the mask and blending-range sizes, the padded name, and each child's
    /// data plus header, padded to a multiple of 4. This must stay in step with what WriteRecord
    /// writes after the extra-length field.
    /// </summary>
    public int GetExtraDataLength()
    {
        lock (SyncExclusiveOperation)
        {
            int length = 9;
            if (GetMask() != null)
            {
                length += GetMask().GetCategory();
            }

            if (GetBlendingRanges() != null)
            {
                length += GetBlendingRanges().GetByteSize();
            }

            if (GetName() != null)
            {
                int nameLength = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321587)).GetByteCount(GetName());
                // Pads so that the byte count plus one length byte is a multiple of 4. For
                // example, a 5-byte name gives (5+1) % 4 = 2, so 2 bytes are added, making 7.
                if ((nameLength + 1) % 4 != 0)
                {
                    nameLength += 4 - (nameLength + 1) % 4;
                }

                length += nameLength;
            }

            if (GetChildren() != null)
            {
                foreach (ChunkDescriptor child in GetChildren())
                {
                    length += child.GetCrc() + child.GetHeaderSize(header.GetVersion());
                    // A child whose GetCrc() is 10 gets 2 padding bytes, matching the remainder
                    // padding WriteRecord writes after each child body.
                    if (child.GetCrc() % 4 != 0)
                    {
                        length += 4 - child.GetCrc() % 4;
                    }
                }
            }

            return length;
        }
    }

    public PlotItemBase GetMask()
    {
        lock (SyncExclusiveOperation)
        {
            return mask;
        }
    }

    public void SetMask(PlotItemBase value)
    {
        lock (SyncExclusiveOperation)
        {
            mask = value;
        }
    }

    public SegmentTable GetBlendingRanges()
    {
        lock (SyncExclusiveOperation)
        {
            return blendingRanges;
        }
    }

    public void SetBlendingRanges(SegmentTable value)
    {
        lock (SyncExclusiveOperation)
        {
            blendingRanges = value;
        }
    }

    /// <summary>
    /// Reports the options' bits per channel, not a pixel depth computed from the channels, and
    /// throws once the object is disposed.
    /// </summary>
    public override int Depth()
    {
        lock (SyncExclusiveOperation)
        {
            VerifyNotDisposed();
            return GetOptions().GetBitsPerChannel();
        }
    }

    /// <summary>
    /// Returns the layer height in pixels (bottom minus top); GetLayerBounds and the row byte
    /// counts use it as the height.
    /// </summary>
    public override int GetDpiY()
    {
        lock (SyncExclusiveOperation)
        {
            return bottom - top;
        }
    }

    /// <summary>
    /// Returns the layer width in pixels (right minus left).
    /// </summary>
    public override int GetDpiX()
    {
        lock (SyncExclusiveOperation)
        {
            return right - left;
        }
    }

    public PsdImageOptions GetOptions()
    {
        lock (SyncExclusiveOperation)
        {
            return options;
        }
    }

    /// <summary>
    /// A set bit means hidden. The flag is clear when the layer is visible.
    /// </summary>
    public bool GetVisible()
    {
        lock (SyncExclusiveOperation)
        {
            return (flags & 1 << visibilityBit) == 0;
        }
    }

    /// <summary>
    /// Clears the bit to show the layer and sets it to hide it, leaving the other flag bits
    /// untouched.
    /// </summary>
    public void SetVisible(bool value)
    {
        lock (SyncExclusiveOperation)
        {
            byte bit = (byte)(1 << visibilityBit);
            if (value)
            {
                flags &= (byte)~bit;
            }
            else
            {
                flags |= bit;
            }
        }
    }

    /// <summary>
    /// Only the enclosing groups returned by GetParentGroups are checked here; the layer's own
    /// visibility bit is read through GetVisible.
    /// </summary>
    public virtual bool IsVisible()
    {
        foreach (ImageSource group in GetParentGroups())
        {
            if (!group.GetVisible())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Looks up the flag record by a fixed number compared against each child's GetSize(), and
    /// casts the match to BitFlagSet; with no match, default(FlagValues) is returned.
    /// </summary>
    public FlagValues GetFlagValues()
    {
        ChunkDescriptor record = FindChildBySignature(1819504742);
        if (record != null)
        {
            return ((BitFlagSet)record).GetFlags13();
        }

        return default(FlagValues);
    }

    /// <summary>
    /// Changes nothing when the flag record is absent. Otherwise a zero value clears
    /// HasUsefulInformation and a non-zero value sets it, and TransparencyProtected is cleared in
    /// both cases.
    /// </summary>
    public void SetFlagValues(FlagValues value)
    {
        ChunkDescriptor record = FindChildBySignature(1819504742);
        if (record != null)
        {
            ((BitFlagSet)record).SetFlags(value);
            if (value == 0)
            {
                SetFlags(GetFlags() & ~ObjectKind3.HasUsefulInformation);
                SetFlags(GetFlags() & ~ObjectKind3.TransparencyProtected);
                return;
            }

            SetFlags(GetFlags() | ObjectKind3.HasUsefulInformation);
            SetFlags(GetFlags() & ~ObjectKind3.TransparencyProtected);
        }
    }

    /// <summary>
    /// Converts the edge fields into origin plus size. For example, left 10, top 5, right 30,
    /// bottom 25 gives (10, 5, 20, 20).
    /// </summary>
    internal Rectangle GetLayerBounds()
    {
        lock (SyncExclusiveOperation)
        {
            return new Rectangle(GetLeft(), GetTop(), GetDpiX(), GetDpiY());
        }
    }

    /// <summary>
    /// Writes the fields directly instead of through the four setters, so the position record is
    /// updated once after all edges are set.
    /// </summary>
    internal void SetLayerBounds(Rectangle value)
    {
        lock (SyncExclusiveOperation)
        {
            left = value.Left;
            top = value.Top;
            right = value.Right;
            bottom = value.Bottom;
            SetCacheEnabled(true);
            OnPositionChanged();
        }
    }

    internal PsdHeader GetHeader()
    {
        lock (SyncExclusiveOperation)
        {
            return header;
        }
    }

    /// <summary>
    /// Validates the argument before taking the lock. The rasterizer data source, when present,
    /// receives the same header so that its color information stays in step.
    /// </summary>
    internal void SetHeader(PsdHeader value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923665638));
        }

        lock (SyncExclusiveOperation)
        {
            header = value;
            PsdRasterizer rasterizer = GetDataSource() as PsdRasterizer;
            if (rasterizer != null)
            {
                rasterizer.SetColorInfo(value);
            }
        }
    }

    /// <summary>
    /// Combines layer opacity (0..255) with fill opacity (percent). For example, 255 and 50% give
    /// 255 / 255 * 0.5 * 255 = 127.5, truncated to 127.
    /// </summary>
    internal byte GetEffectiveOpacity()
    {
        lock (SyncExclusiveOperation)
        {
            return (byte)(GetLayerOpacity() / 255d * (GetFillOpacity() / 100d) * 255d);
        }
    }

    internal IColorPalette GetLayerPalette()
    {
        lock (SyncExclusiveOperation)
        {
            return layerPalette;
        }
    }

    internal void SetLayerPalette(IColorPalette value)
    {
        lock (SyncExclusiveOperation)
        {
            layerPalette = value;
        }
    }

    /// <summary>
    /// Prefers the stream container's lock object so that layers sharing a container synchronise on
    /// one object.
    /// </summary>
    internal object GetSyncRoot()
    {
        if (DataStreamContainer != null)
        {
            return DataStreamContainer.SyncRoot;
        }

        return syncRoot;
    }

    internal string GetId()
    {
        return id;
    }

    /// <summary>
    /// MemberwiseClone copies field references, so the copy shares the channel and child arrays
    /// with this layer.
    /// </summary>
    public ImageSource ShallowCopy()
    {
        return (ImageSource)MemberwiseClone();
    }

    /// <summary>
    /// Each save overload validates the bounds and name first, so an empty or invalid layer throws
    /// before any bytes are written.
    /// </summary>
    public override void Save3(string filePath, ImageBase saveOptions)
    {
        ValidateBeforeSave();
        base.Save3(filePath, saveOptions);
    }

    public override void Save(string filePath, bool overwrite)
    {
        ValidateBeforeSave();
        base.Save(filePath, overwrite);
    }

    public override void Save4(Stream stream, ImageBase saveOptions, Rectangle boundsRectangle)
    {
        ValidateBeforeSave();
        base.Save4(stream, saveOptions, boundsRectangle);
    }

    public override void Save2(string filePath, ImageBase saveOptions, Rectangle boundsRectangle)
    {
        ValidateBeforeSave();
        base.Save2(filePath, saveOptions, boundsRectangle);
    }

    /// <summary>
    /// Two layers are equal when they have the same runtime type, matching nullness and lengths of
    /// the channel and child arrays, equal bounds and equal display names; array contents are not
    /// compared.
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

        ImageSource other = (ImageSource)obj;
        if (other.channels != null && channels != null && channels.Length != other.channels.Length)
        {
            return false;
        }

        if (other.channels == null && channels != null || other.channels != null && channels == null)
        {
            return false;
        }

        if (other.children != null && children != null && children.Length != other.children.Length)
        {
            return false;
        }

        if (other.children == null && children != null || other.children != null && children == null)
        {
            return false;
        }

        return other.GetBounds().Equals(GetBounds()) && other.GetDisplayName().Equals(GetDisplayName());
    }

    /// <summary>
    /// Uses the same inputs as Equals (bounds, display name and array lengths), so equal layers
    /// hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        Rectangle bounds = GetBounds();
        int hash = bounds.GetHashCode() ^ GetDisplayName().GetHashCode();
        if (channels != null)
        {
            hash ^= channels.Length;
        }

        if (children != null)
        {
            hash ^= children.Length;
        }

        return hash;
    }

    /// <summary>
    /// A null mask is accepted and clears the mask. A non-null mask must have data and non-inverted
    /// edges, and its data length must equal width times height. For example, left 0, right 4, top
    /// 0, bottom 3 requires 12 bytes.
    /// </summary>
    public void ApplyMask(PlotItemBase value)
    {
        if (value != null)
        {
            if (value.GetData() == null)
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923665169));
            }

            if (value.GetRight() < value.GetLeft())
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923665239));
            }

            if (value.GetBottom() < value.GetTop())
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923665311));
            }

            if ((value.GetBottom() - value.GetTop()) * (value.GetRight() - value.GetLeft()) != value.GetData().Length)
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923665319));
            }
        }

        // A BitmapHeader5 mask passes a second check through its own accessors and Bounds() before
        // it is stored.
        BitmapHeader5 userMask = value as BitmapHeader5;
        if (userMask != null)
        {
            if (userMask.Data() == null)
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923664981));
            }

            if (userMask.Right() < userMask.Left())
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923665038));
            }

            if (userMask.Bottom() < userMask.Top())
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923665096));
            }

            Rectangle maskBounds = userMask.Bounds();
            if (maskBounds.Height * maskBounds.Width != userMask.Data().Length)
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923664690));
            }
        }

        // The surface map is rebuilt after the mask is stored, so later rendering sees the new
        // mask.
        SetMask(value);
        TransformableLayer.BuildSurfaceMap(this);
    }

    /// <summary>
    /// Merges this layer onto target. The target's pixels are copied into a temporary buffer, the
    /// target is grown to the union of both bounds, the buffer is copied back at the old offset,
    /// and this layer is then blended on top. For example, own (10,10,20x20) and target (0,0,15x15)
    /// give union (0,0,30x30), copy-back offset (0,0) and source area (10,10,20,20).
    /// </summary>
    public virtual void Render(ImageSource target)
    {
        Rectangle ownBounds = GetLayerBounds();
        Rectangle targetBounds = target.GetLayerBounds();
        Rectangle union = Rectangle.Union(ownBounds, targetBounds);
        PngImage buffer = new PngImage(targetBounds.Width, targetBounds.Height);
        try
        {
            RectangleDrawer copyToBuffer = new RectangleDrawer(target, new OffsetRenderer((ILayoutWriter)buffer));
            TileWriter2.WriteTiles(buffer.GetBounds(), (IBoundsAware)copyToBuffer, (IContentSource)null);
            // ApplyClip reallocates the target's channels as zeros when its bounds change, which
            // is why the buffer copy must be taken first.
            target.ApplyClip(union);

            Point offset = new Point(Math.Abs(targetBounds.Left - union.Left), Math.Abs(targetBounds.Top - union.Top));
            RectangleDrawer copyBack = new RectangleDrawer(buffer, new OffsetRenderer((ILayoutWriter)target, offset));
            TileWriter2.WriteTiles(target.GetBounds(), (IBoundsAware)copyBack, (IContentSource)null);

            Rectangle sourceArea = new Rectangle(GetLeft() - union.Left, GetTop() - union.Top, GetDpiX(), GetDpiY());
            OffsetRenderer targetWriter = new OffsetRenderer((ILayoutWriter)target);
            List<IRegionFiller> fillers = new List<IRegionFiller>();
            fillers.Add((IRegionFiller)new PixelBlender.ChannelCompositor(this));
            // A clipping byte of 1 adds an alpha mask built from the target, so this layer only
            // shows where the target already has content.
            if (clipping == 1)
            {
                fillers.Add((IRegionFiller)new AlphaMask((IBoundsHandler)target, target.GetBounds()));
            }

            fillers.Add((IRegionFiller)new OffsetFiller(new Point(sourceArea.Left, sourceArea.Top)));
            // The blend uses this layer's item type and effective opacity, combining layer and
            // fill opacity.
            ImageBlender blender = new ImageBlender((IRegionFiller)new CompositeRenderer(fillers.ToArray()), sourceArea, GetItemType(), GetEffectiveOpacity(), default(Point), true);
            IRegionFiller[] pipeline = new IRegionFiller[] { blender, targetWriter };
            RectangleDrawer composer = new RectangleDrawer(target, new CompositeRenderer(pipeline));
            TileWriter2.WriteTiles(target.GetBounds(), (IBoundsAware)composer, (IContentSource)null);
        }
        finally
        {
            ((IDisposable)buffer).Dispose();
        }
    }

    /// <summary>
    /// Negative positions throw. The layer grows to fit the image but is capped at the header's
    /// width and height. For example, a 100x50 layer, a 200x200 header, position (80,10) and a
    /// 60x60 image give newRight 140 and newBottom 70.
    /// </summary>
    public void PlaceImage(Point position, RasterCanvas image)
    {
        if (position.X < 0 || position.Y < 0)
        {
            throw new PsdImageException(ResourceStrings2.GetString(-923664859));
        }

        int width = GetDpiX();
        int height = GetDpiY();
        int newRight = position.X + image.GetDpiX() > width
            ? (position.X + image.GetDpiX() > header.GetWidth() ? header.GetWidth() : position.X + image.GetDpiX())
            : width;
        int newBottom = position.Y + image.GetDpiY() > height
            ? (position.Y + image.GetDpiY() > header.GetHeight() ? header.GetHeight() : position.Y + image.GetDpiY())
            : height;
        // A layer with zero width and height has no channels to draw into, so its channels are
        // built from the image's pixels through ChannelFiller, and it is reset to unclipped and
        // fully opaque.
        bool isEmpty = width == 0 && height == 0;
        if (isEmpty)
        {
            SetTop(0);
            SetLeft(0);
            SetBottom(newBottom);
            SetRight(newRight);
            IRegionFiller filler = new ChannelFiller(this);
            image.Draw(new Rectangle(left, top, newRight, newBottom), filler);
            SetClipping(0);
            SetLayerOpacity(255);
            RefreshChannelData();
        }
        else
        {
            if (newBottom > height || newRight > width)
            {
                // An existing layer is resized before drawing so that the draw rectangle lies
                // inside it.
                Resize(newRight, newBottom);
            }

            CommandRecorder recorder = new CommandRecorder(this);
            recorder.DrawImage((CadRasterImage2)image, new Rectangle(position, new Size(newRight - position.X, newBottom - position.Y)));
            SetTop(0);
            SetLeft(0);
            SetBottom(newBottom);
            SetRight(newRight);
            SetCacheEnabled(true);
        }
    }

    internal static ImageSource Create(PsdHeader header, IColorPalette palette, IdRegistry idRegistry)
    {
        return new ImageSource(header, palette, idRegistry);
    }

    /// <summary>
    /// Bytes per row for a pixel depth. For example, 24 bits at width 10 gives 30, 1 and 8 bits
    /// both return the width, and unlisted depths return 0.
    /// </summary>
    internal static int CalculateRowByteCount(int bitsPerPixel, int width)
    {
        switch (bitsPerPixel)
        {
            case 1:
            case 8:
                return width;
            case 16:
                return width * 2;
            case 24:
                return width * 3;
            case 32:
                return width * 4;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Does nothing when there is no PsdLayer child, so it never creates one. GetLayerEffects, by
    /// contrast, would add a default layer.
    /// </summary>
    internal void AttachEffects(PsdImageBlock block)
    {
        PsdLayer layer = GetPsdLayer();
        if (layer == null)
        {
            return;
        }

        GetLayerEffects().Attach(layer, block);
    }

    /// <summary>
    /// Walks the owner's layers from last to first, pushing folder layers and popping one on each
    /// section divider, and stops at this layer. The stack left over is the chain of groups
    /// enclosing it. A group layer pushes itself before the id check, so it appears in its own
    /// list. Without an owner or layer collection the list is empty.
    /// </summary>
    internal List<ImageSource> GetParentGroups()
    {
        List<ImageSource> groups = new List<ImageSource>();
        if (GetOwner() == null || ((PsdImage2)GetOwner()).GetLayerCollection() == null)
        {
            return groups;
        }

        lock (SyncExclusiveOperation)
        {
            ImageSource[] layers = ((PsdImage2)GetOwner()).GetLayerCollection().GetLayers();
            for (int index = layers.Length - 1; index >= 0; index--)
            {
                ImageSource layer = layers[index];
                SerializedRecord section;
                if (layer.TryGetChild<SerializedRecord>(out section))
                {
                    PsdColorMode sectionType = section.GetSource();
                    if (sectionType == PsdColorMode.OpenFolder || sectionType == PsdColorMode.ClosedFolder)
                    {
                        groups.Add(layer);
                    }
                    else if (sectionType == PsdColorMode.BoundingSectionDivider && groups.Count > 0)
                    {
                        groups.RemoveAt(groups.Count - 1);
                    }
                }

                if (layer.GetId() == GetId())
                {
                    break;
                }
            }
        }

        return groups;
    }

    /// <summary>
    /// Uses an `as` cast, so subclasses of T match too, unlike FindChildOfType, which needs the
    /// exact type. Returns false with a null child when none matches.
    /// </summary>
    internal bool TryGetChild<T>(out T child) where T : ChunkDescriptor
    {
        child = default(T);
        if (children != null)
        {
            lock (SyncExclusiveOperation)
            {
                foreach (ChunkDescriptor item in children)
                {
                    child = item as T;
                    if (child != null)
                    {
                        break;
                    }
                }
            }
        }

        return child != null;
    }

    /// <summary>
    /// An override hook that runs on every SetChildren; it does nothing here.
    /// </summary>
    internal virtual void InitializeSource()
    {
    }

    /// <summary>
    /// Returns null when type is not a ChunkDescriptor type. Otherwise it returns the first child
    /// that is an instance of it, subclasses included.
    /// </summary>
    internal ChunkDescriptor FindChild(Type type)
    {
        if (typeof(ChunkDescriptor).IsAssignableFrom(type))
        {
            ChunkDescriptor[] items = GetChildren();
            if (items != null)
            {
                for (int index = 0; index < items.Length; index++)
                {
                    ChunkDescriptor item = items[index];
                    if (type.IsInstanceOfType(item))
                    {
                        return item;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Matches the given number against each child's GetSize() and returns the first hit or null,
    /// without locking.
    /// </summary>
    internal ChunkDescriptor FindChildBySignature(int signature)
    {
        if (children != null)
        {
            foreach (ChunkDescriptor item in children)
            {
                if (item.GetSize() == signature)
                {
                    return item;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Throws when the bounds have a zero bottom or right edge, or when the name contains a given
    /// resource string.
    /// </summary>
    internal void ValidateBeforeSave()
    {
        Rectangle bounds = GetBounds();
        if (bounds.Bottom == 0 || bounds.Right == 0 || (name != null && name.Contains(ResourceStrings2.GetString(-923664895))))
        {
            throw new PsdImageException(ResourceStrings2.GetString(-923664867));
        }
    }

    /// <summary>
    /// Sets the field without the null check and validation that SetName performs.
    /// </summary>
    internal void SetNameInternal(string value)
    {
        name = value;
    }

    internal int GetMaskRowByteCount(int bitsPerPixel)
    {
        return CalculateRowByteCount(bitsPerPixel, mask.GetRight() - mask.GetLeft());
    }

    /// <summary>
    /// Assumes the mask is a BitmapHeader5; any other mask type makes the cast throw.
    /// </summary>
    internal int GetUserMaskRowByteCount(int bitsPerPixel)
    {
        return CalculateRowByteCount(bitsPerPixel, ((BitmapHeader5)mask).Right() - ((BitmapHeader5)mask).Left());
    }

    internal int GetRowByteCount(int bitsPerPixel)
    {
        return CalculateRowByteCount(bitsPerPixel, GetDpiX());
    }

    /// <summary>
    /// Moves all four edges. Only if the bounds actually changed is each channel given zeroed extra
    /// data of the new width times height and the data source detached, so a call with the same
    /// area keeps the pixels.
    /// </summary>
    internal virtual void ApplyClip(Rectangle area)
    {
        Rectangle oldBounds = GetBounds();
        SetTop(area.Top);
        SetLeft(area.Left);
        SetBottom(area.Bottom);
        SetRight(area.Right);
        if (GetBounds() != oldBounds)
        {
            for (int index = 0; index < GetChannels().Length; index++)
            {
                byte[] data = new byte[GetDpiX() * GetDpiY()];
                GetChannels()[index].SetExtraData(data);
            }

            AttachDataSource(null);
        }
    }

    internal int GetRowByteCount()
    {
        return GetRowByteCount(Depth());
    }

    /// <summary>
    /// Copies each channel's current data into its extra data, skipping null entries. The channel
    /// array itself must not be null.
    /// </summary>
    internal void RefreshChannelData()
    {
        foreach (PsdChannelInfo channel in channels)
        {
            if (channel != null)
            {
                channel.SetExtraData(channel.GetData());
            }
        }
    }

    /// <summary>
    /// Fields are written big-endian in the order GetLength counts them: bounds, channel count and
    /// per-channel info, signature, item type, four single bytes, extra-data length, then mask,
    /// blending ranges, padded name and padded children.
    /// </summary>
    internal void WriteRecord(StreamContainer stream, int rowAlignment, int bitsPerChannel)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923664500));
        }

        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(top));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(left));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(bottom));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(right));
        stream.Write(BigEndianConverter.UInt16ToBigEndianBytes(GetChannelCount()));
        if (GetChannelCount() > 0)
        {
            foreach (PsdChannelInfo channel in GetChannels())
            {
                channel.WriteChannelInfo(stream, header.GetVersion());
            }
        }

        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetSignature()));
        stream.Write(BigEndianConverter.UInt32ToBigEndianBytes((uint)GetItemType()));
        stream.WriteByte(GetLayerOpacity());
        stream.WriteByte(GetClipping());
        stream.WriteByte((byte)GetFlags());
        stream.WriteByte(GetFiller());
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetExtraDataLength()));
        if (GetMask() != null)
        {
            GetMask().WriteContent(stream);
        }
        else
        {
            // Four zero bytes stand for an absent mask; blending ranges below do the same.
            stream.Write(new byte[4]);
        }

        if (GetBlendingRanges() != null)
        {
            GetBlendingRanges().WriteTo(stream);
        }
        else
        {
            stream.Write(new byte[4]);
        }

        // Pads the Pascal string's returned length up to a multiple of 4. For example, 6 written
        // bytes get 2 zero bytes.
        int nameLength = PsdStreamHelper.WritePascalString(stream, name);
        if (nameLength % 4 != 0)
        {
            stream.Write(new byte[4 - nameLength % 4]);
        }

        if (GetChildren() != null)
        {
            foreach (ChunkDescriptor child in GetChildren())
            {
                // The padding comes from GetCrc() modulo 4, matching the padding that
                // GetExtraDataLength counts.
                int remainder = child.GetCrc() % 4;
                child.WriteBody(stream, rowAlignment);
                if (remainder != 0)
                {
                    stream.Write(new byte[4 - remainder]);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first PsdImageBlock in the owner's additional info, or null when there is no
    /// owner or no info.
    /// </summary>
    internal PsdImageBlock GetImageBlock()
    {
        PsdImage2 image = (PsdImage2)GetOwner();
        if (image != null && image.GetAdditionalInfo() != null)
        {
            foreach (ChunkDescriptor info in image.GetAdditionalInfo())
            {
                if (info is PsdImageBlock)
                {
                    return (PsdImageBlock)info;
                }
            }
        }

        return null;
    }

    internal virtual void OnPositionChanged()
    {
        UpdatePositionRecord();
    }

    /// <summary>
    /// Top and left stay fixed and the far edges move. For example, top 5 with new height 20 gives
    /// bottom 25.
    /// </summary>
    protected override void NotifyResized(int newWidth, int newHeight)
    {
        bottom = top + newHeight;
        right = left + newWidth;
    }

    /// <summary>
    /// The container is disposed when writing ends; row alignment and bits per channel come from
    /// the options.
    /// </summary>
    protected override void SaveData(Stream stream)
    {
        VerifyNotDisposed();
        using (StreamContainer container = new StreamContainer(stream))
        {
            WriteRecord(container, GetOptions().GetRowAlignment(), GetOptions().GetBitsPerChannel());
        }
    }

    /// <summary>
    /// Disposes the options and any undisposed nested layers exposed by IBinaryPayload children,
    /// then drops the child and channel arrays before base cleanup.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (options != null)
        {
            options.Dispose();
        }

        options = null;
        if (children != null)
        {
            foreach (ChunkDescriptor child in children)
            {
                IBinaryPayload payload = child as IBinaryPayload;
                if (payload != null && payload.GetLayers() != null)
                {
                    foreach (ImageSource layer in payload.GetLayers())
                    {
                        if (layer != null && !layer.Disposed)
                        {
                            layer.Dispose();
                        }
                    }
                }
            }
        }

        children = null;
        channels = null;
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Registers a loader only if no loader of the same runtime type is already registered, so
    /// repeated calls add no duplicates.
    /// </summary>
    private static void RegisterLoaders(IStreamLoader2[] loaders)
    {
        foreach (IStreamLoader2 loader in loaders)
        {
            bool registered = false;
            foreach (IStreamLoader2 existing in CodecRegistry3.GetLoaders())
            {
                if (existing.GetType() == loader.GetType())
                {
                    registered = true;
                    break;
                }
            }

            if (!registered)
            {
                CodecRegistry3.RegisterLoader(loader);
            }
        }
    }

    /// <summary>
    /// Removes the first registered loader whose runtime type matches each given loader.
    /// </summary>
    private static void UnregisterLoaders(IStreamLoader2[] loaders)
    {
        foreach (IStreamLoader2 loader in loaders)
        {
            foreach (IStreamLoader2 existing in CodecRegistry3.GetLoaders())
            {
                if (existing.GetType() == loader.GetType())
                {
                    CodecRegistry3.UnregisterLoader(existing);
                    break;
                }
            }
        }
    }

    private static RasterCanvas LoadCanvas(Stream stream)
    {
        IStreamLoader2[] loaders = new IStreamLoader2[0];
        try
        {
            RegisterLoaders(loaders);
            return (RasterCanvas)CadRasterImage2.Load(stream);
        }
        finally
        {
            UnregisterLoaders(loaders);
        }
    }

    /// <summary>
    /// Builds four channels, red, green and blue with ids 0, 1 and 2, plus an alpha channel with id
    /// -1 the length of red, filled with 255 (fully opaque).
    /// </summary>
    private static PsdChannelInfo[] CreateChannels(byte[] red, byte[] green, byte[] blue)
    {
        PsdChannelInfo[] result = new PsdChannelInfo[] { new PsdChannelInfo(), new PsdChannelInfo(), new PsdChannelInfo(), new PsdChannelInfo() };
        result[0].SetData(red);
        result[1].SetData(green);
        result[2].SetData(blue);
        for (int index = 0; index < result.Length; index++)
        {
            result[index].SetChannelId((short)index);
        }

        PsdChannelInfo alpha = result[3];
        alpha.SetChannelId(-1);
        alpha.SetData(new byte[red.Length]);
        for (int index = 0; index < alpha.GetData().Length; index++)
        {
            alpha.GetData()[index] = 255;
        }

        return result;
    }

    /// <summary>
    /// Re-lays out channel data when the layer size changes, keeping the overlapping top-left area
    /// and zero-filling the rest. For example, 2x2 data [a b; c d] resized to 3x1 becomes [a b 0].
    /// </summary>
    private void ResizeChannels()
    {
        if (channels == null || channels.Length == 0)
        {
            return;
        }

        Size oldSize = channelSize;
        Size newSize = GetSize();
        int newArea = newSize.Width * newSize.Height;
        // Width and height are compared, so a 10x20 layer reshaped to 20x10 is re-laid out row by
        // row although its area is the same.
        if (oldSize.Width == newSize.Width && oldSize.Height == newSize.Height)
        {
            return;
        }

        lock (SyncExclusiveOperation)
        {
            for (int index = 0; index < channels.Length; index++)
            {
                PsdChannelInfo channel = channels[index];
                if (channel == null)
                {
                    continue;
                }

                // Data whose length does not match the old area cannot be re-laid out, so only the
                // new size is recorded and the remaining channels keep their data.
                if (channel.GetData() != null && oldSize.Width * oldSize.Height != channel.GetData().Length)
                {
                    channelSize = newSize;
                    return;
                }

                byte[] oldData = channel.GetData();
                byte[] newData = new byte[newArea];
                if (oldData != null)
                {
                    int copyWidth = oldSize.Width < newSize.Width ? oldSize.Width : newSize.Width;
                    int copyHeight = oldSize.Height < newSize.Height ? oldSize.Height : newSize.Height;
                    for (int x = 0; x < copyWidth; x++)
                    {
                        for (int y = 0; y < copyHeight; y++)
                        {
                            int sourceIndex = y * oldSize.Width + x;
                            if (sourceIndex < oldData.Length)
                            {
                                int targetIndex = y * newSize.Width + x;
                                newData[targetIndex] = oldData[sourceIndex];
                            }
                        }
                    }
                }

                channel.SetData(newData);
            }

            // Extra data is refreshed from the new arrays before the size is recorded.
            RefreshChannelData();
            channelSize = newSize;
        }
    }

    /// <summary>
    /// Replaces the first PsdImageBlock in the owner's additional info with the sender and appends
    /// it at the end. The owner is assumed to be present, since GetOwner() is cast and dereferenced
    /// directly.
    /// </summary>
    private void OnEffectsSettingsChanged(object sender, EventArgs e)
    {
        PsdImage2 image = (PsdImage2)GetOwner();
        List<ChunkDescriptor> infos = new List<ChunkDescriptor>(image.GetAdditionalInfo());
        foreach (ChunkDescriptor info in image.GetAdditionalInfo())
        {
            if (info is PsdImageBlock)
            {
                infos.Remove(info);
                break;
            }
        }

        infos.Add((PsdImageBlock)sender);
        image.SetAdditionalInfo(infos.ToArray());
    }

    private void SetSource(ImageProxy source, PsdImageOptions imageOptions)
    {
        SetDataSource(source);
        options = imageOptions;
        SetPalette(source.GetImage().GetPalette());
    }

    /// <summary>
    /// Builds a new array and passes it to SetChildren, so each add triggers InitializeSource and
    /// effect reattachment.
    /// </summary>
    internal void AddChild(ChunkDescriptor child)
    {
        List<ChunkDescriptor> items = GetChildren() != null ? new List<ChunkDescriptor>(GetChildren()) : new List<ChunkDescriptor>();
        items.Add(child);
        SetChildren(items.ToArray());
    }

    /// <summary>
    /// Requires a non-null child array, since the list is built directly from GetChildren().
    /// </summary>
    internal void RemoveChild(ChunkDescriptor child)
    {
        List<ChunkDescriptor> items = new List<ChunkDescriptor>(GetChildren());
        items.Remove(child);
        SetChildren(items.ToArray());
    }

    private void NotifyLayerChannels()
    {
        PsdLayer layer = GetPsdLayer();
        if (layer != null)
        {
            layer.NotifyChannelsChanged();
        }
    }

    /// <summary>
    /// Writes left and top into the first CoordinatePoint2 child only; without one, nothing is
    /// updated.
    /// </summary>
    private void UpdatePositionRecord()
    {
        if (GetChildren() == null)
        {
            return;
        }

        foreach (ChunkDescriptor child in children)
        {
            if (child is CoordinatePoint2)
            {
                ((CoordinatePoint2)child).SetX(left);
                ((CoordinatePoint2)child).SetY(top);
                return;
            }
        }
    }

    private ColorIndexRecord2 GetColorIndexRecord()
    {
        return (ColorIndexRecord2)FindChildOfType(typeof(ColorIndexRecord2));
    }

    private ChunkCollection GetTimestampRecord()
    {
        return (ChunkCollection)FindChildOfType(typeof(ChunkCollection));
    }

    private SingleByteRecord GetFillOpacityRecord()
    {
        return (SingleByteRecord)FindChildOfType(typeof(SingleByteRecord));
    }

    private TextRecord5 GetTextRecord()
    {
        return (TextRecord5)FindChildOfType(typeof(TextRecord5));
    }

    private PsdLayer GetPsdLayer()
    {
        return (PsdLayer)FindChildOfType(typeof(PsdLayer));
    }

    private SerializedRecord GetSerializedRecord()
    {
        return (SerializedRecord)FindChildOfType(typeof(SerializedRecord));
    }

    /// <summary>
    /// Matches the exact runtime type and skips null entries. Subclasses are not found here.
    /// </summary>
    private ChunkDescriptor FindChildOfType(Type type)
    {
        if (children != null)
        {
            foreach (ChunkDescriptor item in children)
            {
                if (item != null && item.GetType() == type)
                {
                    return item;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Fills a layer's colour channels from a packed-pixel region, used when PlaceImage draws into
    /// an empty layer.
    /// </summary>
    internal sealed class ChannelFiller : IRegionFiller
    {
        private readonly ImageSource owner;

        public ChannelFiller(ImageSource owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Splits each packed int into red, green and blue bytes, so 0x00112233 gives 0x11, 0x22
        /// and 0x33. It then replaces the owner's channels with these three, ids 0 to 2. The pixel
        /// count must not exceed the rectangle's area.
        /// </summary>
        public void FillRegion(Rectangle rectangle, int[] pixels, Point start, Point end)
        {
            if (owner != null)
            {
                PsdChannelInfo[] result = new PsdChannelInfo[] { new PsdChannelInfo(), new PsdChannelInfo(), new PsdChannelInfo() };
                byte[] red = new byte[rectangle.Width * rectangle.Height];
                byte[] green = new byte[rectangle.Width * rectangle.Height];
                byte[] blue = new byte[rectangle.Width * rectangle.Height];
                for (int index = 0; index < pixels.Length; index++)
                {
                    red[index] = (byte)(pixels[index] >> 16);
                    green[index] = (byte)(pixels[index] >> 8);
                    blue[index] = (byte)pixels[index];
                }

                result[0].SetData(red);
                result[1].SetData(green);
                result[2].SetData(blue);
                for (int index = 0; index < result.Length; index++)
                {
                    result[index].SetChannelId((short)index);
                }

                owner.SetChannels(result);
            }
        }
    }
}
