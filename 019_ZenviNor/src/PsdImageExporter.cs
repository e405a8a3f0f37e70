/*
 * Writes raster images as PSD or PSB files by one of two routes. ExportImageData writes a whole
 * file at once. It either copies an already validated PSD source stream unchanged, or writes the
 * header, color-mode data, image resources, layer info and compression marker, then draws the
 * pixels through a clipped layer into a block writer. The page-based route runs BeginExport to
 * build psdImage and reset isFirstLayer and hasExtraChannels. ExportImage then fills the root
 * image or adds a layer for each page, and EndExport saves psdImage to outputStream unless isSaved
 * is set. CreateRenderer uses a profile-backed canvas when the options carry a color profile.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Psd;
using ZenviNor.Sources;

[StringValue]
internal sealed partial class PsdImageExporter : ImageExporter2 {
    /// <summary>
    /// Set by BeginExport and cleared at the end of each ExportImage call that doesn't take the
    /// direct PSD path; while true, a layer request reuses the first child instead of appending
    /// one.
    /// </summary>
    private bool isFirstLayer;
    /// <summary>
    /// True when the options ask for more channels than the color mode needs; it sends multi-page
    /// non-PSD sources into layers instead of the root image.
    /// </summary>
    private bool hasExtraChannels;
    /// <summary>
    /// Captured by BeginExport so that EndExport can save psdImage to it after every page is
    /// processed.
    /// </summary>
    private Stream outputStream;
    /// <summary>
    /// Set when ExportImageData copied a validated PSD source stream as it was, so EndExport
    /// doesn't also save psdImage.
    /// </summary>
    private bool isSaved;

    /// <summary>
    /// Passes Rectangle.Empty as the bounds; when ExportImageData receives an empty rectangle, it
    /// replaces it with the image's own bounds.
    /// </summary>
    public void Write(CadRasterImage2 image, Stream stream, ImageBase options) => Export(image, stream, options, Rectangle.Empty);

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool SupportsMultiPage() => false;

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetFormatName() => ResourceStrings2.GetString(-923696962);

    /// <summary>
    /// Direct export applies only to PsdImage2 sources, and only when there are no multi-page
    /// options or they ask for all pages; a page subset goes through the page-based route.
    /// </summary>
    protected override bool CanExportDirectly(CadRasterImage2 image, ImageBase options) {
        if (!(image is PsdImage2)) {
            return false;
        }
        if (options.GetMultiPageOptions() == null) {
            return true;
        }
        bool result = options.GetMultiPageOptions().Mode == ZenviNor.ImageOptions.MultiPageMode.AllPages;
        return result;
    }

    protected override bool IsMergedExport() => false;

    /// <summary>
    /// Before writing anything, this rejects non-PSD options, and Indexed or Duotone modes without
    /// a palette, with ArgumentException. It holds the source stream's lock (or a fresh object's)
    /// and the output container's lock for the whole write.
    /// </summary>
    protected override void ExportImageData(CadRasterImage2 image, Stream stream, ImageBase options, Rectangle bounds) {
        PsdImageOptions psdOptions = options as PsdImageOptions;
        if (psdOptions == null) {
            throw new ArgumentException(ResourceStrings2.GetString(-923697020), ResourceStrings2.GetString(-923697050));
        }
        PsdHeader header;
        IColorPalette palette = psdOptions.GetColorPalette();
        if (palette == null) {
            if (psdOptions.GetColorMode() == ColorModes.Indexed || psdOptions.GetColorMode() == ColorModes.Duotone) {
                throw new ArgumentException(ResourceStrings2.GetString(-923697045));
            }
        }
        // An empty rectangle means the whole image; any other bounds set the header size and clip
        // the drawing.
        if (bounds.IsEmpty) {
            bounds = image.GetBounds();
        }
        // With no data stream there is nothing shared to guard, so the new object locked here
        // excludes no other thread.
        object syncRoot = image.DataStreamContainer != null ? image.DataStreamContainer.SyncRoot : new object();
        RasterCanvas canvas = (RasterCanvas)image;
        lock (syncRoot) {
            StreamContainer output = new StreamContainer(stream);
            try {
                lock (output.SyncRoot) {
                    PsdImage2 psdSource = image as PsdImage2;
                    // A PsdImage2 with a validated header and an open data stream is copied from
                    // position 0 without re-encoding.
                    if (psdSource != null && psdSource.GetHeader().GetIsValidated() && image.DataStreamContainer != null) {
                        image.DataStreamContainer.Position = 0L;
                        StreamHelper.CopyStream(image.DataStreamContainer, output);
                        isSaved = true;
                        return;
                    }
                    // The 6 here matches the six Advance calls below, one after each major
                    // section.
                    IRootProvider progress = SourceAdapter.Wrap(6, options.GetFormatInfo());
                    ReaderCursor.TryApply(progress, PathCommand.Advance);
                    // Version, bits per channel, channel count and color mode come from the
                    // options; width and height come from bounds, not from the image.
                    header = CreateHeader(psdOptions);
                    header.SetHeight(bounds.Height);
                    header.SetWidth(bounds.Width);
                    header.WriteHeader(output);
                    ReaderCursor.TryApply(progress, PathCommand.Advance);
                    // Left without data except in Indexed and Duotone modes, where the converted
                    // palette's raw bytes are stored and that palette replaces the original for
                    // every later section.
                    ImageBlob colorModeData = new ImageBlob();
                    if (psdOptions.GetColorMode() == ColorModes.Indexed || psdOptions.GetColorMode() == ColorModes.Duotone) {
                        IIndexedPalette indexedPalette = PaletteConverter2.ConvertPalette(psdOptions.GetColorPalette());
                        colorModeData.SetData(indexedPalette.GetRawData());
                        palette = indexedPalette;
                    }
                    colorModeData.WriteTo(output);
                    ReaderCursor.TryApply(progress, PathCommand.Advance);
                    // The list built from the options' records, the palette and the row alignment
                    // replaces all resource entries before they are written.
                    ImageResourceSet resources = new ImageResourceSet();
                    BinaryRecord[] records = psdOptions.ToLayerArray();
                    resources.ReplaceAll(PaletteConverter2.BuildPaletteList(records, palette, psdOptions.GetRowAlignment()).ToArray());
                    resources.WriteResources(output, psdOptions.GetRowAlignment());
                    // A PsdImage2 source supplies its own layers only outside Indexed and Duotone
                    // modes; otherwise the new PsdLayerInfo is written.
                    PsdLayerInfo layerInfo = new PsdLayerInfo();
                    if (image is PsdImage2) {
                        if (psdOptions.GetColorMode() != ColorModes.Indexed && psdOptions.GetColorMode() != ColorModes.Duotone) {
                            layerInfo = ((PsdImage2)image).GetLayerCollection();
                        }
                    }
                    if (psdOptions.GetUseCompression()) {
                        ((PsdImage2)image).RemoveWrapperEntries();
                    }
                    ReaderCursor.TryApply(progress, PathCommand.Advance);
                    layerInfo.WriteLayerInfo(output, psdOptions.GetBitsPerChannel(), palette, header, (short)psdOptions.GetCompressionMethod());
                    ReaderCursor.TryApply(progress, PathCommand.Advance);
                    // Only RLE is kept as requested; every other compression method is written as
                    // Raw.
                    PsdImageLoader6 compressionWriter = new PsdImageLoader6();
                    compressionWriter.SetCompression(psdOptions.GetCompressionMethod() == CompressionType3.RLE ? CompressionType3.RLE : CompressionType3.Raw);
                    compressionWriter.WriteCompression(output);
                    // The writer is chosen from color mode, compression and bit depth, and it
                    // starts at the output position right after the compression marker.
                    BlockResult block = PsdHandlerRegistry.ReadBlock(
                        new ColorKey(header.GetColorMode(), compressionWriter.GetCompression(), header.GetBitsPerChannel()),
                        output,
                        output.Position,
                        header,
                        palette);
                    try {
                        // Pixels go straight to the block unless a merged image is requested and
                        // the PSD source has layers; then a render pipeline composites the
                        // children, paints with the user data, and feeds the block.
                        IRegionFiller filler = block;
                        if (image is PsdImage2) {
                            PsdImage2 layeredImage = (PsdImage2)image;
                            if (psdOptions.GetWriteMergedImage() && layeredImage.GetLayerList().Length != 0) {
                                ImageSource[] children = layeredImage.GetChildren();
                                IRootProvider layerProgress = SourceAdapter.Wrap(children.Length, options.GetFormatInfo());
                                filler = new PixelBlender.RenderPipeline(
                                    children,
                                    image.GetBounds(),
                                    layeredImage.GetHeader(),
                                    block,
                                    layerProgress);
                                ((PixelBlender.RenderPipeline)filler).Paint(layeredImage.GetUserData());
                            }
                        }
                        ReaderCursor.TryApply(progress, PathCommand.Advance);
                        // Only the overlap of bounds and image is drawn. Example: image 0,0
                        // 100x100 and bounds 50,50 100x100 give 50,50 50x50. With no overlap
                        // nothing is drawn, but FlushPending still runs.
                        Rectangle visibleArea = Rectangle.Intersect(image.GetBounds(), bounds);
                        ClippedImageLayer layer = new ClippedImageLayer(canvas, bounds, filler, palette, true);
                        try {
                            if (visibleArea.Width > 0 && visibleArea.Height > 0) {
                                // With a background color set, the layer is wrapped in a
                                // ColorIndexRemapper built from the canvas's two background color
                                // values.
                                if (canvas.HasBackgroundColor()) {
                                    ColorIndexRemapper remapper = new ColorIndexRemapper(
                                        canvas.GetBackgroundColor2().ToArgb(),
                                        canvas.GetBackgroundColor().ToArgb(),
                                        layer);
                                    canvas.Draw(visibleArea, remapper);
                                } else {
                                    canvas.Draw(visibleArea, layer);
                                }
                            }
                            // Runs only on success; on an exception only the disposals run: layer,
                            // then block, then the output container.
                            layer.FlushPending();
                            return;
                        } finally {
                            ((IDisposable)layer).Dispose();
                        }
                    } finally {
                        block?.Dispose();
                    }
                }
            } finally {
                ((IDisposable)output).Dispose();
            }
        }
    }

    /// <summary>
    /// A top-level PSD page is written straight through ExportImageData. Other top-level pages fill
    /// the root image, resized to bounds, unless extra channels and a non-PSD multi-page source
    /// send them to a layer. Deeper pages always become layers.
    /// </summary>
    protected override void ExportImage(ImageExporter4.PageInfo page, RasterCanvas source, Stream stream, ImageBase options, Rectangle bounds) {
        if (source is PsdImage2 && page.GetDepth() == 1) {
            ExportImageData(source, stream, options, bounds);
            return;
        }
        RasterCanvas target;
        if (page.GetDepth() == 1 && (!hasExtraChannels || !source.IsMultiPage2() || source is PsdImage2)) {
            if (psdImage.GetSize() != bounds.Size) {
                psdImage.Resize(bounds.Width, bounds.Height);
            }
            target = psdImage;
        } else if (isFirstLayer) {
            psdImage.AddNewLayer();
            target = psdImage.GetChildren()[0];
            ImageSource[] children = psdImage.GetChildren();
            if (children.Length > 1) {
                children[1].Dispose();
                Array.Resize(ref children, 1);
                psdImage.SetChildren(children);
            }
        } else {
            target = psdImage.AddNewLayer();
        }
        // Properties are copied even when nothing overlaps and no pixels are drawn.
        ImagePropertyCopier.Copy(source, target);
        Rectangle visibleArea = Rectangle.Intersect(source.GetBounds(), bounds);
        if (visibleArea.Width > 0 && visibleArea.Height > 0) {
            // Drawn pixels go into target; unlike ExportImageData, no palette is given to the
            // clipped layer.
            IRegionFiller filler = new RegionDrawer(target);
            ClippedImageLayer layer = new ClippedImageLayer(source, bounds, filler, null, true);
            try {
                source.Draw(visibleArea, layer);
                layer.FlushPending();
            } finally {
                ((IDisposable)layer).Dispose();
            }
        }
        // Cleared even when nothing was drawn, so every later layer request appends a new layer.
        isFirstLayer = false;
    }

    /// <summary>
    /// With PSD options that carry a color profile, this renders through a fresh profile image,
    /// passing psdImage's DpiX and DpiY as its width and height, so BeginExport must already have
    /// created psdImage. Otherwise it delegates to ImageRenderer2.Render.
    /// </summary>
    protected override RasterCanvas CreateRenderer(ImageBase options, Rectangle bounds, SizedElementBase element) {
        PsdImageOptions psdOptions = options as PsdImageOptions;
        RasterCanvas result;
        if (psdOptions != null && psdOptions.GetColorProfile() != null) {
            RenderController controller = new RenderController(
                CreateProfileImage(psdImage.GetUserData(), psdOptions, psdImage.GetDpiX(), psdImage.GetDpiY()),
                psdOptions);
            ToleranceValue tolerance = element.CreateRenderer(options, FillMode.Solid, bounds);
            controller.Render(tolerance);
            return controller.GetCanvas();
        }
        result = ImageRenderer2.Render(element, options, bounds);
        return result;
    }

    /// <summary>
    /// For a scene node whose size equals bounds, width and height come from a child: child 0, or
    /// the single page listed in the multi-page options (Pages = {3} picks child 3). No child list
    /// leaves the bounds size.
    /// </summary>
    protected override void BeginExport(CadRasterImage2 image, Stream stream, ImageBase options, ImageExporter4.PageInfo page, Rectangle bounds, bool skipInitialization) {
        int width = bounds.Width;
        int height = bounds.Height;
        if (image is ISceneNode) {
            if (bounds.Size == image.GetSize()) {
                int pageIndex = 0;
                if (options.GetMultiPageOptions() != null) {
                    if (options.GetMultiPageOptions().Pages != null && options.GetMultiPageOptions().Pages.Length == 1) {
                        pageIndex = options.GetMultiPageOptions().Pages[0];
                    }
                }
                ISceneNode node = (ISceneNode)image;
                if (node.GetChildren() != null && node.GetChildren().Length != 0) {
                    width = node.GetChildren()[pageIndex].GetDpiX();
                    height = node.GetChildren()[pageIndex].GetDpiY();
                }
            }
        }
        // With skipInitialization set, the size work above has no effect; outputStream, psdImage
        // and both flags keep their previous values.
        if (skipInitialization) return;
        outputStream = stream;
        // A direct cast, so options of another type throw InvalidCastException here.
        PsdImageOptions psdOptions = (PsdImageOptions)options;
        psdImage = new PsdImage2(
            width, height,
            psdOptions.GetColorPalette(),
            psdOptions.GetColorMode(),
            psdOptions.GetBitsPerChannel(),
            psdOptions.GetChannelCount(),
            psdOptions.GetRowAlignment(),
            psdOptions.GetCompressionMethod());
        if (psdOptions.GetXmpPacket() != null) {
            psdImage.SetImageBlock(psdOptions.GetXmpPacket().Clone());
        }
        isFirstLayer = true;
        // Example: Rgb with 4 channels or Cmyk with 5 sets the flag; Rgb with 3 doesn't, and other
        // color modes never do.
        hasExtraChannels =
            (psdOptions.GetColorMode() == ColorModes.Rgb && psdOptions.GetChannelCount() > 3) ||
            (psdOptions.GetColorMode() == ColorModes.Cmyk && psdOptions.GetChannelCount() > 4);
    }

    /// <summary>
    /// When cancelled this does nothing; otherwise psdImage is saved unless a direct copy already
    /// wrote the output, and it is disposed in both cases.
    /// </summary>
    protected override void EndExport(bool cancelled, ImageExporter4.PageInfo page) {
        if (!cancelled) {
            if (!isSaved) {
                psdImage.Save(outputStream);
            }
            psdImage.Dispose();
        }
    }

    /// <summary>
    /// Psd selects a PsdHeader and Psb an ImageOptions2 used as the header; any other version
    /// throws PsdImageException. Width and height are left for the caller to set.
    /// </summary>
    private PsdHeader CreateHeader(PsdImageOptions options) {
        PsdVersion version = options.GetPsdVersion();
        PsdHeader header;
        if (version == PsdVersion.Psd) {
            header = new PsdHeader();
        } else if (version == PsdVersion.Psb) {
            header = new ImageOptions2();
        } else {
            throw new PsdImageException(ResourceStrings2.GetString(-923697152));
        }
        header.SetBitsPerChannel(options.GetBitsPerChannel());
        header.SetChannelCount(options.GetChannelCount());
        header.SetColorMode(options.GetColorMode());
        return header;
    }

    /// <summary>
    /// Builds the image from a clone of the options whose source is a new memory stream, marked
    /// stale. The clone is disposed once the image exists, and the image keeps the given user data
    /// with IgnoreAfterSave set.
    /// </summary>
    private PsdImage2 CreateProfileImage(object userData, PsdImageOptions options, int width, int height) {
        PsdImage2 result;
        using (ImageBase profileOptions = options.Clone()) {
            profileOptions.SetSource(
                new StreamSource(
                    new MemoryStream()));
            profileOptions.SetIsStale(true);
            result = (PsdImage2)CadRasterImage2.CreateFromSource(profileOptions, width, height);
        }
        result.SetUserData(userData);
        result.IgnoreAfterSave = true;
        return result;
    }
}
