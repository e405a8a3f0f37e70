/*
 * Keeps a multi-frame image as an ordered list of blocks in children: control blocks, extensions
 * and frames, where the BlockFactory entries are the frames. Inserts and removals go through
 * ConvertChannel and RemoveEntry, which set or clear the block's parent and call
 * RebuildChildCache. That keeps childArray (what GetPages returns) and selectedIndex in step with
 * the list. Canvas size, background index and the packed flags live in the FrameDescriptor header.
 * Writing emits that header, the image palette and then every block in list order. Most colour
 * filters rewrite palettes: a frame with its own palette gets a new one, and frames without one
 * share a single rewrite of the image palette.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Represents a Gif file as format and all its images.
/// </summary>
[Codec(MarkerKind.Gif)]
internal sealed class GroupLayer : MultiFrameImage, ISourceCollection, IPagedImage, IReadinessCheck
{
	/// <summary>
	/// Canvas descriptor holding width, height, packed flags, background index and aspect value;
	/// SetSizeCore and Resize write its size.
	/// </summary>
	[Exposed]
	private FrameDescriptor header;
	/// <summary>
	/// Position of the active frame counted among BlockFactory entries only, not among all
	/// children; RebuildChildCache resets it.
	/// </summary>
	[Exposed]
	private int selectedIndex;
	/// <summary>
	/// Frame snapshot built by RebuildChildCache from BlockFactory entries only; GetPages returns
	/// this array itself, and it is null until the first rebuild.
	/// </summary>
	private RasterImage2[] childArray;
	[Exposed]
	private List<Block> children = new List<Block>();
	/// <summary>
	/// Reused scratch list that RebuildChildCache clears and refills on every call.
	/// </summary>
	private readonly List<BlockFactory> childCache = new List<BlockFactory>();

	[Constructor]
	private GroupLayer()
	{
	}

	/// <summary>
	/// Uses sort flag off, zero colour resolution, zero background index, zero aspect value and the
	/// closing byte enabled.
	/// </summary>
	public GroupLayer(BlockFactory firstFrame, ColorProfile2 palette)
		: this(firstFrame, palette, false, 0, 0, 0, true)
	{
	}

	/// <summary>
	/// With a null palette the frame's own palette is kept, or a default palette is created when
	/// the frame has none.
	/// </summary>
	public GroupLayer(BlockFactory firstFrame)
		: this(firstFrame, null)
	{
	}

	public GroupLayer(BlockFactory firstFrame, ColorProfile2 palette, bool sortFlag, byte colorResolution,
		byte backgroundColorIndex, byte pixelAspectRatio, bool writeTrailer)
	{
		if (firstFrame == null)
		{
			throw new ArgumentNullException(StringTable.Get(2013443236));
		}

		// A frame that already has any owner is rejected before InitializeItems reparents it.
		if (firstFrame.GetOwner() != null)
		{
			throw new ArgumentException(StringTable.Get(2013443243), StringTable.Get(2013442880));
		}

		ColorProfile2 framePalette = firstFrame.GetColorProfile();
		int paletteSize = 0;
		byte flags;
		// Three cases: an explicit palette becomes the global one and its entry count goes into
		// the flags; with no palette at all a default palette is made and used as the image
		// palette; otherwise the frame keeps its own palette and the flags declare no global
		// palette, leaving paletteSize at 0.
		if (palette != null)
		{
			flags = FrameDescriptor.PackFlags(paletteSize = palette.GetEntryCount(), true, sortFlag, colorResolution);
		}
		else if (framePalette == null)
		{
			framePalette = ColorTransforms.CreateDefault();
			int defaultSize = framePalette.GetEntryCount();
			flags = FrameDescriptor.PackFlags(defaultSize, true, false, 0);
			paletteSize = defaultSize;
			palette = framePalette;
		}
		else
		{
			flags = FrameDescriptor.PackFlags(0, false, false, 0);
		}

		// Canvas size is taken from the first frame, with height read through ReadInt, and both
		// are cast to ushort.
		FrameDescriptor descriptor = new FrameDescriptor((ushort)firstFrame.Width, (ushort)firstFrame.ReadInt(), flags, backgroundColorIndex, pixelAspectRatio);
		// If the size recovered from the packed flags differs from the palette's entry count,
		// construction fails; with no global palette paletteSize is 0 and the check is skipped.
		if (descriptor.GetPaletteSize() != paletteSize && paletteSize > 0)
		{
			throw new DecodeException2(StringTable.Get(2013448338));
		}

		// InitializeItems must run first: it creates RenderOptions, which SetLocked writes to on
		// the next line.
		InitializeItems(descriptor, new BlockFactory[] { firstFrame }, null);
		SetLocked(writeTrailer);
		SetColorProfile(palette);
		Host = new MultiFrameHost(this);
	}

	internal GroupLayer(FrameDescriptor descriptor, IEnumerable<Block> blocks, ColorProfile2 palette, FrameOptions options = null)
		: base(palette)
	{
		InitializeItems(descriptor, blocks, options);
		// Markup extensions found among the parsed blocks restore the transparency document; any
		// failure while reading one is swallowed, so a damaged extension does not stop loading.
		foreach (Block block in blocks)
		{
			ApplicationExtension extension = block as ApplicationExtension;
			if (extension != null)
			{
				try
				{
					if (ApplicationExtension.IsMarkupExtension(extension))
					{
						byte[] data = extension.GetData();
						MarkupReader reader = new MarkupReader(new MemoryStream(data, 0, data.Length - 257), true);
						SetTransparency(reader.Read());
					}
				}
				catch (Exception)
				{
				}
			}
		}

		Host = new MultiFrameHost(this);
	}

	public override ImageFormat2 GetFileFormat()
	{
		return ImageFormat2.Gif;
	}

	/// <summary>
	/// Reads the write-header flag of RenderOptions, which WriteContents checks before writing the
	/// closing byte.
	/// </summary>
	public bool IsLocked()
	{
		HasNameMatch(NameHelper.Passthrough(null));
		return RenderOptions.GetWriteHeader();
	}

	public void SetLocked(bool value)
	{
		RenderOptions.SetWriteHeader(value);
		HasNameMatch(NameHelper.Passthrough(null));
	}

	/// <summary>
	/// Maps to the descriptor's sort flag.
	/// </summary>
	public bool IsHidden()
	{
		HasNameMatch(NameHelper.Passthrough(null));
		return header.GetSortFlag();
	}

	public void SetHidden(bool value)
	{
		header.SetSortFlag(value);
		HasNameMatch(NameHelper.Passthrough(null));
	}

	/// <summary>
	/// Returns the loop count of the first loop extension in the list, or 1 when there is none;
	/// SetMarkerValue treats 1 as "no extension".
	/// </summary>
	public int GetMarkerValue()
	{
		foreach (Block block in EnumerateEntries())
		{
			if (block is ApplicationExtension)
			{
				ApplicationExtension extension = block as ApplicationExtension;
				if (ApplicationExtension.IsLoopExtension(extension))
				{
					return extension.GetLoopCount();
				}
			}
		}

		HasNameMatch(NameHelper.Passthrough(null));
		return 1;
	}

	/// <summary>
	/// Value 1 removes an existing loop extension, 0 or above 1 updates it or appends a new one,
	/// and a negative value throws. Example: 0 with no extension present appends a new extension
	/// holding 0.
	/// </summary>
	public void SetMarkerValue(int value)
	{
		ApplicationExtension existing = null;
		foreach (Block block in EnumerateEntries())
		{
			ApplicationExtension extension = block as ApplicationExtension;
			if (extension != null && ApplicationExtension.IsLoopExtension(extension))
			{
				existing = extension;
				break;
			}
		}

		if (value == 1 && existing != null)
		{
			RemoveEntry(existing);
		}

		// A negative value reaches this throw with the list unchanged, since the removal above
		// only runs for exactly 1.
		if (value < 0)
		{
			throw new DecodeException2(StringTable.Get(2013442871));
		}

		if (value >= 0 && value != 1)
		{
			if (existing == null)
			{
				ApplicationExtension extension = new ApplicationExtension();
				extension.SetIdentifier(StringTable.Get(2013453864));
				extension.SetAuthenticationCode(Encoding.ASCII.GetBytes(StringTable.Get(2013453851)));
				extension.SetLoopCount(value);
				// Add appends at the end of children, after all existing frames.
				Add(extension);
				return;
			}

			existing.SetLoopCount(value);
		}
	}

	/// <summary>
	/// Maps to the descriptor's aspect ratio byte.
	/// </summary>
	public byte GetOpacity()
	{
		HasNameMatch(NameHelper.Passthrough(null));
		return header.GetAspectRatio();
	}

	public void SetOpacity(byte value)
	{
		header.SetAspectRatio(value);
		HasNameMatch(NameHelper.Passthrough(null));
	}

	/// <summary>
	/// Returns 0 while childArray is still null.
	/// </summary>
	public override int GetPageCount()
	{
		HasNameMatch(NameHelper.Passthrough(null));
		if (GetPages() == null)
		{
			return 0;
		}

		return GetPages().Length;
	}

	public override RasterImage2[] GetPages()
	{
		return childArray;
	}

	internal override RasterImage2 GetActiveChild()
	{
		HasNameMatch(NameHelper.Passthrough(null));
		return GetActiveItem();
	}

	public Block[] GetChildrenArray()
	{
		EnsureType<GroupLayer>(NameHelper.Passthrough(null));
		return children.ToArray();
	}

	/// <summary>
	/// Returns the frame at selectedIndex, or the first frame when selectedIndex is past the end;
	/// it is null only when there are no frames. Example: with three frames and selectedIndex 5,
	/// the first frame is taken on the first pass and never replaced.
	/// </summary>
	public BlockFactory GetActiveItem()
	{
		HasNameMatch(NameHelper.Passthrough(null));
		BlockFactory active = null;
		int index = 0;
		foreach (BlockFactory item in EnumerateItems())
		{
			if (index++ == selectedIndex || active == null)
			{
				active = item;
			}
		}

		return active;
	}

	/// <summary>
	/// A non-null item must be owned by this container. Null passes the check but matches no frame,
	/// so selectedIndex stays as it was.
	/// </summary>
	public void SetActiveItem(BlockFactory item)
	{
		if (item != null)
		{
			if (item.GetOwner() == null || item.GetOwner() != this)
			{
				throw new DecodeException2(StringTable.Get(2013442834));
			}
		}

		int index = 0;
		foreach (BlockFactory candidate in EnumerateItems())
		{
			if (candidate == item)
			{
				selectedIndex = index;
				break;
			}

			index++;
		}

		HasNameMatch(NameHelper.Passthrough(null));
	}

	/// <summary>
	/// Looks up the background index in the image palette; gives the empty colour when there is no
	/// palette or the index is not below the entry count.
	/// </summary>
	public override ColorMap2 GetColorMapValue()
	{
		ColorMap2 color = ColorMap2.GetEmpty();
		if (GetColorProfile() != null && header.GetBackgroundIndex() < GetColorProfile().GetEntryCount())
		{
			color = GetColorProfile().GetColor(header.GetBackgroundIndex());
		}

		HasNameMatch(NameHelper.Passthrough(null));
		return color;
	}

	/// <summary>
	/// The colour's position in the image palette is cast to a byte and stored as the background
	/// index; with no palette nothing changes.
	/// </summary>
	public override void SetColorMapValue(ColorMap2 color)
	{
		if (GetColorProfile() != null)
		{
			header.SetBackgroundIndex((byte)GetColorProfile().IndexOf(color));
		}

		HasNameMatch(NameHelper.Passthrough(null));
	}

	/// <summary>
	/// Maps to the descriptor's background index.
	/// </summary>
	public byte GetBlendMode()
	{
		HasNameMatch(NameHelper.Passthrough(null));
		return header.GetBackgroundIndex();
	}

	public void SetBlendMode(byte value)
	{
		header.SetBackgroundIndex(value);
		HasNameMatch(NameHelper.Passthrough(null));
	}

	/// <summary>
	/// Maps to the descriptor's colour resolution.
	/// </summary>
	public byte GetAlpha()
	{
		HasNameMatch(NameHelper.Passthrough(null));
		return header.GetColorResolution();
	}

	public void SetAlpha(byte value)
	{
		header.SetColorResolution(value);
		HasNameMatch(NameHelper.Passthrough(null));
	}

	/// <summary>
	/// This and the next two members forward to the active frame and assume at least one frame
	/// exists.
	/// </summary>
	public override bool IsPremultiplied()
	{
		HasNameMatch(NameHelper.Passthrough(null));
		return GetActiveItem().IsPremultiplied();
	}

	public override void SetIsPremultiplied(bool value)
	{
		GetActiveItem().SetIsPremultiplied(value);
		HasNameMatch(NameHelper.Passthrough(null));
	}

	public override ColorMap2 GetDefaultFormat()
	{
		HasNameMatch(NameHelper.Passthrough(null));
		return GetActiveItem().GetDefaultFormat();
	}

	/// <summary>
	/// True when the background colour differs from the empty colour.
	/// </summary>
	public override bool ClearState()
	{
		HasNameMatch(NameHelper.Passthrough(null));
		return GetColorMapValue() != ColorMap2.GetEmpty();
	}

	/// <summary>
	/// Falls back to the base value only when there is no frame.
	/// </summary>
	public override float GetValue()
	{
		if (GetActiveItem() != null)
		{
			return GetActiveItem().GetValue();
		}

		HasNameMatch(NameHelper.Passthrough(null));
		return base.GetValue();
	}

	internal BlockRegion GetRenderInfo()
	{
		return RegionHelper.FromImage(this);
	}

	[Exposed]
	internal FrameOptions RenderOptions { get; private set; }

	/// <summary>
	/// True as soon as any frame reports frozen; otherwise the base answer decides.
	/// </summary>
	internal override bool HasVisibleChildren()
	{
		foreach (Block block in children)
		{
			BlockFactory item = block as BlockFactory;
			if (item != null && item.GetFrozen())
			{
				return true;
			}
		}

		return base.HasVisibleChildren();
	}

	/// <summary>
	/// False when there is no frame.
	/// </summary>
	public bool IsReady2()
	{
		if (GetActiveItem() != null)
		{
			IReadinessCheck check = GetActiveItem();
			if (check != null)
			{
				return check.IsReady2();
			}
		}

		return false;
	}

	internal int GetEntryCount()
	{
		return children.Count;
	}

	public override ImageBase GetDefaultOptions()
	{
		HasNameMatch(NameHelper.Passthrough(null));
		return RenderOptions.BuildComponents();
	}

	/// <summary>
	/// Appends a fresh ControlBlock and then the frame, so each added frame follows its own control
	/// block; other raster images are wrapped in a new BlockFactory.
	/// </summary>
	public void AddSource(RasterImageBase image)
	{
		if (image == null)
		{
			throw new ArgumentNullException(StringTable.Get(2013443048));
		}

		Add(new ControlBlock());
		if (image is BlockFactory)
		{
			Add((BlockFactory)image);
		}
		else
		{
			Add(new BlockFactory(image));
		}

		HasNameMatch(NameHelper.Passthrough(null));
	}

	public override void ResampleRect(int width, int height, InterpolationMode2 mode)
	{
		base.ResampleRect(width, height, mode);
	}

	public override void ResizeTo(int width, int height, RenderOptions options)
	{
		// Frames are clipped to the render region before the base resize.
		BitmapTools.ClipAll(this, GetRenderInfo());
		base.ResizeTo(width, height, options);
	}

	/// <summary>
	/// Resamples, then crops every frame after the first to the area that differs from its
	/// predecessor, then stores the new size.
	/// </summary>
	public void ResizeAll(int width, int height, InterpolationMode2 mode)
	{
		ThrowIfDisposed();
		ResampleAndRecalculate(width, height, mode);
		SetSizeCore(width, height);
	}

	public override void ReplaceContent(MaskImage mask)
	{
		lock (SyncRoot)
		{
			bool flagSet = IsFlagSet(LockKind.Mask);
			try
			{
				BeginUpdate(flagSet);
				ThrowIfDisposed();
				// Canvas bounds are captured once, before any frame changes, and every frame is
				// prepared against them.
				Bitmap3 bounds = Bounds;
				foreach (RasterImage2 page in GetPages())
				{
					BlockFactory item = page as BlockFactory;
					if (item != null)
					{
						item.PrepareContent(mask, bounds);
						item.ReplaceContent(mask);
					}
				}

				// The canvas size is then taken from the active frame.
				SetSizeCore(GetActiveChild().Width, GetActiveChild().ReadInt());
			}
			finally
			{
				EndUpdate(flagSet);
			}
		}
	}

	public override void DrawPage(RenderTarget target, int page, ColorProfile2 palette)
	{
		base.DrawPage(target, page, palette);
	}

	public override void CropTo(BlockRegion region)
	{
		lock (SyncRoot)
		{
			bool flagSet = IsFlagSet(LockKind.Crop);
			try
			{
				BeginUpdate(flagSet);
				ThrowIfDisposed();
				// The failures thrown here are caught by the outer catch below and surface wrapped
				// in InvalidGridException.
				if (region.IsEmpty || region.GetLeft() < 0 || region.GetTop() < 0 || region.GetWidth() < 0 || region.GetHeight() < 0)
				{
					throw new ArgumentException(StringTable.Get(2013443039), StringTable.Get(2013442995));
				}

				if (!Bounds.Contains(region))
				{
					throw new ArgumentException(StringTable.Get(2013442982), StringTable.Get(2013442673));
				}

				RasterImage2[] pages = GetPages();
				if (pages.Length != 0)
				{
					ushort offsetX = (ushort)region.GetX();
					ushort offsetY = (ushort)region.GetY();
					// Walking from the last frame to the first lets a removed frame hand its delay
					// to an earlier frame not yet visited; pages is a snapshot, so removals do not
					// shift it.
					for (int i = pages.Length - 1; i >= 0; i--)
					{
						BlockFactory layer = pages[i] as BlockFactory;
						if (layer != null)
						{
							try
							{
								BlockRegion intersection = BlockRegion.Intersect(region, layer.GetBounds());
								if (!intersection.IsEmpty)
								{
									// Moves the intersection into frame-local coordinates; e.g. a
									// crop at (10,10) over a frame at offset (4,6) becomes (6,4)
									// in the frame.
									intersection.Offset(-layer.OffsetX, -layer.OffsetY);
									layer.CropTo(intersection);
									// Offsets are shifted by the crop origin and clamped at 0;
									// e.g. offset 30 with crop X 10 gives 20, and offset 5 gives
									// 0.
									if (layer.OffsetX > offsetX)
									{
										layer.OffsetX -= offsetX;
									}
									else
									{
										layer.OffsetX = 0;
									}

									if (layer.OffsetY > offsetY)
									{
										layer.OffsetY -= offsetY;
									}
									else
									{
										layer.OffsetY = 0;
									}
								}
								else
								{
									// A frame wholly outside the crop is removed with its control
									// block, and its delay is added to the nearest earlier frame's
									// control block; the sum is cast to ushort.
									ControlBlock control = layer.GetControlBlock();
									ushort delay = control != null ? control.GetDelay() : (ushort)0;
									RemoveEntry(layer);
									if (control != null)
									{
										RemoveEntry(control);
									}

									BlockFactory previous = null;
									for (int j = i - 1; j >= 0; j--)
									{
										previous = pages[j] as BlockFactory;
										if (previous != null)
										{
											break;
										}
									}

									if (previous != null && previous.GetControlBlock() != null)
									{
										ControlBlock previousControl = previous.GetControlBlock();
										previousControl.SetDelay((ushort)(previousControl.GetDelay() + delay));
									}
								}
							}
							catch (Exception ex)
							{
								// Failures are tagged with the frame index here and wrapped once
								// more by the outer catch.
								throw new InvalidGridException(StringTable.Get(2013442660) + i.ToString(), ex);
							}
						}
					}

					// The canvas size changes only when there was at least one page.
					SetSizeCore(region.GetWidth(), region.GetHeight());
				}
			}
			catch (Exception ex)
			{
				throw new InvalidGridException(StringTable.Get(2013442638), ex);
			}
			finally
			{
				EndUpdate(flagSet);
			}
		}
	}

	public override void SetAlpha(float value)
	{
		base.SetAlpha(value);
	}

	public override void RenderRegion(BlockRegion region, ColorSpaceOptions options)
	{
		base.RenderRegion(region, options);
	}

	public void SetWidthAll(ushort index)
	{
		// The cast holds for every entry, because RebuildChildCache fills childArray with
		// BlockFactory items only.
		foreach (RasterImage2 page in GetPages())
		{
			((BlockFactory)page).SetTransparentIndex(index);
		}

		HasNameMatch(NameHelper.Passthrough(null));
	}

	public override void ApplyScaleStep(int value)
	{
		lock (SyncRoot)
		{
			// The base call runs before BeginUpdate and outside the try, then the image palette is
			// rebuilt from adjusted colours.
			base.ApplyScaleStep(value);
			try
			{
				BeginUpdate(true);
				ThrowIfDisposed();
				if (GetColorProfile() != null)
				{
					int[] colors = GetColorProfile().ToArgbArray();
					PaletteFilters.ApplyScaleStep(colors, value);
					SetColorProfile(new ArrayPalette(colors));
				}
			}
			finally
			{
				EndUpdate(true);
			}

			HasNameMatch(NameHelper.Passthrough(null));
		}
	}

	/// <summary>
	/// Frames with their own palette get an adjusted palette, and their pixels are remapped from
	/// old palette positions to the new colours. The shared image palette is adjusted once, on the
	/// first frame that lacks its own, guarded by sharedPaletteDone.
	/// </summary>
	public override void ApplyBrightness(float value)
	{
		lock (SyncRoot)
		{
			try
			{
				BeginUpdate(true);
				ThrowIfDisposed();
				int index = 0;
				bool sharedPaletteDone = false;
				foreach (Block block in children)
				{
					BlockFactory layer = block as BlockFactory;
					if (layer != null)
					{
						try
						{
							using (PixelProcessor processor = new PixelProcessor(layer))
							{
								bool hasOwnPalette = layer.GetColorProfile() != null;
								ColorProfile2 palette = hasOwnPalette ? layer.GetColorProfile() : GetColorProfile();
								if (hasOwnPalette)
								{
									int[] colors = palette.ToArgbArray();
									PaletteFilters.AdjustBrightness(colors, value);
									layer.SetColorProfile(new ArrayPalette(colors));
									// The lambda captures the old palette, so RemapPixels finds
									// each pixel's index in it and takes the colour at that index
									// from the new one.
									processor.Process((region, pixels) => RemapPixels(palette, layer.GetColorProfile(), pixels));
								}
								else if (!sharedPaletteDone)
								{
									int[] colors = palette.ToArgbArray();
									PaletteFilters.AdjustBrightness(colors, value);
									SetColorProfile(new ArrayPalette(colors));
									sharedPaletteDone = true;
									processor.Process((region, pixels) => RemapPixels(palette, GetColorProfile(), pixels));
								}
							}
						}
						catch (Exception ex)
						{
							// index counts frames only, not all blocks, and tags the failure.
							throw new InvalidGridException(StringTable.Get(2013442598) + index.ToString(), ex);
						}

						index++;
					}
				}
			}
			finally
			{
				EndUpdate(true);
			}

			HasNameMatch(NameHelper.Passthrough(null));
		}
	}

	/// <summary>
	/// Same per-palette pattern as ApplyBrightness, with the colour-matrix filter applied to the
	/// colours.
	/// </summary>
	public override void ApplyColorMatrix(float first, float second, float third)
	{
		lock (SyncRoot)
		{
			try
			{
				BeginUpdate(true);
				ThrowIfDisposed();
				int index = 0;
				bool sharedPaletteDone = false;
				foreach (Block block in children)
				{
					BlockFactory layer = block as BlockFactory;
					if (layer != null)
					{
						try
						{
							using (PixelProcessor processor = new PixelProcessor(layer))
							{
								bool hasOwnPalette = layer.GetColorProfile() != null;
								ColorProfile2 palette = hasOwnPalette ? layer.GetColorProfile() : GetColorProfile();
								if (hasOwnPalette)
								{
									int[] colors = palette.ToArgbArray();
									PaletteFilters.ApplyColorMatrix(colors, first, third, second);
									layer.SetColorProfile(new ArrayPalette(colors));
									processor.Process((region, pixels) => RemapPixels(palette, layer.GetColorProfile(), pixels));
								}
								else if (!sharedPaletteDone)
								{
									int[] colors = palette.ToArgbArray();
									PaletteFilters.ApplyColorMatrix(colors, first, third, second);
									SetColorProfile(new ArrayPalette(colors));
									sharedPaletteDone = true;
									processor.Process((region, pixels) => RemapPixels(palette, GetColorProfile(), pixels));
								}
							}
						}
						catch (Exception ex)
						{
							throw new InvalidGridException(StringTable.Get(2013442573) + index.ToString(), ex);
						}

						index++;
					}
				}
			}
			finally
			{
				EndUpdate(true);
			}

			HasNameMatch(NameHelper.Passthrough(null));
		}
	}

	/// <summary>
	/// Converts every palette involved to grey through ApplyOperation; pixel data is not touched.
	/// </summary>
	public override void Desaturate()
	{
		lock (SyncRoot)
		{
			try
			{
				BeginUpdate();
				ApplyOperation(ConvertToGrayscale, StringTable.Get(2013442773));
			}
			finally
			{
				EndUpdate();
			}

			HasNameMatch(NameHelper.Passthrough(null));
		}
	}

	/// <summary>
	/// Binarises palette colours against the given threshold through ApplyOperation.
	/// </summary>
	public override void ApplyThreshold(byte threshold)
	{
		lock (SyncRoot)
		{
			try
			{
				BeginUpdate();
				ApplyOperation((ref int[] pixels, ColorProfile2 palette) => ConvertToBinary(pixels, threshold), StringTable.Get(2013442739));
			}
			finally
			{
				EndUpdate();
			}

			HasNameMatch(NameHelper.Passthrough(null));
		}
	}

	/// <summary>
	/// Runs ApplyAutoThreshold over each palette, which derives a threshold from that palette's
	/// colours and binarises them.
	/// </summary>
	public override void Invert()
	{
		lock (SyncRoot)
		{
			try
			{
				BeginUpdate();
				ApplyOperation(ApplyAutoThreshold, StringTable.Get(2013442418));
			}
			finally
			{
				EndUpdate();
			}

			HasNameMatch(NameHelper.Passthrough(null));
		}
	}

	public override void SetRotation(double angle)
	{
		ApplyRotation(angle);
		HasNameMatch(NameHelper.Passthrough(null));
	}

	/// <summary>
	/// Removes surplus control blocks under the update bracket.
	/// </summary>
	public void Compact()
	{
		lock (SyncRoot)
		{
			try
			{
				BeginUpdate();
				RemoveEmptyHeaders();
			}
			finally
			{
				EndUpdate();
			}

			HasNameMatch(NameHelper.Passthrough(null));
		}
	}

	public void ClearAll()
	{
		lock (SyncRoot)
		{
			try
			{
				BeginUpdate();
				ClearEntries();
			}
			finally
			{
				EndUpdate();
			}

			HasNameMatch(NameHelper.Passthrough(null));
		}
	}

	public void InsertAt(int index, Block block)
	{
		lock (SyncRoot)
		{
			try
			{
				BeginUpdate();
				ConvertChannel(index, block);
			}
			finally
			{
				EndUpdate();
			}

			HasNameMatch(NameHelper.Passthrough(null));
		}
	}

	/// <summary>
	/// Appends by inserting at the current count; C# lock is reentrant, so InsertAt can take
	/// SyncRoot again.
	/// </summary>
	public void Add(Block block)
	{
		lock (SyncRoot)
		{
			InsertAt(children.Count, block);
		}
	}

	public void Remove(Block block)
	{
		lock (SyncRoot)
		{
			try
			{
				BeginUpdate();
				RemoveEntry(block);
			}
			finally
			{
				EndUpdate();
			}

			HasNameMatch(NameHelper.Passthrough(null));
		}
	}

	public void Resize(int width, int height, InterpolationMode2 mode)
	{
		lock (SyncRoot)
		{
			try
			{
				BeginUpdate();
				ThrowIfDisposed();
				// The scale factors come from the canvas size. Each frame is scaled and rounded to
				// the nearest pixel, and its offsets are scaled the same way.
				double scaleX = (double)width / Width;
				double scaleY = (double)height / ReadInt();
				foreach (Block block in children)
				{
					BlockFactory layer = block as BlockFactory;
					if (layer != null)
					{
						// Example: a canvas 100 wide resized to 50 gives scale 0.5, so a 31-pixel
						// frame becomes (int)(15.5 + 0.5) = 16.
						int newWidth = (int)(scaleX * layer.Width + 0.5);
						int newHeight = (int)(scaleY * layer.ReadInt() + 0.5);
						layer.ResampleRect(newWidth, newHeight, mode);
						layer.OffsetX = (ushort)(scaleX * layer.OffsetX + 0.5);
						layer.OffsetY = (ushort)(scaleY * layer.OffsetY + 0.5);
					}
				}

				// The header is written directly rather than through SetSizeCore, so the canvas is
				// not cleared here.
				header.SetWidth((ushort)width);
				header.SetHeight((ushort)height);
			}
			finally
			{
				EndUpdate();
			}
		}
	}

	/// <summary>
	/// Lazy iterators over children; changing the list while one is being enumerated makes List
	/// throw.
	/// </summary>
	internal IEnumerable<BlockFactory> EnumerateItems()
	{
		foreach (Block block in children)
		{
			BlockFactory item = block as BlockFactory;
			if (item != null)
			{
				yield return item;
			}
		}
	}

	internal IEnumerable<Block> EnumerateEntries()
	{
		foreach (Block block in children)
		{
			yield return block;
		}
	}

	internal int IndexOfEntry(Block block)
	{
		return children.IndexOf(block);
	}

	internal Block EntryAt(int index)
	{
		return children[index];
	}

	/// <summary>
	/// For each run of control blocks ending in a frame or ParsedHeader2, keeps only the last
	/// control block before it. Example: [C0, C1, X, C2, F] collects 0, 1 and 3, keeps 3 and
	/// removes 0 and 1; X neither stops nor joins the run. A run with nothing after it ends the
	/// scan and stays.
	/// </summary>
	internal void RemoveEmptyHeaders()
	{
		ThrowIfDisposed();
		List<int> toRemove = new List<int>();
		for (int i = 0; i < children.Count; i++)
		{
			if (children[i] is ControlBlock)
			{
				List<int> pending = new List<int> { i };
				int j = i + 1;
				for (; j < children.Count; j++)
				{
					Block next = children[j];
					if (next is ControlBlock)
					{
						pending.Add(j);
					}
					else if (next is BlockFactory || next is ParsedHeader2)
					{
						pending.RemoveAt(pending.Count - 1);
						toRemove.AddRange(pending);
						// Resumes the outer scan after the frame that closed the run.
						i = j;
						break;
					}
				}

				if (j == children.Count)
				{
					break;
				}
			}
		}

		// Indexes were gathered in ascending order, so removing from the end keeps the remaining
		// ones valid.
		for (int k = toRemove.Count - 1; k >= 0; k--)
		{
			int index = toRemove[k];
			RasterImage2 image = children[index] as RasterImage2;
			if (image != null)
			{
				image.SetParent(null);
			}

			children.RemoveAt(index);
		}
	}

	/// <summary>
	/// Detaches every raster block, then rebuilds with no active frame, leaving selectedIndex 0 and
	/// an empty childArray.
	/// </summary>
	internal void ClearEntries()
	{
		ThrowIfDisposed();
		foreach (Block block in children)
		{
			(block as RasterImage2)?.SetParent(null);
		}

		children.Clear();
		RebuildChildCache(null);
	}

	/// <summary>
	/// Blocks owned by another container are rejected. The active frame is captured before
	/// inserting so it stays active; e.g. with the second frame active, inserting a frame at the
	/// front moves selectedIndex from 1 to 2.
	/// </summary>
	internal void ConvertChannel(int index, Block block)
	{
		ThrowIfDisposed();
		if (block == null)
		{
			throw new ArgumentNullException(StringTable.Get(2013442379));
		}

		RasterImage2 image = block as RasterImage2;
		if (image != null && image.GetOwner() != null && image.GetOwner() != this)
		{
			throw new ArgumentOutOfRangeException(StringTable.Get(2013442366), StringTable.Get(2013442341));
		}

		BlockFactory active = GetActiveItem();
		children.Insert(index, block);
		image?.SetParent(this);
		RebuildChildCache(active);
	}

	/// <summary>
	/// When the removed block was the active frame it is no longer found, so selectedIndex falls
	/// back to 0; a block not in the list changes nothing but still triggers a rebuild.
	/// </summary>
	private void RemoveEntry(Block block)
	{
		ThrowIfDisposed();
		if (block == null)
		{
			throw new ArgumentNullException(StringTable.Get(2013442512));
		}

		BlockFactory active = GetActiveItem();
		if (children.Remove(block))
		{
			(block as RasterImage2)?.SetParent(null);
		}

		RebuildChildCache(active);
	}

	/// <summary>
	/// Stale markup extensions are collected first because RemoveEntry changes children, which
	/// would break the foreach. One new extension built from the current transparency document is
	/// then appended at the end.
	/// </summary>
	private void ResetMarkers()
	{
		List<Block> stale = new List<Block>(1);
		foreach (Block block in children)
		{
			ApplicationExtension extension = block as ApplicationExtension;
			if (extension != null && ApplicationExtension.IsMarkupExtension(extension))
			{
				stale.Add(extension);
			}
		}

		foreach (Block block in stale)
		{
			RemoveEntry(block);
		}

		MarkupDocument document = GetTransparency();
		if (document != null)
		{
			ApplicationExtension extension = ApplicationExtension.FromDocument(document);
			Add(extension);
		}
	}

	/// <summary>
	/// Weights red, green and blue by 0.2126, 0.7152 and 0.0722, which sum to 1, so the luma fits a
	/// byte. Values above the threshold become white, others black, and the top byte is kept.
	/// Example: pure white gives 255, above 128, so it stays white.
	/// </summary>
	private static void ConvertToBinary(int[] pixels, byte threshold)
	{
		for (int i = 0; i < pixels.Length; i++)
		{
			int argb = pixels[i];
			byte luma = (byte)(0.2126 * (argb >> 16 & 255) + 0.7152 * (argb >> 8 & 255) + 0.0722 * (argb & 255));
			if (luma > threshold)
			{
				luma = 255;
			}
			else
			{
				luma = 0;
			}

			pixels[i] = argb & -16777216 | luma << 16 | luma << 8 | luma;
		}
	}

	/// <summary>
	/// Same luma as ConvertToBinary without thresholding; the ref and palette parameters only match
	/// PixelOperation.
	/// </summary>
	private static void ConvertToGrayscale(ref int[] pixels, ColorProfile2 palette)
	{
		for (int i = 0; i < pixels.Length; i++)
		{
			int argb = pixels[i];
			byte luma = (byte)(0.2126 * (argb >> 16 & 255) + 0.7152 * (argb >> 8 & 255) + 0.0722 * (argb & 255));
			pixels[i] = argb & -16777216 | luma << 16 | luma << 8 | luma;
		}
	}

	/// <summary>
	/// The threshold is computed from this palette's colours alone.
	/// </summary>
	private static void ApplyAutoThreshold(ref int[] pixels, ColorProfile2 palette)
	{
		byte threshold = PaletteFilters.ComputeThreshold(new int[][] { pixels });
		ConvertToBinary(pixels, threshold);
	}

	/// <summary>
	/// Frames with their own palette are each processed; frames without one share one pass over the
	/// image palette, and later such frames are skipped. A missing image palette fails on
	/// ToArgbArray and is wrapped with the operation name and frame index.
	/// </summary>
	private void ApplyOperation(PixelOperation operation, string operationName)
	{
		if (operation == null)
		{
			return;
		}

		ThrowIfDisposed();
		int index = 0;
		bool sharedPaletteDone = false;
		foreach (Block block in children)
		{
			BlockFactory layer = block as BlockFactory;
			if (layer != null && !(layer.GetColorProfile() == null & sharedPaletteDone))
			{
				try
				{
					int[] colors;
					ColorProfile2 palette;
					if (layer.GetColorProfile() != null)
					{
						colors = layer.GetColorProfile().ToArgbArray();
						palette = layer.GetColorProfile();
					}
					else
					{
						colors = GetColorProfile().ToArgbArray();
						palette = GetColorProfile();
					}

					// The operation may replace the array through ref, as ReadPixelData does, so
					// the result is read from colors afterwards.
					operation(ref colors, palette);
					if (layer.GetColorProfile() != null)
					{
						layer.SetColorProfile(new ArrayPalette(colors));
					}
					else
					{
						SetColorProfile(new ArrayPalette(colors));
						sharedPaletteDone = true;
					}
				}
				catch (Exception ex)
				{
					throw new InvalidGridException(operationName + StringTable.Get(2013442503) + index.ToString(), ex);
				}

				index++;
			}
		}
	}

	private void ResampleAndRecalculate(int width, int height, InterpolationMode2 mode)
	{
		ResampleRect(width, height, mode);
		RecalculateOffsets();
	}

	/// <summary>
	/// Walks from the last frame down to the second, cropping each to the box that differs from the
	/// frame before it and setting its offset to the box origin. Each frame's pixels are read once,
	/// as the predecessor's pixels become the next step's current pixels. Frame 0 is never cropped,
	/// and each pair is assumed to share one size.
	/// </summary>
	private void RecalculateOffsets()
	{
		int[] previousPixels = null;
		for (int i = GetPages().Length - 1; i > 0; i--)
		{
			BlockFactory frame = GetPages()[i] as BlockFactory;
			BlockFactory previous = GetPages()[i - 1] as BlockFactory;
			int[] currentPixels = previousPixels != null ? previousPixels : frame.ReadPixels(frame.GetBounds());
			previousPixels = previous.ReadPixels(previous.GetBounds());
			BlockRegion changed = ComputeBoundingBox(frame.ReadInt(), frame.Width, currentPixels, previousPixels);
			frame.OffsetX = (ushort)changed.GetX();
			frame.OffsetY = (ushort)changed.GetY();
			frame.CropTo(changed);
		}
	}

	/// <summary>
	/// A row scan only looks left of the best left edge so far, and right of the best right edge so
	/// far, since nothing outside can improve them; columns are scanned the same way for top and
	/// bottom. Example: in a 4x2 frame where only (2,1) differs, the result is (2,1) with width 1
	/// and height 1.
	/// </summary>
	private static BlockRegion ComputeBoundingBox(int height, int width, int[] current, int[] previous)
	{
		int top = height;
		int left = width;
		int bottom = 0;
		int right = 0;
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < left; x++)
			{
				int offset = y * width + x;
				if (current[offset] != previous[offset])
				{
					left = Math.Min(left, x);
					break;
				}
			}

			for (int x = width - 1; x >= right; x--)
			{
				int offset = y * width + x;
				if (current[offset] != previous[offset])
				{
					right = Math.Max(right, x);
					break;
				}
			}
		}

		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < top; y++)
			{
				int offset = y * width + x;
				if (current[offset] != previous[offset])
				{
					top = Math.Min(top, y);
					break;
				}
			}

			for (int y = height - 1; y >= bottom; y--)
			{
				int offset = y * width + x;
				if (current[offset] != previous[offset])
				{
					bottom = Math.Max(bottom, y);
					break;
				}
			}
		}

		// With no differing pixel, left stays above right, and the whole frame is returned.
		if (left > right)
		{
			return new BlockRegion(0, 0, width, height);
		}

		int regionWidth = right < width
			? right - left + 1
			: right - left;
		int regionHeight = bottom < height
			? bottom - top + 1
			: bottom - top;
		return new BlockRegion(left, top, regionWidth, regionHeight);
	}

	/// <summary>
	/// Rebuilds the frame snapshot and points selectedIndex at the given frame, or at 0 when it is
	/// null or no longer present.
	/// </summary>
	private void RebuildChildCache(BlockFactory active)
	{
		List<BlockFactory> cache = childCache;
		int activeIndex = 0;
		cache.Clear();
		foreach (Block block in children)
		{
			BlockFactory item = block as BlockFactory;
			if (item != null)
			{
				if (active == item)
				{
					activeIndex = cache.Count;
				}

				cache.Add(item);
			}
		}

		selectedIndex = activeIndex;
		childArray = cache.ToArray();
	}

	protected override bool IsFlagSet(LockKind kind)
	{
		// Filter, palette and rotate kinds always report set; other kinds defer to the base class.
		if (kind == LockKind.Filter || kind == LockKind.Palette || kind == LockKind.Rotate)
		{
			return true;
		}

		return base.IsFlagSet(kind);
	}

	protected override void WriteContents(Stream stream)
	{
		ThrowIfDisposed();
		// Writes the header, the image palette if any, then every block, with a FrameWriteScope
		// wrapped around each raster block. The canvas is cleared in finally, so a failed write
		// still releases it.
		ObjectHelper.PrepareState(this);
		using (DataSource writer = new DataSource(stream))
		{
			BitmapTools.ClipAll(this, GetRenderInfo());
			try
			{
				header.Write(writer);
				if (GetColorProfile() != null)
				{
					StreamHelpers.WritePalette(writer, GetColorProfile());
				}

				// Runs before the block loop because it changes children, which cannot change
				// while being enumerated.
				ResetMarkers();
				FrameWriteScope scope = new FrameWriteScope();
				int index = 0;
				foreach (Block block in children)
				{
					if (block is RasterImage2)
					{
						scope.Begin(index++, block as RasterImage2);
					}

					block.WriteTo(writer.GetStream());
					if (block is RasterImage2)
					{
						scope.End();
					}
				}

				// The closing byte is written only when the write-header flag, set from the
				// constructor's writeTrailer, is on.
				if (IsLocked())
				{
					writer.WriteByte((byte)59);
				}

				writer.Flush(writer.GetStream());
			}
			finally
			{
				BitmapTools.ClearCanvas(this);
			}
		}
	}

	/// <summary>
	/// After the base call the canvas size is taken from the active frame, which must exist.
	/// </summary>
	public override void SetBackground(float value, bool flag, ColorMap2 color)
	{
		base.SetBackground(value, flag, color);
		SetSizeCore(GetActiveItem().Width, GetActiveItem().ReadInt());
	}

	/// <summary>
	/// Updates the header size and clears the cached canvas.
	/// </summary>
	protected override void SetSizeCore(int width, int height)
	{
		header.SetWidth((ushort)width);
		header.SetHeight((ushort)height);
		BitmapTools.ClearCanvas(this);
	}

	protected override void ValidatePropertyChange(ColorProfile2 oldPalette, ColorProfile2 newPalette)
	{
		// A null palette is allowed; otherwise the entry count must be a power of two from 2 to
		// 256, so e.g. 100 entries throw.
		if (newPalette != null &&
			newPalette.GetEntryCount() != 2 &&
			newPalette.GetEntryCount() != 4 &&
			newPalette.GetEntryCount() != 8 &&
			newPalette.GetEntryCount() != 16 &&
			newPalette.GetEntryCount() != 32 &&
			newPalette.GetEntryCount() != 64 &&
			newPalette.GetEntryCount() != 128 &&
			newPalette.GetEntryCount() != 256)
		{
			throw new DecodeException2(StringTable.Get(2013442480));
		}

		base.ValidatePropertyChange(oldPalette, newPalette);
	}

	/// <summary>
	/// Raster children receive the load options only when the base visitor accepts them.
	/// </summary>
	internal override bool ApplyVisitor(LoadOptions options)
	{
		if (!base.ApplyVisitor(options))
		{
			return false;
		}

		if (children != null)
		{
			foreach (Block block in children)
			{
				RasterImage2 image = block as RasterImage2;
				if (image != null)
				{
					image.ApplyLoadOptions(options);
				}
			}
		}

		return true;
	}

	protected override void OnColorProfileChanged(ColorProfile2 oldPalette, ColorProfile2 newPalette)
	{
		// The header takes the new palette before the base notification runs.
		header.SetPalette(newPalette);
		base.OnColorProfileChanged(oldPalette, newPalette);
	}

	internal void ApplyRotation(double angle)
	{
		lock (SyncRoot)
		{
			try
			{
				BeginUpdate(true);
				using (RotationWriter writer = new RotationWriter(this, Bounds, angle))
				{
					// When the writer detaches, ReloadPixels rebuilds palette colours from the
					// rendered result.
					writer.SetDetachAction(new DetachAction(ReloadPixels));
					RenderContext context = RenderContext.Create();
					context.Attach(this, context.GetHashCode() ^ GetHashCode());
					context.Render(this, Bounds, writer);
				}
			}
			finally
			{
				EndUpdate(true);
			}
		}
	}

	/// <summary>
	/// Sets the header, adds and reparents the blocks, and picks the first frame (null if none) as
	/// active. It then creates RenderOptions when none are given and applies the loop count from
	/// given options. blocks is enumerated more than once, here and in the constructor, so it must
	/// be re-enumerable.
	/// </summary>
	private void InitializeItems(FrameDescriptor descriptor, IEnumerable<Block> blocks, FrameOptions options)
	{
		header = descriptor;
		children.AddRange(blocks);
		foreach (Block block in blocks)
		{
			RasterImage2 image = block as RasterImage2;
			if (image != null)
			{
				image.SetParent(this);
			}
		}

		SetActiveItem((BlockFactory)children.Find(block => block is BlockFactory));
		RenderOptions = options ?? new FrameOptions(descriptor, null);
		if (options != null)
		{
			SetMarkerValue(options.GetRestartInterval());
		}

		// Passing null sets selectedIndex to 0, which is the same first frame picked above.
		RebuildChildCache(null);
	}

	/// <summary>
	/// Each pixel's colour is found in the source palette and replaced by the target colour at that
	/// index; e.g. a pixel equal to source entry 3 becomes target entry 3. Every pixel colour is
	/// assumed to be present in the source.
	/// </summary>
	private static void RemapPixels(ColorProfile2 source, ColorProfile2 target, int[] pixels)
	{
		int[] colors = target.ToArgbArray();
		for (int i = 0; i < pixels.Length; i++)
		{
			pixels[i] = colors[source.IndexOf(pixels[i])];
		}
	}

	private void ReloadPixels()
	{
		ApplyOperation(ReadPixelData, StringTable.Get(2013442068));
	}

	/// <summary>
	/// For a non-null palette, draws into a fresh empty profile and replaces the colours with that
	/// profile's contents; a null palette leaves the colours unchanged.
	/// </summary>
	private void ReadPixelData(ref int[] pixels, ColorProfile2 palette)
	{
		if (palette != null)
		{
			palette = ColorTransforms.CreateEmpty();
			DrawPage(RenderTarget.Default, GetColorMapValue(), palette);
			pixels = palette.ToArgbArray();
		}
	}

	/// <summary>
	/// The ref parameter lets an operation swap in a new colour array instead of editing the given
	/// one.
	/// </summary>
	internal delegate void PixelOperation(ref int[] pixels, ColorProfile2 palette);
}
