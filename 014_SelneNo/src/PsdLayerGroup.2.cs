/*
 * Treats a layer as a folder inside the image's flat layer array. GroupedElementList works out
 * which layers belong to it from their positions, and adding layers or groups rebuilds that array.
 * The blend mode lives in the first PsdHeaderBlock resource, which is cached in groupInfo and
 * dropped when resources change. The base layer's value receives Normal in place of PassThrough.
 * The width and height come from the union of the children's bounds.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[Configuration(FormatKind.Psd)]
[Label]
internal sealed class PsdLayerGroup : PsdLayer
{
	[Serialized]
	private PsdHeaderBlock groupInfo;

	[DefaultConstructor]
	private protected PsdLayerGroup()
	{
	}

	internal PsdLayerGroup(PsdImage2 image) : this(image.GetHeader(), image.Palette)
	{
	}

	internal PsdLayerGroup(PsdLayer layer) : this(layer.GetImageSource(), layer.GetColorPalette())
	{
		SetTop(layer.GetTop());
		SetBottom(layer.GetBottom());
		SetLeft(layer.GetLeft());
		SetRight(layer.GetRight());
		SetChannels(layer.GetChannels());
		SetChannelDepthFlags(layer.GetChannelDepthFlags());
		SetClippingFlag(layer.GetClippingFlag());
		SetColorMode(layer.GetColorMode());
		SetPaddingFlag(layer.GetPaddingFlag());
		SetLayerMask(layer.GetLayerMask());
		SetBlendingRanges(layer.GetBlendingRanges());
		SetLayerNameInternal(layer.GetName());
		SetResources(layer.GetResources());
		// The base setter is called directly, so the copied mode is not written into a header
		// block resource.
		ResetChannelData();
		base.SetCompressionMethod(layer.GetCompressionMethod());
	}

	internal PsdLayerGroup(PsdHeader header, IColorPalette palette)
	{
		SetImageSource(header);
		Palette = palette;
		DataLoader = new RasterImageLoader4(this);
	}

	public override BlendMode GetCompressionMethod()
	{
		return GetAdjustmentInfo().GetExtraInfo();
	}

	public override void SetCompressionMethod(BlendMode mode)
	{
		GetAdjustmentInfo().SetExtraInfo(mode);
		// The full mode, including PassThrough, is kept in the resource, while the base layer only
		// ever receives a non-PassThrough value.
		base.SetCompressionMethod((mode == BlendMode.PassThrough) ? BlendMode.Normal : mode);
	}

	public PsdLayer[] GetChildren()
	{
		return GetChildLayers();
	}

	public override int Width
	{
		get
		{
			return GetBounds9().Width;
		}
	}

	public override int Height
	{
		get
		{
			return GetBounds9().Height;
		}
	}

	public void AddLayer(PsdLayer layer)
	{
		AddLayer(layer, -1);
	}

	internal void AddLayer(PsdLayer layer, int index)
	{
		if (layer.Container != Container)
		{
			layer.docf(Container);
		}
		PsdLayer[] updated;
		int i;
		int j;
		PsdImage2 image = GetPsdImage();
		PsdLayer[] existing;
		int[] bounds = new GroupedElementList(image).GetGroupBounds(this);
		// The index is a position in the image's whole layer array. Negative or too-large values
		// go to bounds[1]; for example, with bounds[1] = 5, -1 becomes 5.
		index = ((index < 0 || index >= bounds[1]) ? bounds[1] : index);
		existing = image.GetLayers();
		updated = new PsdLayer[existing.Length + 1];
		for (i = 0; i < index; i++)
		{
			updated[i] = existing[i];
		}
		updated[index] = layer;
		for (j = index + 1; j < updated.Length; j++)
		{
			updated[j] = existing[j - 1];
		}
		image.SetLayers(updated);
	}

	internal override void OnResourcesChanged()
	{
		base.OnResourcesChanged();
		groupInfo = null;
		GetAdjustmentInfo();
	}

	public PsdLayerGroup InsertGroup(string name, int index)
	{
		PsdLayer[] pair;
		PsdLayer[] updated;
		int i;
		int j;
		int[] bounds;
		PsdLayer[] existing;
		PsdImage2 image = GetPsdImage();
		bounds = new GroupedElementList(image).GetGroupBounds(this);
		// Here the index is relative to the group. With bounds {2, 7}, the valid range is 0..4,
		// and index 1 becomes array position 4.
		int maxIndex = bounds[1] - (bounds[0] + 1);
		if (index < 0 || index > maxIndex)
		{
			throw new PsdImageException(StringTable.GetString(1522725508));
		}
		pair = CreateGroupPair(name, false, GetImageSource(), Palette);
		existing = image.GetLayers();
		if (bounds[0] >= 0)
		{
			index += bounds[0] + 1;
		}
		// Two extra slots, because the divider and the new group go in together, divider first.
		updated = new PsdLayer[existing.Length + 2];
		for (i = 0; i < index; i++)
		{
			updated[i] = existing[i];
		}
		updated[index] = pair[0];
		updated[index + 1] = pair[1];
		for (j = index; j < existing.Length; j++)
		{
			updated[j + 2] = existing[j];
		}
		image.SetLayers(updated);
		// Attached after SetLayers, so the pair joins this group's container.
		pair[0].docf(Container);
		pair[1].docf(Container);
		return (PsdLayerGroup)pair[1];
	}

	internal static PsdLayer[] CreateGroupPair(string name, bool isOpen, PsdHeader header, IColorPalette palette)
	{
		ImagePaletteLayer divider = ImagePaletteLayer.CreateDefault(header, palette);
		PsdLayerGroup group = CreateGroup(name, isOpen, header, palette);
		return new PsdLayer[] { divider, group };
	}

	internal Rectangle GetBounds9()
	{
		if (Container == null)
		{
			return Rectangle.Empty;
		}
		PsdLayer[] children = GetChildLayers();
		Rectangle bounds;
		bounds = default(Rectangle);
		if (children != null && children.Length != 0)
		{
			// The first child seeds the union whatever its type; groups after it are skipped. A
			// group without children yields an all-zero rectangle.
			bounds = children[0].GetBounds();
			int last = children.Length - 1;
			for (int i = 1; i <= last; i++)
			{
				if (!(children[i] is PsdLayerGroup))
				{
					bounds = Rectangle.Union(bounds, children[i].GetBounds());
				}
			}
		}
		return bounds;
	}

	internal override PartialArgbLoader GetTransformFor(Rectangle area)
	{
		Rectangle rectangle = GetBounds9();
		// Shifts the area by the group's origin; bounds at (10, 20) give offset (-10, -20).
		return new PartialArgbLoader(area, new Point(-rectangle.X, -rectangle.Y));
	}

	internal PsdHeaderBlock GetAdjustmentInfo()
	{
		// When there is no PsdHeaderBlock resource, this stays null and the resources are searched
		// again on each call.
		if (groupInfo == null)
		{
			int last = GetResources().Length - 1;
			for (int i = 0; i <= last; i++)
			{
				PsdHeaderBlock block = GetResources()[i] as PsdHeaderBlock;
				if (block != null)
				{
					groupInfo = block;
					break;
				}
			}
		}
		return groupInfo;
	}

	private static PsdLayerGroup CreateGroup(string name, bool isOpen, PsdHeader header, IColorPalette palette)
	{
		PsdLayerGroup group = new PsdLayerGroup(header, palette);
		ImageHeaderBase[] resources = new ImageHeaderBase[2];
		resources[0] = new TextDataRecord(name);
		resources[1] = new PsdHeaderBlock((!isOpen) ? ColorModeType.ClosedFolder : ColorModeType.OpenFolder, ChannelId2.Normal);
		// Must come before SetCompressionMethod, which writes the mode into the PsdHeaderBlock
		// resource added here.
		group.SetResources(resources);
		group.SetName(name);
		group.SetColorMode(ColorMode.HasUsefulInformation | ColorMode.PixelDataIrrelevant);
		group.SetChannelDepthFlags(byte.MaxValue);
		group.SetCompressionMethod(BlendMode.PassThrough);
		return group;
	}

	private PsdLayer[] GetChildLayers()
	{
		return GroupedElementList.GetGroupContents(this, false);
	}

	private PsdImage2 GetPsdImage()
	{
		PsdImage2 image = Container as PsdImage2;
		if (image == null)
		{
			// Fails when the group is not attached to a PsdImage2.
			throw new PsdImageException(StringTable.GetString(1522724202));
		}
		return image;
	}
}
