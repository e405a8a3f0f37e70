/*
 * A PSD layer whose pixels are drawn from a linked or embedded document held by a
 * SmartObjectContainer, keyed by the document id of the placed resource. UpdatePlacedResource, run
 * after the resources change, picks that placed resource from the layer's resource blocks.
 * OnContainerSet looks up the provider when the layer is attached to a PsdImage, and most members
 * need both to be set. Replacing, editing or exporting content goes through the provider and may
 * change the id. After that, ApplyRasterImage rescales the corner matrices and resamples the
 * pixels, and SyncResourceLinks rewrites the resource blocks. Two indices record where each kind
 * of block sits, with -1 meaning absent.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Png;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class SmartObjectLayer : PsdLayer
{
    /// <summary>
    /// Position in the resource array of the placed block that is not a PageFrameRecord, or -1 when
    /// there is none.
    /// </summary>
    [JsonProperty]
    private int placedResourceIndex = -1;

    /// <summary>
    /// Position of the first PageFrameRecord block, or -1 when there is none; SyncResourceLinks
    /// checks this index against placedResourceIndex.
    /// </summary>
    [JsonProperty]
    private int smartResourceIndex = -1;

    /// <summary>
    /// Set from the owning PsdImage in OnContainerSet; it stays null when the container is not a
    /// PsdImage.
    /// </summary>
    [JsonProperty]
    private SmartObjectContainer smartObjectProvider;

    /// <summary>
    /// The block that FindPlacedResource chose. Its document id selects this layer's content in the
    /// provider.
    /// </summary>
    [JsonProperty]
    private WarpDescriptorBase placedResource;

    /// <summary>
    /// Built lazily by GetSmartFilters and kept once it has been built.
    /// </summary>
    [JsonProperty]
    private FilterMaskSettings smartFilters;

    /// <summary>
    /// Used by Newtonsoft.Json, which then fills the opted-in fields from their serialized
    /// properties.
    /// </summary>
    [JsonConstructor]
    private SmartObjectLayer()
    {
    }

    /// <summary>
    /// Before storing the blocks, points each one's Header at the layer's header so that the layer
    /// and its blocks share one header; a null array skips that step. Rotate and Crop go through
    /// the transformer set here.
    /// </summary>
    internal SmartObjectLayer(PsdHeader header, IColorPalette palette, LayerGroupRegistry layerGroups, ResourceBase[] resources)
        : this(header, palette)
    {
        if (resources != null)
        {
            foreach (ResourceBase resourceBlock in resources)
                resourceBlock.Header = header;
        }

        SetResources(resources);
        SetTransform(new ImageTransformer(this, layerGroups));
    }

    /// <summary>
    /// Binds the raster loader to this layer with the same palette and header it was just given.
    /// </summary>
    private SmartObjectLayer(PsdHeader header, IColorPalette palette)
    {
        SetHeader(header);
        Palette = palette;
        DataLoader = new PsdRasterLoader2(this, palette, header);
    }

    public Rectangle GetBounds()
    {
        return this.placedResource.GetBounds();
    }

    public void SetBounds(Rectangle value)
    {
        this.placedResource.SetBounds(value);
    }

    /// <summary>
    /// Uses the placed resource's document id as the key into the provider.
    /// </summary>
    public LinkedFileBase GetSmartObject()
    {
        return this.smartObjectProvider.GetDataSource(this.placedResource.GetDocumentId());
    }

    public void SetSmartObject(LinkedFileBase value)
    {
        this.smartObjectProvider.AddDataSource(value);
    }

    /// <summary>
    /// The kind decides which content operations are allowed: ReplaceContent, EditContent and
    /// ExportContent each switch on it.
    /// </summary>
    public SmartObjectKind GetResourceKind() => smartObjectProvider.GetDataSourceStatus(this.placedResource.GetDocumentId());

    public byte[] GetContentBytes()
    {
        return this.GetContentsCore();
    }

    public void SetContentBytes(byte[] value)
    {
        this.SetContentsCore(value);
    }

    public SmartObjectContainer GetSmartObjectProvider()
    {
        return this.smartObjectProvider;
    }

    /// <inheritdoc />
    internal void SetSmartObjectProvider(SmartObjectContainer smartObjectProvider)
    {
        this.smartObjectProvider = smartObjectProvider;
    }

    /// <summary>
    /// Only a PageFrameRecord carries the non-affine corner points. Any other placed resource type
    /// throws NotSupportedException, and so does ApplyRasterPixels, which calls this method.
    /// </summary>
    internal Quadrilateral GetMatrix()
    {
        PageFrameRecord exportableResource = null;
        if (placedResource is PageFrameRecord movable)
        {
            exportableResource = movable;
        }

        if (exportableResource != null)
        {
            double[] points = exportableResource.GetNonAffineTransformMatrix();
            return new Quadrilateral(points);
        }

        throw new NotSupportedException(StringDecoder.DecodeString(312894578));
    }

    internal void SetMatrix(Quadrilateral value)
    {
        // Applies the same PageFrameRecord rule as GetMatrix.
        if (this.placedResource is not PageFrameRecord exportableResource)
        {
            throw new NotSupportedException(StringDecoder.DecodeString(312894578));
        }

        exportableResource.SetNonAffineTransformMatrix(value.ToDoubleArray());
    }

    /// <summary>
    /// Unlike GetMatrix, this works for every WarpDescriptorBase, because it reads the weights.
    /// </summary>
    internal Quadrilateral GetPlacedMatrix()
    {
        double[] points = placedResource.GetWeights();
        return new Quadrilateral(points);
    }

    internal void SetPlacedMatrix(Quadrilateral value)
    {
        this.placedResource.SetWeights(value.ToDoubleArray());
    }

    internal WarpDescriptorBase GetPlacedResource()
    {
        return this.placedResource;
    }

    /// <summary>
    /// Builds the filter settings from the first PageFrameRecord that TryGetResource finds and
    /// caches them. When there is none, the method returns null and searches again on the next
    /// call.
    /// </summary>
    internal FilterMaskSettings GetSmartFilters()
    {
        if (this.smartFilters == null)
        {
            if (TryGetResource<PageFrameRecord>(out PageFrameRecord smartFilters))
                this.smartFilters = new FilterMaskSettings(smartFilters);
        }

        return this.smartFilters;
    }

    /// <inheritdoc />
    public void ExportContentToFile(string filePath)
    {
        byte[] contents = GetContentBytes();
        using (FileStreamContainer stream = FileStreamContainer.CreateFileStream(filePath, false))
            stream.Write(contents);
    }

    /// <inheritdoc />
    public Image LoadContentImage(LoadOptions loadOptions)
    {
        // Loads the image stored under the current document id.
        Guid resourceId = placedResource.GetDocumentId();
        return smartObjectProvider.LoadImage(resourceId, loadOptions);
    }

    /// <inheritdoc />
    public void ReplaceContent(Image contents)
    {
        ReplaceContent(contents, null);
    }

    /// <inheritdoc />
    public void ReplaceContent(Image contents, ResolutionSetting resolution)
    {
        // Only embedded content can be replaced; the image is saved in its own format and the
        // bytes are stored under the unchanged id. Passing false lets ApplyRasterPixels rescale,
        // and a null resolution there falls back to GetDefaultResolution.
        if (GetResourceKind() != SmartObjectKind.Embedded)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312895441));
        }

        using (MemoryStream stream = new MemoryStream())
        {
            contents.Save(stream);
            SetContentsCore(stream.ToArray());
        }

        ApplyRasterImage(contents, resolution, false);
    }

    /// <inheritdoc />
    public void ReplaceContentFromFile(string filePath, ResolutionSetting resolution)
    {
        // The provider registers the file as linked content and returns a new id. The id is stored
        // before LoadImage so that the load reads the new file. The full sync that follows turns
        // the resource blocks into the linked form.
        Guid id = GetSmartObjectProvider().AddLinkedFile(this.placedResource, filePath);
        this.placedResource.SetDocumentId(id);
        using (Image image = GetSmartObjectProvider().LoadImage(id, null))
        {
            ApplyRasterImage(image, resolution, false);
            SyncResourceLinks(false);
        }
    }

    /// <inheritdoc />
    public void ReplaceContentFromFile(string filePath)
    {
        ReplaceContentFromFile(filePath, null);
    }

    /// <inheritdoc />
    public void EditContent()
    {
        // Only Linked content, and any unlisted kind through the default branch, reaches the edit.
        // Its current bytes go back to the provider under a new id, and only the contents are
        // re-synced.
        switch (GetResourceKind())
        {
            case SmartObjectKind.MissingLinked:
                throw new PsdImageException(StringDecoder.DecodeString(312895328));

            case SmartObjectKind.LibraryLinked:
                throw new NotSupportedException(StringDecoder.DecodeString(312895284));

            case SmartObjectKind.Embedded:
                throw new NotSupportedException(StringDecoder.DecodeString(312895107));

            case SmartObjectKind.Linked:
            default:
                byte[] contents = GetContentsCore();
                Guid id =
                    GetSmartObjectProvider().ReplaceDataSource(placedResource.GetDocumentId(), contents)
                    ;
                this.placedResource.SetDocumentId(id);
                SyncResourceLinks(true);
                return;
        }
    }

    /// <inheritdoc />
    public void ExportContent(string filePath)
    {
        // Embedded content and any kind not listed here fall through to the export. The layer is
        // then relinked to the file it just wrote, and its blocks are fully synced.
        switch (GetResourceKind())
        {
            case SmartObjectKind.Embedded:
                break;
            case SmartObjectKind.Linked:
            case SmartObjectKind.MissingLinked:
                throw new NotSupportedException(StringDecoder.DecodeString(312895094));

            case SmartObjectKind.LibraryLinked:
                throw new NotSupportedException(StringDecoder.DecodeString(312895159));
        }

        ExportContentToFile(filePath);
        Guid id = GetSmartObjectProvider().AddLinkedFile(placedResource, filePath);
        this.placedResource.SetDocumentId(id);
        SyncResourceLinks(false);
    }

    /// <inheritdoc />
    public void ReplaceContentIfSupported(string filePath)
    {
        // Accepts only content whose data source is PsdMetadata.
        if (GetSmartObjectProvider().GetDataSource(placedResource.GetDocumentId()) is not PsdMetadata)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312895010));
        }

        ReplaceContentFromFile(filePath);
    }

    /// <inheritdoc />
    public void RefreshRenderedImage()
    {
        // Re-renders from the current content without rescaling (the flag is true). Any exception
        // from loading or applying is caught and discarded.
        try
        {
            using Image image = this.LoadContentImage(null);
            ApplyRasterImage(image, null, true);
        }
        catch (Exception)
        {
        }
    }

    public SmartObjectLayer CloneWithProvider()
    {
        return GetSmartObjectProvider().ConvertToEmbedded(this);
    }

    /// <summary>
    /// Requires the container to be a PsdImage, or the cast throws. The header, palette and
    /// resource blocks are cloned or reloaded so that the copy owns them, and the layer settings
    /// are copied. A decoded suffix is added to both names, and the copy is deselected and inserted
    /// right after this layer.
    /// </summary>
    public SmartObjectLayer CreateDuplicate()
    {
        PsdImage psdImage = (PsdImage)Container;
        var layerGroups = psdImage.GetLayerAndMaskInfo().GetLayerGroupRegistry();
        var header = GetHeader().Clone();
        var palette = RawColorPalette.FromPalette(this.Palette);
        var resources = PsdLoader2.ReloadBlocks(this.GetResources());

        var result = new SmartObjectLayer(header, palette, layerGroups, resources);

        result.SetRectangle(this.GetRectangle());
        result.SetBlendModeKey(this.GetBlendModeKey());
        result.SetOpacity(this.GetOpacity());
        result.SetClipping(this.GetClipping());
        result.SetFlags(this.GetFlags());
        result.SetFiller(this.GetFiller());
        result.SetChannels(PsdChannelInfo.CloneArray(this.GetChannels()));
        result.SetLayerMaskData(ImageSegment.CloneOrNull(this.GetLayerMaskData()));
        result.SetLayerBlendingRanges(BlendRangeSet.DeepCopy(this.GetLayerBlendingRanges()));
        result.SetName(this.GetName() + StringDecoder.DecodeString(312895990));
        result.SetLayerName(this.GetLayerName() + StringDecoder.DecodeString(312895990));
        result.SetSelected(false);
        psdImage.InsertLayerAfter(this, result);
        return result;
    }

    /// <summary>
    /// A transformer, when present, takes over rotation and cropping; otherwise the core methods
    /// run with false.
    /// </summary>
    public override void Rotate(float angle, bool isResetNeeded, Color backgroundColor)
    {
        if (this.GetTransform() != null)
        {
            this.GetTransform().SetBackground(angle, isResetNeeded, backgroundColor);
        }
        else
        {
            this.RotateCore(angle, isResetNeeded, backgroundColor, false);
        }
    }

    public override void Crop(Rectangle rectangle)
    {
        if (this.GetTransform() != null)
        {
            this.GetTransform().Crop(rectangle);
        }
        else
        {
            this.CropCore(rectangle, false);
        }
    }

    /// <summary>
    /// Returns the smart block if one exists, otherwise the placed block. For example, resources
    /// [ModelSnapshot, PageFrameRecord, ModelSnapshot] stop at index 1, giving placed 0, smart 1
    /// and the PageFrameRecord as the result.
    /// </summary>
    internal static WarpDescriptorBase FindPlacedResource(ResourceBase[] resources, out int placedResourceIndex, out int smartResourceIndex)
    {
        placedResourceIndex = -1;
        smartResourceIndex = -1;
        ModelSnapshot placedResource = null;
        PageFrameRecord smartResource = null;
        for (int i = 0; i < resources.Length; i++)
        {
            ResourceBase item = resources[i];
            WarpDescriptorBase placed = item as WarpDescriptorBase;
            if (placed != null)
            {
                if (item is not PageFrameRecord smart)
                {
                    placedResource = (ModelSnapshot)placed;
                    placedResourceIndex = i;
                }
                else if (smartResource == null)
                {
                    smartResource = smart;
                    smartResourceIndex = i;
                }

                // The scan stops once both kinds are found. Until then, a later placed match
                // replaces the earlier one and its index; the first smart match is kept.
                if (placedResource != null && smartResource != null)
                    break;
            }
        }

        // Throws when neither kind was found, or when a placed block coexists with a
        // MetaRecordFirst smart block.
        CheckResources(smartResource, placedResource);
        return (WarpDescriptorBase)smartResource ?? placedResource;
    }

    /// <summary>
    /// A non-raster image only changes the layout (Vector, or else Unknown), and an ImageStack
    /// layout is kept; its pixels are not applied. A raster image upgrades an Unknown or Vector
    /// layout to Raster and leaves other layouts as they are.
    /// </summary>
    internal void ApplyRasterImage(Image image, ResolutionSetting resolution, bool isSmartScaleFilterResourcesOnly)
    {
        ItemType referenceType = this.placedResource.GetLayout();
        if (image is not RasterImage rasterImage)
        {
            if (referenceType != ItemType.ImageStack)
            {
                this.placedResource.SetLayout(image is VectorImage ? ItemType.Vector : ItemType.Unknown);
            }

            return;
        }

        if (referenceType is ItemType.Unknown or ItemType.Vector)
        {
            placedResource.SetLayout(ItemType.Raster);
        }

        ApplyRasterPixels(rasterImage, resolution, isSmartScaleFilterResourcesOnly);
    }

    internal override void OnContainerSet()
    {
        // The provider is resolved after the base handling, so it follows the new container.
        base.OnContainerSet();
        this.smartObjectProvider = this.FindSmartObjectProvider();
    }

    internal override void OnResourcesChanged()
    {
        base.OnResourcesChanged();
        // Recomputes the placed resource and both indices whenever the blocks change.
        this.UpdatePlacedResource();
    }

    internal void SetPlacedGuid(Guid contentsId)
    {
        this.placedResource.SetDocumentId(contentsId);
    }

    /// <param name="updateContentsOnly">Flag indicating that only contents should be updated.</param>
    internal void SyncResourceLinks(bool updateContentsOnly)
    {
        // A ModelSnapshot layer must have a placed index and no smart index. A MetaRecordFirst
        // layer must have a smart index and no placed index. Otherwise the method throws.
        bool isSmartLayer = placedResource is MetaRecordFirst;
        bool isPlacedLayer = placedResource is ModelSnapshot;

        if ((isPlacedLayer && (smartResourceIndex >= 0 || placedResourceIndex < 0)) ||
            (isSmartLayer && (smartResourceIndex < 0 || placedResourceIndex >= 0)))
        {
            throw new PsdImageException(StringDecoder.DecodeString(312895882));
        }

        // A MetaRecordFirst layer is already in its full form, so a full sync has nothing to do.
        if (isSmartLayer && !updateContentsOnly)
        {
            return;
        }

        DocumentWrapper tuple = new DocumentWrapper(placedResource);
        if (isPlacedLayer)
        {
            UpdatePlacedLayer(updateContentsOnly, tuple);
        }
        else if (isSmartLayer)
        {
            // For a contents-only sync of a MetaRecordFirst layer, the smart slot gets a metadata
            // copy and a new snapshot block is appended. The layer then points at the new smart
            // block.
            var smartResource = tuple.CreateMetadataCopy();
            var placedResource = tuple.CreateSnapshot();
            GetResources()[smartResourceIndex] = smartResource;
            AddResource(placedResource);
            this.placedResource = smartResource;
        }
        else
        {
            // Covers a placed resource that is neither ModelSnapshot nor MetaRecordFirst.
            this.UpdateSmartLayer(updateContentsOnly, tuple);
        }
    }

    private static void CheckResources(PageFrameRecord smartResource, ModelSnapshot placedResource)
    {
        if (smartResource == null && placedResource == null)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312895909));
        }

        if (placedResource != null && smartResource is MetaRecordFirst)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312895824));
        }
    }

    /// <summary>
    /// Starts from the image's own resolution and forces 72 on both axes for GIF. For PNG it forces
    /// 72 only on an axis whose stored resolution info is zero. For example, a PNG with stored
    /// horizontal 0 and vertical 96 gets 72 horizontally and keeps the image's vertical value.
    /// </summary>
    private static ResolutionSetting GetDefaultResolution(RasterImage image)
    {
        var result = new ResolutionSetting
        {
            HorizontalResolution = image.HorizontalResolution,
            VerticalResolution = image.VerticalResolution,
        };

        bool isGif = image.FileFormat == FileFormat.Gif;
        PngImage pngImage = image as PngImage;
        if (isGif || (pngImage != null && System.Math.Abs(pngImage.GetResolutionInfo().HorizontalResolution) < float.Epsilon))
            result.HorizontalResolution = 72;
        if (isGif || (pngImage != null && System.Math.Abs(pngImage.GetResolutionInfo().VerticalResolution) < float.Epsilon))
            result.VerticalResolution = 72;

        return result;
    }

    /// <summary>
    /// When the flag is false, the corners are rescaled first. The source pixels are then resampled
    /// into the quadrilateral, shifted by the layer's rectangle location into local coordinates,
    /// and a Width × Height buffer is written over the layer bounds.
    /// </summary>
    private void ApplyRasterPixels(RasterImage image, ResolutionSetting resolution, bool isSmartScaleFilterResourcesOnly)
    {
        DoublePoint3 coefficient;
        if (!isSmartScaleFilterResourcesOnly)
        {
            resolution ??= GetDefaultResolution(image);
            coefficient = GetScaleCoefficient(resolution);
            ScaleToImage(image.Size, coefficient);
        }

        int[] pixels = image.LoadArgb32Pixels(image.Bounds);
        var all = GetMatrix();
        var localLocation = all - GetRectangle().Location;
        int[] resultPixels = new int[Width * Height];
        RasterBuffer interpolator = new RasterBuffer(pixels, image.Size, localLocation);
        interpolator.SetPixels(resultPixels, Size);
        SaveArgb32Pixels(Bounds, resultPixels);
    }

    private void ScaleToImage(Size sourceImageSize, DoublePoint3 coefficient)
    {
        // Multiplies the resolution ratio by the ratio of the current bounds to the new image
        // size. For example, bounds 200×100, an image 400×100 and a coefficient of (1, 1) give
        // (0.5, 1).
        DoublePoint3 scaleCoefficient = coefficient * new DoublePoint3(GetBounds().Width / (double)sourceImageSize.Width, GetBounds().Height / (double)sourceImageSize.Height);
        ImageRotator transformMatrix;

        var allPoints = GetMatrix();
        // The intersection of the matrix's diagonals seeds the rotator, which then resizes both
        // the placed corners and the non-affine corners by the same factors.
        var lastDocumentResolutionInizializationPoint = allPoints.IntersectDiagonals();
        transformMatrix = new ImageRotator(lastDocumentResolutionInizializationPoint.GetX(),
            lastDocumentResolutionInizializationPoint.GetY());
        transformMatrix.SetCorners(GetPlacedMatrix());
        transformMatrix.Resize(scaleCoefficient.GetX(), scaleCoefficient.GetY(), ResizeType.None);
        SetPlacedMatrix(transformMatrix.GetTransformedCorners());

        transformMatrix.SetCorners(GetMatrix());
        transformMatrix.Resize(scaleCoefficient.GetX(), scaleCoefficient.GetY(), ResizeType.None);
        SetMatrix(transformMatrix.GetTransformedCorners());

        var pts = GetMatrix();
        var width = pts.GetMinX();
        pts = GetMatrix();
        var height = pts.GetMinY();
        pts = GetMatrix();
        var w = (int)System.Math.Round(pts.Width());
        pts = GetMatrix();
        var h = (int)System.Math.Round(pts.Height());

        // The layer rectangle becomes the rounded minimum X and Y and the rounded size of the new
        // corner matrix.
        var x = (int)System.Math.Round(width);
        var y = (int)System.Math.Round(height);
        this.SetRectangle(new Rectangle(x, y, w, h));
        // Bounds are overwritten only after the ratio above has read the old ones.
        SetBounds(new Rectangle(0, 0, sourceImageSize.Width, sourceImageSize.Height));

        if (placedResource is PageFrameRecord updated)
        {
            updated.SetWidth(sourceImageSize.Width);
            updated.SetHeight(sourceImageSize.Height);
        }
    }

    /// <summary>
    /// A placed resource that is not a PageFrameRecord keeps scale (1, 1), and a unit other than
    /// Density throws. Otherwise the scale is the image resolution divided by the stored
    /// resolution, rounded to 6 decimals; for example, 144 over 72 gives 2.
    /// </summary>
    private DoublePoint3 GetScaleCoefficient(ResolutionSetting resolution)
    {
        if (placedResource is not PageFrameRecord distort)
        {
            return new DoublePoint3(1, 1);
        }

        if (distort.GetResolutionUnit() != MeasureUnit.Density)
        {
            throw new NotSupportedException(distort.GetResolutionUnit() + StringDecoder.DecodeString(312540076));
        }

        double del = distort.GetResolution();
        return new DoublePoint3(
            System.Math.Round(resolution.HorizontalResolution / del, 6),
            System.Math.Round(resolution.VerticalResolution / del, 6));
    }

    private void UpdateSmartLayer(bool updateContentsOnly, DocumentWrapper tuple)
    {
        // A contents-only update needs both indices and a MetaRecordSecond, and replaces the
        // placed block with a fresh snapshot.
        if (updateContentsOnly)
        {
            if (smartResourceIndex < 0 || placedResourceIndex < 0 || placedResource is not MetaRecordSecond)
            {
                throw new PsdImageException(StringDecoder.DecodeString(312895882));
            }

            GetResources()[placedResourceIndex] = tuple.CreateSnapshot();
        }
        else
        {
            // A full update replaces the smart block and removes any placed block before its index
            // is cleared, leaving the smart-only form.
            MetaRecordFirst smart = tuple.CreateLayerCopy();
            GetResources()[smartResourceIndex] = smart;
            if (placedResourceIndex >= 0)
            {
                RemoveResource(GetResources()[placedResourceIndex]);
            }
            this.placedResource = smart;
            placedResourceIndex = -1;
        }
    }

    private void UpdatePlacedLayer(bool updateContentsOnly, DocumentWrapper tuple)
    {
        // A contents-only update appends a metadata copy and leaves the placed block where it is.
        if (updateContentsOnly)
        {
            MetaRecordSecond placed = tuple.CreateMetadataCopy();
            AddResource(placed);
            return;
        }

        // The placed slot is reused for the new smart block, so the indices swap roles. This gives
        // the smart-only pattern that SyncResourceLinks expects for a MetaRecordFirst layer.
        MetaRecordFirst smart = tuple.CreateLayerCopy();
        GetResources()[placedResourceIndex] = smart;
        this.placedResource = smart;
        smartResourceIndex = placedResourceIndex;
        placedResourceIndex = -1;
    }

    private byte[] GetContentsCore()
    {
        Guid contentsId = placedResource.GetDocumentId();
        return smartObjectProvider.GetDataSourceBytes(contentsId);
    }

    private void SetContentsCore(byte[] contents)
    {
        // Null contents are rejected before the provider is touched.
        if (contents == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312895760), StringDecoder.DecodeString(312895783));
        }

        var smartObjectId = placedResource.GetDocumentId();
        smartObjectProvider.SetDataSourceBytes(smartObjectId, contents);
    }

    private SmartObjectContainer FindSmartObjectProvider()
    {
        // Returns null for any container that is not a PsdImage.
        PsdImage psdImage = Container as PsdImage;
        if (psdImage != null)
        {
            return psdImage.GetSmartObjectProvider();
        }

        return null;
    }

    private void UpdatePlacedResource()
    {
        // Both index fields are written through the out parameters together with the chosen block.
        placedResource = FindPlacedResource(GetResources(), out placedResourceIndex, out smartResourceIndex);
    }
}
