/*
 * Holds one layer of a layered raster image: its bounds, per-channel pixel buffers, blend and
 * opacity bytes, name, and a list of resource blocks. WriteContent serializes these as a fixed
 * big-endian record. Most accessors lock SyncExclusiveOperation. Several properties (opacity
 * percent, timestamp, name, knockout value, history) live in blocks found in resourceBlocks by
 * type or key rather than in fields, and are created on demand through AddBlock. Every change to
 * that list goes through SetResourceBlocks, bounds setters notify OnLayoutChanged, and channel
 * buffers are resized lazily on the next GetChannels. MergeLayerTo and DrawImageAt compose pixels
 * through renderer and sink pipelines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

[MarkedCode]
internal partial class PsdImage : ImageBase3
{
	public PsdImage(Stream stream) : this(LoadRasterImage(stream), true)
	{
	}

	internal PsdImage(ImageSource source, IColorPalette palette) : this(source, palette, null)
	{
	}

	/// <summary>
	/// Most fields are set before SetLoader and SetImageCache receive this. resourceBlocks is set
	/// last, to an empty array rather than null, so SetModifiedTime and SetAuxValue work until
	/// ReleaseManagedResources nulls it.
	/// </summary>
	private PsdImage(ImageSource source, IColorPalette palette, CreateOptions options)
	{
		syncLock = new object();
		instanceId = Guid.NewGuid().ToString();
		// Bit 1 of flags (mask 2) is the hidden bit read by IsVisible and written by SetVisible.
		flagBitIndex = 1;
		needsHistoryRebind = false;
		lastSize = new Size();
		displayName = string.Empty;
		formatSignature = BlendModeValue.Normal;
		sourceStream = source;
		colorPalette = palette;

		SetLoader(new LayoutCallback(this, palette, source));
		SetImageCache(new ImageCache(this, options));

		resourceBlocks = new ColorItem[0];
	}

	public ColorItem[] GetResourceBlocks()
	{
		lock (SyncExclusiveOperation)
		{
			return resourceBlocks;
		}
	}

	/// <summary>
	/// Every resource-block edit funnels here, including AddBlock and RemoveBlock. The hook runs
	/// before the container check, so subclasses see each change. An undo step is recorded only
	/// when the layer belongs to a container, using that container's first HistoryEntry annotation.
	/// </summary>
	public void SetResourceBlocks(ColorItem[] blocks)
	{
		lock (SyncExclusiveOperation)
		{
			resourceBlocks = blocks;
			OnResourceBlocksChanged();
			if (GetContainer() == null) return;
			RecordUndoStep(FindHistoryEntry());
		}
	}

	/// <summary>
	/// Reads the channels field directly, so unlike GetChannels it never triggers a buffer resize.
	/// Any channel with id -1 counts as invalid, and a null array counts as having none invalid.
	/// </summary>
	public override bool HasInvalidChannel()
	{
		lock (SyncExclusiveOperation)
		{
			if (channels == null) return false;

			for (int i = 0; i < channels.Length; i++)
			{
				if (channels[i].GetId() == -1) return true;
			}
			return false;
		}
	}

	public string GetDisplayName()
	{
		lock (SyncExclusiveOperation)
		{
			return displayName;
		}
	}

	/// <summary>
	/// Null is rejected before StringCodec.Validate runs; SetDisplayNameRaw skips both checks.
	/// </summary>
	public void SetDisplayName(string name)
	{
		lock (SyncExclusiveOperation)
		{
			if (name == null)
			{
				throw new ArgumentNullException(StringTable.GetString(-933816392));
			}
			StringCodec.Validate(name);
			displayName = name;
		}
	}

	/// <summary>
	/// Builds the tracker lazily. If no HistoryBlock exists, one is created, enabled and added
	/// through SetResourceBlocks. The tracker is then bound to that block and the container's
	/// HistoryEntry, and OnHistoryEntryChanged is subscribed. Later calls rebind only while
	/// needsHistoryRebind is set and a block exists; if the block is missing, the flag stays set
	/// for the next call. No lock is taken here.
	/// </summary>
	public HistoryTracker GetHistoryTracker()
	{
		if (historyTracker == null)
		{
			HistoryBlock block = FindHistoryBlock();
			if (block == null)
			{
				block = HistoryBlock.Create();
				block.SetEnabled(true);
				AddBlock(block);
			}
			HistoryEntry entry = FindHistoryEntry();
			historyTracker = new HistoryTracker(block, entry);
			historyTracker.AddChangedHandler(new EventHandler<HistoryEventArgs>(OnHistoryEntryChanged));
		}
		else if (needsHistoryRebind)
		{
			HistoryBlock block = FindHistoryBlock();
			if (block != null)
			{
				historyTracker.Rebind(block, FindHistoryEntry());
				needsHistoryRebind = false;
			}
		}
		return historyTracker;
	}

	/// <summary>
	/// Falls back to displayName when no LayerNameInfo block exists. For a LayerGroup, the stored
	/// name is replaced by a fixed string when its adjustment block is a GroupEnd, and otherwise
	/// gets a fixed prefix. Finally, if the name ends with one particular two-character string,
	/// only the last character is dropped.
	/// </summary>
	public string GetFullName()
	{
		lock (SyncExclusiveOperation)
		{
			LayerNameInfo nameInfo = FindLayerNameInfo();
			if (nameInfo == null)
			{
				return displayName;
			}

			string name = nameInfo.GetName();
			if (this is LayerGroup)
			{
				AdjustmentLayer adjustmentLayer = FindAdjustmentLayer();
				if (adjustmentLayer != null && adjustmentLayer.GetAdjustmentType() == AdjustmentType.GroupEnd)
				{
					name = StringTable.GetString(-933816435);
				}
				else
				{
					name = string.Concat(StringTable.GetString(-933816734), nameInfo.GetName());
				}
			}
			if (name.Length > 2 && name.Substring(name.Length - 2, 2).Equals(StringTable.GetString(-934162040)))
			{
				name = name.Substring(0, name.Length - 1);
			}
			return name;
		}
	}

	/// <summary>
	/// Mirrors GetFullName. For a LayerGroup that is not a GroupEnd, a leading prefix is stripped
	/// by removing the first 13 characters; a GroupEnd stores the fixed string whatever value was
	/// passed. displayName receives the adjusted value even when no LayerNameInfo block exists.
	/// </summary>
	public void SetFullName(string value)
	{
		string valueLocal;
		if (value == null)
		{
			throw new ArgumentNullException(StringTable.GetString(-933816754));
		}
		lock (SyncExclusiveOperation)
		{
			valueLocal = value;
			StringCodec.Validate(valueLocal);

			LayerNameInfo nameInfo = FindLayerNameInfo();
			if (nameInfo != null)
			{
				if (this is LayerGroup)
				{
					AdjustmentLayer adjustmentLayer = FindAdjustmentLayer();
					if (adjustmentLayer != null && adjustmentLayer.GetAdjustmentType() == AdjustmentType.GroupEnd)
					{
						valueLocal = StringTable.GetString(-933816435);
					}
					else
					{
						if (valueLocal.StartsWith(StringTable.GetString(-933816734)))
						{
							valueLocal = valueLocal.Substring(13);
						}
					}
				}
				nameInfo.SetName(valueLocal);
			}
			displayName = valueLocal;
		}
	}

	/// <summary>
	/// Derives percent from the opacity block's byte, rounding via Convert.ToInt32: 128 gives
	/// 128/255*100 = 50.2, returned as 50. No block means 100.
	/// </summary>
	public int GetOpacityPercent()
	{
		lock (SyncExclusiveOperation)
		{
			OpacityBlock block = FindOpacityBlock();
			if (block == null)
			{
				return 100;
			}
			return Convert.ToInt32(block.GetValue() / 255d * 100d);
		}
	}

	/// <summary>
	/// Percent is scaled to a byte by truncation: 50 gives 127.5, stored as 127, which
	/// GetOpacityPercent reads back as 50. A block is created only for values below 100, and a
	/// block that ends at 255 is removed, so full opacity is represented by having no block.
	/// </summary>
	public void SetOpacityPercent(int percent)
	{
		lock (SyncExclusiveOperation)
		{
			if (percent < 0 || percent > 100)
			{
				throw new ColorModeException(StringTable.GetString(-933816765));
			}
			OpacityBlock block = FindOpacityBlock();
			if (block == null)
			{
				if (percent == 100)
				{
					return;
				}
				block = new OpacityBlock();
				AddBlock(block);
			}
			block.SetValue((byte)(percent / 100d * 255d));
			if (block.GetValue() == 255)
			{
				RemoveBlock(block);
			}
		}
	}

	/// <summary>
	/// Without a timestamp block, the Unix epoch in UTC is returned.
	/// </summary>
	public DateTime GetModifiedTime()
	{
		TimestampBlock block = FindTimestampBlock();
		if (block != null)
		{
			return block.GetTime();
		}
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	}

	/// <summary>
	/// Does nothing once resourceBlocks is null; otherwise creates the timestamp block on first
	/// use.
	/// </summary>
	public void SetModifiedTime(DateTime time)
	{
		if (resourceBlocks == null) return;

		TimestampBlock block = FindTimestampBlock();
		if (block == null)
		{
			block = new TimestampBlock();
			block.SetTime(time);
			AddBlock(block);
		}
		block.SetTime(time);
	}

	public DescriptorKind GetAuxValue()
	{
		DescriptorBlock block = FindDescriptorBlock();
		if (block != null)
		{
			return block.GetValue();
		}
		return default(DescriptorKind);
	}

	/// <summary>
	/// Uses the same create-on-demand pattern as SetModifiedTime; GetAuxValue returns the enum
	/// default when no descriptor block exists.
	/// </summary>
	public void SetAuxValue(DescriptorKind value)
	{
		if (resourceBlocks == null) return;

		DescriptorBlock block = FindDescriptorBlock();
		if (block == null)
		{
			block = new DescriptorBlock();
			AddBlock(block);
		}
		block.SetValue(value);
	}

	public int GetTop()
	{
		lock (SyncExclusiveOperation)
		{
			return top;
		}
	}

	/// <summary>
	/// Top and left also reach the PositionBlock through RefreshPreview. SetBottom and SetRight
	/// skip that step because the position block only receives left and top.
	/// </summary>
	public void SetTop(int value)
	{
		lock (SyncExclusiveOperation)
		{
			top = value;
			OnLayoutChanged(true);
			RefreshPreview();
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
			OnLayoutChanged(true);
			RefreshPreview();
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
			OnLayoutChanged(true);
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
			OnLayoutChanged(true);
		}
	}

	/// <summary>
	/// Goes through GetChannels, so counting can resize channel buffers. The count is cast to
	/// ushort for the 16-bit field that WriteContent writes.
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
	/// Each read first runs ResizeChannels, which re-lays out the buffers when the layer size
	/// differs from the last recorded one.
	/// </summary>
	public Channel[] GetChannels()
	{
		lock (SyncExclusiveOperation)
		{
			ResizeChannels();
			return channels;
		}
	}

	/// <summary>
	/// Does not touch lastSize, so the next GetChannels compares the new buffers against the
	/// previously recorded size.
	/// </summary>
	public void SetChannels(Channel[] value)
	{
		lock (SyncExclusiveOperation)
		{
			channels = value;
			OnLayoutChanged(true);
		}
	}

	/// <summary>
	/// Returns a fixed value, written before the blend signature in WriteContent.
	/// </summary>
	public int GetFormatVersion()
	{
		lock (SyncExclusiveOperation)
		{
			return 943868237;
		}
	}

	public virtual BlendModeValue GetFormatSignature()
	{
		lock (SyncExclusiveOperation)
		{
			return formatSignature;
		}
	}

	public virtual void SetFormatSignature(BlendModeValue value)
	{
		lock (SyncExclusiveOperation)
		{
			formatSignature = value;
		}
	}

	public byte GetOpacity()
	{
		lock (SyncExclusiveOperation)
		{
			return opacity;
		}
	}

	public void SetOpacity(byte value)
	{
		lock (SyncExclusiveOperation)
		{
			opacity = value;
		}
	}

	public byte GetSampleMode()
	{
		lock (SyncExclusiveOperation)
		{
			return sampleMode;
		}
	}

	public void SetSampleMode(byte value)
	{
		lock (SyncExclusiveOperation)
		{
			sampleMode = value;
		}
	}

	/// <summary>
	/// flags is stored as a byte and exposed as ChannelDepth, so SetFlags keeps only the low 8
	/// bits.
	/// </summary>
	public ChannelDepth GetFlags()
	{
		lock (SyncExclusiveOperation)
		{
			return (ChannelDepth)flags;
		}
	}

	public void SetFlags(ChannelDepth value)
	{
		lock (SyncExclusiveOperation)
		{
			flags = (byte)value;
		}
	}

	public byte GetExtraFlag()
	{
		lock (SyncExclusiveOperation)
		{
			return extraFlag;
		}
	}

	public void SetExtraFlag(byte value)
	{
		lock (SyncExclusiveOperation)
		{
			extraFlag = value;
		}
	}

	/// <summary>
	/// The 34 matches WriteContent's fixed bytes: 16 for the edges, 2 for the count, 4 each for
	/// version, signature and section length, and 4 single bytes. Each channel adds its length plus
	/// 6, plus 4 more when the color mode is 2. Three 100-byte channels in another mode give 34 +
	/// 318 = 352 plus the section. UpdateHistoryBlock runs before the section is measured.
	/// </summary>
	public int GetTotalByteLength()
	{
		lock (SyncExclusiveOperation)
		{
			int size = 0;
			if (GetChannelCount() > 0)
			{
				foreach (Channel channel in channels)
				{
					size += channel.GetLength() + 6;
					if (sourceStream.GetColorMode() == 2)
					{
						size += 4;
					}
				}
			}

			UpdateHistoryBlock();

			int result = 34 + size + GetSectionLength();

			return result;
		}
	}

	/// <summary>
	/// Starts at 9, then adds the image data and metadata sizes. The display name's byte count is
	/// padded so that count plus one is a multiple of 4 (5 becomes 7). Each resource block adds its
	/// length, its mode-dependent padding, and alignment to 4 (a 10-byte block adds 2).
	/// </summary>
	public int GetSectionLength()
	{
		lock (SyncExclusiveOperation)
		{
			int extraDataSize = 9;

			if (GetImageData() != null)
			{
				extraDataSize += GetImageData().GetSize();
			}

			if (GetMetadata() != null)
			{
				extraDataSize += GetMetadata().GetSize();
			}

			if (GetDisplayName() != null)
			{
				int num = TextEncodings.GetEncoding(StringTable.GetString(-934195825)).GetByteCount(GetDisplayName());

				if ((num + 1) % 4 != 0)
				{
					num += 4 - (num + 1) % 4;
				}
				extraDataSize += num;
			}

			if (GetResourceBlocks() != null)
			{
				foreach (ColorItem item in GetResourceBlocks())
				{
					extraDataSize += item.GetLength() + item.GetPadding(sourceStream.GetColorMode());
					if ((item.GetLength() % 4) != 0)
					{
						extraDataSize += 4 - (item.GetLength() % 4);
					}
				}
			}

			return extraDataSize;
		}
	}

	public ColorUtil GetImageData()
	{
		lock (SyncExclusiveOperation)
		{
			return imageData;
		}
	}

	public void SetImageData(ColorUtil value)
	{
		lock (SyncExclusiveOperation)
		{
			imageData = value;
		}
	}

	public MetadataBlock GetMetadata()
	{
		lock (SyncExclusiveOperation)
		{
			return metadata;
		}
	}

	public void SetMetadata(MetadataBlock value)
	{
		lock (SyncExclusiveOperation)
		{
			metadata = value;
		}
	}

	public override int GetDataSize()
	{
		lock (SyncExclusiveOperation)
		{
			VerifyNotDisposed();
			return GetDataContainer().GetBlockSize();
		}
	}

	/// <summary>
	/// Height and width come from the edges, so top 10 and bottom 40 give 30; negative results are
	/// not checked.
	/// </summary>
	public override int GetHeight()
	{
		lock (SyncExclusiveOperation)
		{
			return bottom - top;
		}
	}

	public override int GetWidth()
	{
		lock (SyncExclusiveOperation)
		{
			return right - left;
		}
	}

	public DataContainer GetDataContainer()
	{
		lock (SyncExclusiveOperation)
		{
			return dataContainer;
		}
	}

	/// <summary>
	/// With flagBitIndex 1 the mask is 2, so flags 0x02 reads as hidden, and 0x00 or 0x01 as
	/// visible.
	/// </summary>
	public bool IsVisible()
	{
		lock (SyncExclusiveOperation)
		{
			return (flags & 1 << flagBitIndex) == 0;
		}
	}

	public void SetVisible(bool visible)
	{
		lock (SyncExclusiveOperation)
		{
			byte flag = (byte)(1 << flagBitIndex);

			if (!visible)
			{
				flags |= flag;
			}
			else
			{
				flags &= (byte)~flag;
			}
		}
	}

	/// <summary>
	/// Returns false as soon as any layer from CollectNestedImages is not visible, and true
	/// otherwise, including for an empty list.
	/// </summary>
	public virtual bool IsGroupHidden()
	{
		List<PsdImage> groups = CollectNestedImages();
		foreach (PsdImage group in groups)
		{
			if (!group.IsVisible())
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// The knockout block is found by numeric key rather than by type, then cast to KnockoutBlock.
	/// </summary>
	public KnockoutMode GetVectorMask()
	{
		ColorItem information = GetBlockByKey(1819504742);
		if (information != null)
		{
			return ((KnockoutBlock)information).GetValue();
		}

		return default(KnockoutMode);
	}

	/// <summary>
	/// Has no effect when no such block exists. Otherwise TransparencyLocked is cleared in both
	/// branches. HasExtendedInfo is set for a non-default value and cleared for the default.
	/// </summary>
	public void SetVectorMask(KnockoutMode value)
	{
		KnockoutMode knockout = value;
		ColorItem information = GetBlockByKey(1819504742);
		if (information != null)
		{
			((KnockoutBlock)information).SetValue(value);
			if (knockout == default(KnockoutMode))
			{
				SetFlags(GetFlags() & ~ChannelDepth.HasExtendedInfo);
				SetFlags(GetFlags() & ~ChannelDepth.TransparencyLocked);
			}
			else
			{
				SetFlags(GetFlags() | ChannelDepth.HasExtendedInfo);
				SetFlags(GetFlags() & ~ChannelDepth.TransparencyLocked);
			}
		}
	}

	internal Rectangle GetBounds()
	{
		lock (SyncExclusiveOperation)
		{
			return new Rectangle(GetLeft(), GetTop(), GetWidth(), GetHeight());
		}
	}

	/// <summary>
	/// Assigns all four edges before a single OnLayoutChanged, whereas ApplyBounds goes through
	/// each setter. Rectangle Right and Bottom are the far edges, consistent with GetWidth
	/// subtracting left from right.
	/// </summary>
	internal void SetBounds(Rectangle value)
	{
		lock (SyncExclusiveOperation)
		{
			left = value.Left;
			top = value.Top;
			right = value.Right;
			bottom = value.Bottom;
			OnLayoutChanged(true);
			RefreshPreview();
		}
	}

	internal ImageSource GetSourceStream()
	{
		lock (SyncExclusiveOperation)
		{
			return sourceStream;
		}
	}

	/// <summary>
	/// The loader holds its own source reference, so it is updated too when it is a LayoutCallback.
	/// </summary>
	internal void SetSourceStream(ImageSource value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(StringTable.GetString(-933816827));
		}
		lock (SyncExclusiveOperation)
		{
			sourceStream = value;
			LayoutCallback callback = GetLoader() as LayoutCallback;
			if (callback != null)
			{
				callback.SetSource(value);
			}
		}
	}

	/// <summary>
	/// Combines the layer opacity byte with the opacity-block percent, truncating: opacity 200 at
	/// 50 percent gives 200/255*0.5*255 = 100.
	/// </summary>
	internal byte GetEffectiveOpacity()
	{
		lock (SyncExclusiveOperation)
		{
			return (byte)(GetOpacity() / 255d * (GetOpacityPercent() / 100d) * 255d);
		}
	}

	internal IColorPalette GetColorPalette()
	{
		lock (SyncExclusiveOperation)
		{
			return colorPalette;
		}
	}

	internal void SetColorPalette(IColorPalette value)
	{
		lock (SyncExclusiveOperation)
		{
			colorPalette = value;
		}
	}

	/// <summary>
	/// Uses the data stream container's sync root when there is one, and the per-instance syncLock
	/// otherwise.
	/// </summary>
	internal object GetSyncRoot()
	{
		return DataStreamContainer != null ? DataStreamContainer.SyncRoot : syncLock;
	}

	/// <summary>
	/// CollectNestedImages compares these ids to locate this layer in the container's list.
	/// </summary>
	internal string GetInstanceId()
	{
		return instanceId;
	}

	/// <summary>
	/// MemberwiseClone is shallow: channels, resourceBlocks, the data container and the instance id
	/// are shared with the original.
	/// </summary>
	public PsdImage Clone()
	{
		var memberwiseClone = (PsdImage)MemberwiseClone();
		return memberwiseClone;
	}

	/// <summary>
	/// Each save overload runs EnsureValid first, so a layer with a zero right or bottom edge, or a
	/// name containing a certain string, throws before the base save starts.
	/// </summary>
	public override void SaveAs(string streamPath, ParentFrame options)
	{
		EnsureValid();
		base.SaveAs(streamPath, options);
	}

	public override void Save(string streamPath, bool overWrite)
	{
		EnsureValid();
		base.Save(streamPath, overWrite);
	}

	public override void SaveAs(Stream stream, ParentFrame options, Rectangle boundsInLayer)
	{
		EnsureValid();
		base.SaveAs(stream, options, boundsInLayer);
	}

	public override void SaveAs(string streamPath, ParentFrame options, Rectangle boundsInLayer)
	{
		EnsureValid();
		base.SaveAs(streamPath, options, boundsInLayer);
	}

	/// <summary>
	/// Equal means the same runtime type, matching nullness and lengths of channels and
	/// resourceBlocks, equal image bounds and equal full names; array elements are not compared.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null) return false;

		if (GetType() != obj.GetType()) return false;

		PsdImage layer = (PsdImage)obj;

		if (layer.channels != null &&
			channels != null &&
			!(channels.Length == layer.channels.Length))
			return false;

		if ((layer.channels == null && channels != null) ||
			(layer.channels != null && channels == null))
			return false;

		if (layer.resourceBlocks != null &&
			resourceBlocks != null &&
			!(resourceBlocks.Length == layer.resourceBlocks.Length))
			return false;

		if ((layer.resourceBlocks == null && resourceBlocks != null) ||
			(layer.resourceBlocks != null && resourceBlocks == null))
			return false;

		Rectangle bounds = layer.GetImageBounds();
		return bounds.Equals(GetImageBounds()) && layer.GetFullName().Equals(GetFullName());
	}

	/// <summary>
	/// XORs the bounds and full-name hashes with the hashes of the array references.
	/// </summary>
	public override int GetHashCode()
	{
		int hashCode = GetImageBounds().GetHashCode() ^ GetFullName().GetHashCode();

		if (channels != null)
			hashCode ^= channels.GetHashCode();

		if (resourceBlocks != null)
			hashCode ^= resourceBlocks.GetHashCode();

		int result = hashCode;
		return result;
	}

	/// <summary>
	/// Requires a pixel buffer, ordered edges, and a length equal to the area: top 0, bottom 2,
	/// left 0, right 3 needs 6 bytes. A UnicodeTextCommands value gets the same checks on its text
	/// bounds. Null passes every check and clears the image data; the cache is invalidated either
	/// way.
	/// </summary>
	public void ValidateAndSetImageData(ColorUtil data)
	{
		if (data != null)
		{
			if (data.GetData() == null)
			{
				throw new PsdImageException(StringTable.GetString(-933816802));
			}

			if (data.GetRight() < data.GetLeft())
			{
				throw new PsdImageException(StringTable.GetString(-933816620));
			}

			if (data.GetBottom() < data.GetTop())
			{
				throw new PsdImageException(StringTable.GetString(-933816676));
			}

			if ((data.GetBottom() - data.GetTop()) * (data.GetRight() - data.GetLeft()) != data.GetData().Length)
			{
				throw new PsdImageException(StringTable.GetString(-933817020));
			}
		}

		UnicodeTextCommands textRegionsInstruction = data as UnicodeTextCommands;
		if (textRegionsInstruction != null)
		{
			if (textRegionsInstruction.GetTextData() == null)
			{
				throw new PsdImageException(StringTable.GetString(-933816870));
			}

			if (textRegionsInstruction.GetTextRight() < textRegionsInstruction.GetTextLeft())
			{
				throw new PsdImageException(StringTable.GetString(-933817235));
			}

			if (textRegionsInstruction.GetTextBottom() < textRegionsInstruction.GetTextTop())
			{
				throw new PsdImageException(StringTable.GetString(-933817305));
			}

			if (textRegionsInstruction.GetTextBounds().Height * textRegionsInstruction.GetTextBounds().Width != textRegionsInstruction.GetTextData().Length)
			{
				throw new PsdImageException(StringTable.GetString(-933817095));
			}
		}

		SetImageData(data);
		ImageCache.Invalidate(this);
	}

	/// <summary>
	/// First copies the target's pixels into a temporary buffer of its size. It then grows the
	/// target to the union of both bounds with ApplyBounds, which zeroes its channels, and writes
	/// the buffer back at the old position inside the union. Finally this layer is rendered over
	/// the target with its blend signature and effective opacity, offset relative to the union;
	/// sample mode 1 also clips to the target bounds.
	/// </summary>
	public virtual void MergeLayerTo(PsdImage target)
	{
		Rectangle ownBounds = GetBounds();
		Rectangle targetBounds = target.GetBounds();
		Rectangle unionBounds = Rectangle.Union(ownBounds, targetBounds);
		using (PngImage buffer = new PngImage(targetBounds.Width, targetBounds.Height))
		{
			CompositeRenderer copyToBuffer = new CompositeRenderer(target, new PixelWriter(buffer));
			ImageRenderer3.Render(buffer.GetImageBounds(), copyToBuffer, null);
			target.ApplyBounds(unionBounds);

			// Gives the old target's position inside the union: a target at (5,5) and this layer
			// at (0,0) give a union at (0,0) and an offset of (5,5).
			Point offset = new Point(Math.Abs(targetBounds.Left - unionBounds.Left), Math.Abs(targetBounds.Top - unionBounds.Top));
			CompositeRenderer copyBack = new CompositeRenderer(buffer, new PixelWriter(target, offset));
			ImageRenderer3.Render(target.GetImageBounds(), copyBack, null);

			Rectangle layerArea = new Rectangle(GetLeft() - unionBounds.Left, GetTop() - unionBounds.Top, GetWidth(), GetHeight());
			PixelWriter targetWriter = new PixelWriter(target);
			List<IPixelSink> sinks = new List<IPixelSink>();
			sinks.Add(new RenderKit.MaskedTileSource(this));
			if (sampleMode == 1)
			{
				sinks.Add(new ClippingSink(target, target.GetImageBounds()));
			}
			sinks.Add(new OffsetSink(new Point(layerArea.Left, layerArea.Top)));
			ImageSequence sequence = new ImageSequence(sinks.ToArray());
			ImageLayerRenderer layerRenderer = new ImageLayerRenderer(sequence, layerArea, GetFormatSignature(), GetEffectiveOpacity(), default(Point), true);
			IPixelSink[] pipeline = new IPixelSink[] { layerRenderer, targetWriter };
			CompositeRenderer compose = new CompositeRenderer(target, new ImageSequence(pipeline));
			ImageRenderer3.Render(target.GetImageBounds(), compose, null);
		}
	}

	/// <summary>
	/// A grown dimension is capped by the source size, and an unchanged one keeps the current size.
	/// For width 100, source width 300 and X 50, an image width of 80 gives 130, and 400 gives 300.
	/// A 0x0 layer is filled from scratch through ChannelFiller; otherwise it is resized if needed
	/// and the image copied in. Both paths move the origin to (0,0).
	/// </summary>
	public void DrawImageAt(Point destPt, RasterImage image)
	{
		if (destPt.X < 0 || destPt.Y < 0)
		{
			throw new PsdImageException(StringTable.GetString(-933815488));
		}
		int maxWidth = GetWidth();
		int maxHeight = GetHeight();
		int width = destPt.X + image.GetWidth() > maxWidth ? (destPt.X + image.GetWidth() > sourceStream.GetWidth() ? sourceStream.GetWidth() : destPt.X + image.GetWidth()) : maxWidth;
		int height = destPt.Y + image.GetHeight() > maxHeight ? (destPt.Y + image.GetHeight() > sourceStream.GetHeight() ? sourceStream.GetHeight() : destPt.Y + image.GetHeight()) : maxHeight;
		bool flag = maxWidth == 0 && maxHeight == 0;
		if (flag)
		{
			SetTop(0);
			SetLeft(0);
			SetBottom(height);
			SetRight(width);

			IPixelSink filler = new ChannelFiller(this);
			image.LoadPixels(new Rectangle(left, top, width, height), filler);

			SetSampleMode(0);
			SetOpacity(255);
			RestoreChannelDefaults();
		}
		else
		{
			if (height > maxHeight || width > maxWidth)
			{
				Resize(width, height);
			}
			ImageCopier copier = new ImageCopier(this);
			copier.Copy(image, new Rectangle(destPt, new Size(width - destPt.X, height - destPt.Y)));

			SetTop(0);
			SetLeft(0);
			SetBottom(height);
			SetRight(width);
			OnLayoutChanged(true);
		}
	}

	internal static PsdImage Create(ImageSource source, IColorPalette palette, CreateOptions options)
	{
		PsdImage result = new PsdImage(source, palette, options);
		return result;
	}

	/// <summary>
	/// Depths 1 and 8 use one byte per pixel; 16, 24 and 32 use 2, 3 and 4. Width 10 at depth 24
	/// gives 30. Any other depth gives 0.
	/// </summary>
	internal static int GetBytesPerRow(int bitDepth, int width)
	{
		int size = 0;
		int depth = bitDepth;

		switch (depth)
		{
			case 1:
			case 8:
				size = width;
				break;
			case 16:
				size = (width * 2);
				break;
			case 24:
				size = (width * 3);
				break;
			case 32:
				size = (width * 4);
				break;
		}

		int result = size;

		return result;
	}

	/// <summary>
	/// Returns when there is no history block; otherwise binds the tracker, created on demand, to
	/// the block and the given entry.
	/// </summary>
	internal void RecordUndoStep(HistoryEntry entry)
	{
		HistoryBlock block = FindHistoryBlock();
		if (block == null) return;

		GetHistoryTracker().Rebind(block, entry);
	}

	/// <summary>
	/// Walks the container's layer list from the last index down to this layer. Each open or closed
	/// folder divider is pushed, and each GroupEnd pops the latest one. What remains when this
	/// layer is reached are the dividers not yet closed. Without a container or layer list, the
	/// result is empty.
	/// </summary>
	internal List<PsdImage> CollectNestedImages()
	{
		List<PsdImage> walls = new List<PsdImage>();
		if (GetContainer() == null || ((PsdImage4)GetContainer()).GetLayerList() == null)
		{
			return walls;
		}
		lock (SyncExclusiveOperation)
		{
			PsdImage[] layers = ((PsdImage4)GetContainer()).GetLayerList().GetItems();
			for (int i = layers.Length - 1; i >= 0; i--)
			{
				PsdImage layerLocal = layers[i];
				AdjustmentLayer adjustmentLayerRes;
				if (layerLocal.TryFindBlock(out adjustmentLayerRes)
					&& (adjustmentLayerRes.GetAdjustmentType() == AdjustmentType.GroupEnd
						|| adjustmentLayerRes.GetAdjustmentType() == AdjustmentType.OpenFolder
						|| adjustmentLayerRes.GetAdjustmentType() == AdjustmentType.ClosedFolder))
				{
					var isSectionDivider =
						adjustmentLayerRes.GetAdjustmentType() == AdjustmentType.OpenFolder
						|| adjustmentLayerRes.GetAdjustmentType() == AdjustmentType.ClosedFolder;
					if (isSectionDivider)
					{
						walls.Add(layerLocal);
					}
					else
					{
						if (walls.Count > 0)
							walls.RemoveAt(walls.Count - 1);
					}
				}
				// The stop check follows the push, so a divider layer includes itself in the
				// result.
				if (layerLocal.GetInstanceId() == GetInstanceId())
				{
					break;
				}
			}
		}
		return walls;
	}

	/// <summary>
	/// Matches with as T, so subclasses count, and returns the first match. FindBlockByType instead
	/// requires the exact runtime type.
	/// </summary>
	internal bool TryFindBlock<T>(out T foundResource) where T : ColorItem
	{
		foundResource = default(T);
		if (this.resourceBlocks != null)
		{
			lock (SyncExclusiveOperation)
			{
				foreach (var item in this.resourceBlocks)
				{
					foundResource = item as T;
					if (foundResource != null)
						break;
				}
			}
		}
		return foundResource != null;
	}

	internal virtual void OnResourceBlocksChanged()
	{
	}

	/// <summary>
	/// Accepts only ColorItem types and also matches subclass instances; null entries never match.
	/// </summary>
	internal ColorItem GetBlockOfType(Type type)
	{
		if (typeof(ColorItem).IsAssignableFrom(type))
		{
			var blocks = GetResourceBlocks();
			if (blocks != null)
			{
				for (int i = 0; i < blocks.Length; i++)
				{
					ColorItem info = blocks[i];
					if (type.IsInstanceOfType(info))
						return info;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first block whose key matches; no lock is taken.
	/// </summary>
	internal ColorItem GetBlockByKey(int key)
	{
		if (resourceBlocks != null)
		{
			foreach (ColorItem info in resourceBlocks)
			{
				if (info.GetKey() == key)
					return info;
			}
		}
		return null;
	}

	internal void EnsureValid()
	{
		Rectangle bounds = GetImageBounds();
		if ((bounds.Bottom == 0) || (bounds.Right == 0) || (displayName.Contains(StringTable.GetString(-933815492))))
		{
			throw new PsdImageException(StringTable.GetString(-933815544));
		}
	}

	internal void SetDisplayNameRaw(string name)
	{
		displayName = name;
	}

	internal int ComputeStrideFromLayerHeight(int size)
	{
		int result = PsdImage.GetBytesPerRow(size, imageData.GetRight() - imageData.GetLeft());
		return result;
	}

	internal int ComputeStrideFromLayerWidth(int size)
	{
		UnicodeTextCommands textData = (UnicodeTextCommands)imageData;
		int result = PsdImage.GetBytesPerRow(size, textData.GetTextRight() - textData.GetTextLeft());
		return result;
	}

	internal int ComputeStrideForWidth(int size)
	{
		int result = PsdImage.GetBytesPerRow(size, GetWidth());
		return result;
	}

	/// <summary>
	/// Goes through the four setters. Only if the bounds actually changed does every channel get a
	/// zero-filled buffer of the new area and the cached data get cleared, so old pixels are
	/// discarded rather than moved.
	/// </summary>
	internal virtual void ApplyBounds(Rectangle layerBound)
	{
		Rectangle oldBounds = GetImageBounds();

		SetTop(layerBound.Top);
		SetLeft(layerBound.Left);
		SetBottom(layerBound.Bottom);
		SetRight(layerBound.Right);

		if (GetImageBounds() != oldBounds)
		{
			int index = 0;
			while (index < GetChannels().Length)
			{
				byte[] newData = new byte[GetWidth() * GetHeight()];
				GetChannels()[index++].ReplaceData(newData);
			}
			SetCachedData(null);
		}
	}

	/// <summary>
	/// Passes the data container's block size as the depth argument, so the result is nonzero only
	/// when that size is 1, 8, 16, 24 or 32.
	/// </summary>
	internal int GetStride()
	{
		int result = ComputeStrideForWidth(GetDataSize());
		return result;
	}

	/// <summary>
	/// Feeds each non-null channel its own current buffer back through ReplaceData; channels itself
	/// must not be null here.
	/// </summary>
	internal void RestoreChannelDefaults()
	{
		foreach (var chunk in channels)
		{
			if (chunk != null)
			{
				chunk.ReplaceData(chunk.GetData());
			}
		}
	}

	/// <summary>
	/// Writes in a fixed order: the four edges as big-endian int32 (top, left, bottom, right), the
	/// channel count, each channel, version, blend signature, four single bytes, and the section
	/// length, followed by that section. The order and padding must stay in step with
	/// GetSectionLength and GetTotalByteLength.
	/// </summary>
	internal void WriteContent(StreamContainer sc, int raw_xmp_length, int block_size)
	{
		if (sc == null)
		{
			throw new ArgumentNullException(StringTable.GetString(-933815365));
		}

		sc.Write(ByteConverter.Int32ToBigEndian(top));
		sc.Write(ByteConverter.Int32ToBigEndian(left));
		sc.Write(ByteConverter.Int32ToBigEndian(bottom));
		sc.Write(ByteConverter.Int32ToBigEndian(right));
		sc.Write(ByteConverter.UInt16ToBigEndian(GetChannelCount()));

		if (GetChannelCount() > 0)
		{
			foreach (var chunk in GetChannels())
			{
				chunk.Save(sc, sourceStream.GetColorMode());
			}
		}

		sc.Write(ByteConverter.Int32ToBigEndian(GetFormatVersion()));
		sc.Write(ByteConverter.UInt32ToBigEndian((uint)GetFormatSignature()));
		sc.WriteByte(GetOpacity());
		sc.WriteByte(GetSampleMode());
		sc.WriteByte((byte)GetFlags());
		sc.WriteByte(GetExtraFlag());
		sc.Write(ByteConverter.Int32ToBigEndian(GetSectionLength()));

		// ExtraData
		if (GetImageData() != null)
		{
			GetImageData().Save(sc);
		}
		else
		{
			// Missing image data or metadata is written as four zero bytes.
			sc.Write(new byte[4]);
		}

		if (GetMetadata() != null)
		{
			GetMetadata().Save(sc);
		}
		else
		{
			sc.Write(new byte[4]);
		}
		// The name is padded to a multiple of 4 bytes, using the count that StringCodec.WriteName
		// returns.
		int length = StringCodec.WriteName(sc, displayName);

		if ((length % 4) != 0)
		{
			sc.Write(new byte[(4 - (length % 4))]);
		}
		if (GetResourceBlocks() != null)
		{
			foreach (ColorItem info in GetResourceBlocks())
			{
				// Padding is computed from the length before Save, matching GetSectionLength's
				// alignment to 4.
				int padding = info.GetLength() % 4;
				info.Save(sc, raw_xmp_length);
				if (padding != 0)
				{
					sc.Write(new byte[(4 - padding)]);
				}
			}
		}
	}

	/// <summary>
	/// Returns the first HistoryEntry among the container's annotations, or null outside a
	/// container.
	/// </summary>
	internal HistoryEntry FindHistoryEntry()
	{
		PsdImage4 container = (PsdImage4)GetContainer();
		if (container != null && container.GetAnnotations() != null)
		{
			foreach (ColorItem block in container.GetAnnotations())
			{
				if (block is HistoryEntry)
				{
					return (HistoryEntry)block;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// This virtual hook's base version copies left and top into the first PositionBlock.
	/// </summary>
	internal virtual void RefreshPreview()
	{
		UpdatePositionBlock();
	}

	/// <summary>
	/// Keeps the top-left corner and moves the far edges: top 5 and height 10 give bottom 15.
	/// </summary>
	protected override void UpdateDimensions(int width, int height)
	{
		bottom = top + height;
		right = left + width;
	}

	/// <summary>
	/// Wraps the stream for big-endian writing and passes the data container's raw length on to
	/// each resource block's Save.
	/// </summary>
	protected override void SaveData(Stream stream)
	{
		VerifyNotDisposed();
		using (StreamContainer container = new StreamContainer(stream))
		{
			WriteContent(container, GetDataContainer().GetRawLength(), GetDataContainer().GetBlockSize());
		}
	}

	/// <summary>
	/// Disposes the data container and every undisposed layer held by LayerContainerBlock
	/// resources, then drops the block and channel arrays before the base release.
	/// </summary>
	protected override void ReleaseManagedResources()
	{
		if (dataContainer != null)
		{
			dataContainer.Dispose();
		}
		dataContainer = null;

		if (resourceBlocks != null)
		{
			foreach (ColorItem block in resourceBlocks)
			{
				LayerContainerBlock nested = block as LayerContainerBlock;
				if (nested != null && nested.GetLayers() != null)
				{
					foreach (PsdImage layer in nested.GetLayers())
					{
						if (layer != null && !layer.Disposed)
						{
							layer.Dispose();
						}
					}
				}
			}
		}
		resourceBlocks = null;
		channels = null;
		base.ReleaseManagedResources();
	}

	/// <summary>
	/// Registers a handler only if no handler of the same runtime type is already registered.
	/// </summary>
	private static void RegisterCodecs(CodecHandler[] handlers)
	{
		foreach (CodecHandler handler in handlers)
		{
			bool registered = false;
			foreach (CodecHandler existing in CodecRegistry.GetHandlers())
			{
				if (existing.GetType() == handler.GetType())
				{
					registered = true;
					break;
				}
			}
			if (!registered)
			{
				CodecRegistry.Register(handler);
			}
		}
	}

	/// <summary>
	/// For each given handler, removes the first registered handler of the same runtime type.
	/// </summary>
	private static void UnregisterCodecs(CodecHandler[] handlers)
	{
		foreach (CodecHandler handler in handlers)
		{
			foreach (CodecHandler existing in CodecRegistry.GetHandlers())
			{
				if (existing.GetType() == handler.GetType())
				{
					CodecRegistry.Unregister(existing);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Unregistering sits in finally so the registry is restored even when loading throws.
	/// </summary>
	private static RasterImage LoadRasterImage(Stream stream)
	{
		CodecHandler[] handlers = new CodecHandler[0];
		try
		{
			RegisterCodecs(handlers);
			return (RasterImage)ExportImage.Load(stream);
		}
		finally
		{
			UnregisterCodecs(handlers);
		}
	}

	/// <summary>
	/// Keeps each channel's pixel buffer in step with the layer size. It runs when the width or
	/// height changes, so a change from 4x2 to 2x4 re-lays out the buffers too.
	/// </summary>
	private void ResizeChannels()
	{
		if (channels == null || channels.Length == 0)
		{
			return;
		}

		// lastSize starts as an empty Size, so the first call after channels are set always sees
		// a size change from empty.
		Size previousSize = lastSize;
		Size currentSize = GetSize();
		int currentArea = currentSize.Width * currentSize.Height;
		if (previousSize.Width == currentSize.Width && previousSize.Height == currentSize.Height)
		{
			return;
		}

		lock (SyncExclusiveOperation)
		{
			for (int index = 0; index < channels.Length; index++)
			{
				Channel channel = channels[index];
				if (channel == null)
				{
					continue;
				}
				// A buffer that does not match the recorded area was not sized here, so the new
				// size is recorded and the loop stops; channels already processed keep their new
				// buffers.
				if (channel.GetData() != null && !(previousSize.Width * previousSize.Height == channel.GetData().Length))
				{
					lastSize = currentSize;
					return;
				}

				byte[] oldData = channel.GetData();
				byte[] newData = new byte[currentArea];
				if (oldData != null)
				{
					// Copies the overlapping top-left region using each size's own row width.
					// Going from 4x2 to 2x4 copies a 2x2 block, moving source index y*4+x to
					// y*2+x.
					int copyWidth = previousSize.Width < currentSize.Width ? previousSize.Width : currentSize.Width;
					int copyHeight = previousSize.Height < currentSize.Height ? previousSize.Height : currentSize.Height;
					for (int x = 0; x < copyWidth; x++)
					{
						for (int y = 0; y < copyHeight; y++)
						{
							int sourceIndex = y * previousSize.Width + x;
							if (sourceIndex < oldData.Length)
							{
								newData[y * currentSize.Width + x] = oldData[sourceIndex];
							}
						}
					}
				}
				channel.SetData(newData);
			}
			RestoreChannelDefaults();
			lastSize = currentSize;
		}
	}

	/// <summary>
	/// Replaces the first HistoryEntry in the container's annotations with the sender, appended at
	/// the end, and stores a new array. GetContainer must be a PsdImage4 here.
	/// </summary>
	private void OnHistoryEntryChanged(object sender, EventArgs e)
	{
		PsdImage4 container = (PsdImage4)GetContainer();
		List<ColorItem> annotations = new List<ColorItem>(container.GetAnnotations());
		foreach (ColorItem block in container.GetAnnotations())
		{
			if (block is HistoryEntry)
			{
				annotations.Remove(block);
				break;
			}
		}

		annotations.Add((HistoryEntry)sender);
		container.SetAnnotations(annotations.ToArray());
	}

	/// <summary>
	/// Copies the array and appends, so each add replaces resourceBlocks and passes through
	/// SetResourceBlocks' hook and undo step.
	/// </summary>
	internal void AddBlock(ColorItem block)
	{
		List<ColorItem> blocks = GetResourceBlocks() != null ? new List<ColorItem>(GetResourceBlocks()) : new List<ColorItem>();
		blocks.Add(block);
		SetResourceBlocks(blocks.ToArray());
	}

	/// <summary>
	/// List.Remove drops only the first occurrence of the block.
	/// </summary>
	internal void RemoveBlock(ColorItem block)
	{
		List<ColorItem> blocks = new List<ColorItem>(GetResourceBlocks());
		blocks.Remove(block);
		SetResourceBlocks(blocks.ToArray());
	}

	private void UpdateHistoryBlock()
	{
		HistoryBlock block = FindHistoryBlock();
		if (block != null)
		{
			block.Update();
		}
	}

	/// <summary>
	/// Only the first PositionBlock is updated.
	/// </summary>
	private void UpdatePositionBlock()
	{
		if (GetResourceBlocks() == null)
		{
			return;
		}

		foreach (ColorItem block in resourceBlocks)
		{
			if (block is PositionBlock)
			{
				((PositionBlock)block).SetLeft(left);
				((PositionBlock)block).SetTop(top);
				break;
			}
		}
	}

	private DescriptorBlock FindDescriptorBlock()
	{
		return (DescriptorBlock)FindBlockByType(typeof(DescriptorBlock));
	}

	private TimestampBlock FindTimestampBlock()
	{
		return (TimestampBlock)FindBlockByType(typeof(TimestampBlock));
	}

	private OpacityBlock FindOpacityBlock()
	{
		return (OpacityBlock)FindBlockByType(typeof(OpacityBlock));
	}

	private LayerNameInfo FindLayerNameInfo()
	{
		return (LayerNameInfo)FindBlockByType(typeof(LayerNameInfo));
	}

	private HistoryBlock FindHistoryBlock()
	{
		return (HistoryBlock)FindBlockByType(typeof(HistoryBlock));
	}

	private AdjustmentLayer FindAdjustmentLayer()
	{
		return (AdjustmentLayer)FindBlockByType(typeof(AdjustmentLayer));
	}

	/// <summary>
	/// Requires an exact runtime-type match, so subclasses of the requested type are not returned;
	/// null entries are skipped.
	/// </summary>
	private ColorItem FindBlockByType(Type type)
	{
		if (resourceBlocks != null)
		{
			foreach (ColorItem block in resourceBlocks)
			{
				if (block != null && block.GetType() == type)
				{
					return block;
				}
			}
		}
		return null;
	}

	internal sealed partial class ChannelFiller : IPixelSink
	{
		public ChannelFiller(PsdImage layer)
		{
			owner = layer;
		}

		/// <summary>
		/// Splits each packed int pixel into bytes: bits 16-23 red, 8-15 green, 0-7 blue, with
		/// higher bits dropped; 0x00FF8040 gives 255, 128, 64. The owner's channels are replaced by
		/// three new ones with ids 0, 1 and 2, each sized to the target rectangle.
		/// </summary>
		public void WritePixels(Rectangle targetPixelsBounds, int[] targetPixels, Point point, Point point2)
		{
			if (owner != null)
			{
				Channel[] channels = new Channel[3] { new Channel(), new Channel(), new Channel() };
				byte[] r = new byte[targetPixelsBounds.Width * targetPixelsBounds.Height];
				byte[] g = new byte[targetPixelsBounds.Width * targetPixelsBounds.Height];
				byte[] b = new byte[targetPixelsBounds.Width * targetPixelsBounds.Height];

				for (int i = 0; i < targetPixels.Length; i++)
				{
					r[i] = (byte)(targetPixels[i] >> 16);
					g[i] = (byte)(targetPixels[i] >> 8);
					b[i] = (byte)targetPixels[i];
				}

				channels[0].SetData(r);
				channels[1].SetData(g);
				channels[2].SetData(b);

				for (int i = 0; i < channels.Length; i++)
				{
					channels[i].SetId((short)i);
				}
				owner.SetChannels(channels);
			}
		}
	}
}
