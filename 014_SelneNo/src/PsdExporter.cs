/*
 * Writes a PsdImage out as a PSD or PSB stream in one of two ways. ExportSingleImage writes the
 * sections directly: header, color mode data, resources, layer and mask info, then compressed
 * pixel data. When the source is open read-only it copies the source bytes verbatim instead. The
 * staged path runs BeginExport, which builds the working _psdImage and keeps the target stream,
 * then RenderRaster, which fills that image or a new layer, then EndExport, which saves and
 * disposes it. _serializingCompleted links the two paths: once the direct path has written the
 * stream, EndExport skips saving _psdImage.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;
using SelneNo.ImageOptions;
using SelneNo.Metadata;
using SelneNo.ProgressManagement;
using SelneNo.Sources;
using System;
using System.IO;
using System.Linq;

[Tag]
internal sealed class PsdExporter : ImageExporterBase
{
    /// <summary>
    /// True from BeginExport until the end of the first RenderRaster call. While it is set,
    /// RenderRaster writes into the image's first layer instead of only appending a new one.
    /// </summary>
    private bool _serializedDirectly;
    /// <summary>
    /// Set in BeginExport when the chosen color mode carries more channels than its color
    /// components: RGB above 3, or CMYK above 4.
    /// </summary>
    private bool _hasTransparentBackgroundLayer;
    private Stream _stream;
    private PsdImage _psdImage;
    /// <summary>
    /// Once set, EndExport does not save _psdImage, because the direct path has already written the
    /// whole stream.
    /// </summary>
    private bool _serializingCompleted;

    protected override bool AllowsMultipageExport() => false;

    protected override string GetFormatName() => "image/vnd.adobe.photoshop";

    /// <summary>
    /// Only PsdImage sources are accepted, and only when no page selection is given or all pages
    /// are requested.
    /// </summary>
    protected override bool CanExport(Image image, ImageOptionsBase options)
    {
        if (!(image is PsdImage))
        {
            return false;
        }

        return options.MultiPageOptions == null || options.MultiPageOptions.Mode == MultiPageMode.AllPages;
    }

    protected override bool ShouldStopExport()
    {
        return false;
    }

    protected override void ExportSingleImage(Image image, Stream stream, ImageOptionsBase options, Rectangle desiredSize)
    {
        // The options must be PsdOptions. The exception names the local variable as the parameter.
        var psdOptions = options as PsdOptions;
        if (psdOptions == null)
        {
            throw new System.ArgumentException("Options", nameof(psdOptions));
        }

        // Indexed and Duotone output builds its color mode data block from the palette below, so a
        // missing palette is rejected before anything is written.
        IColorPalette customColors = psdOptions.Palette;
        if (customColors == null)
        {
            if (psdOptions.ColorMode == ColorModes.Indexed || psdOptions.ColorMode == ColorModes.Duotone)
            {
                throw new System.ArgumentException("Indexed / Duotone color mode reading requires palette.");
            }
        }

        // An empty target rectangle means the whole image, so the header and the pixel area then
        // use image.Bounds.
        if (desiredSize.IsEmpty)
        {
            desiredSize = image.Bounds;
        }

        // Holding the source's stream lock stops other users of the same source from moving its
        // position while pixels are read. Without a source stream a fresh object is locked, which
        // excludes nobody.
        object syncRoot = image.DataStreamContainer != null ? image.DataStreamContainer.SyncRoot : new object();
        var rasterImage = (RasterImage)image;
        lock (syncRoot)
        {
            using (var dataStreamContainer = new StreamContainer(stream))
            {
                lock (dataStreamContainer.SyncRoot)
                {
                    var psdImage = image as PsdImage;
                    // A read-only source still has its file bytes, so they are rewound to 0 and
                    // copied as they are. _serializingCompleted is set before returning so that
                    // EndExport does not write _psdImage after them.
                    if (psdImage != null && psdImage.GetPsdHeader().IsOpenInReadOnlyMode && image.DataStreamContainer != null)
                    {
                        image.DataStreamContainer.Position = 0;
                        StreamTextReader.CopyStream(image.DataStreamContainer, dataStreamContainer);
                        _serializingCompleted = true;
                        return;
                    }
                    else
                    {
                        // Six relative-progress events follow: at the start, after the header,
                        // after the color data, before and after the layer info, and before the
                        // pixels. This matches the step count given here.
                        var progressEventHandlerInfo = ProgressHandlerWrapper.CreateFromHandler(6, options.ProgressEventHandler);
                        ProgressTracker.TryRaiseProgressEvent(progressEventHandlerInfo, EventType.RelativeProgress);

                        // Header dimensions come from desiredSize, not from the image bounds, so a
                        // smaller target gives a smaller canvas in the output.
                        var header = CreateHeader(psdOptions);
                        header.SetHeight(desiredSize.Height);
                        header.SetWidth(desiredSize.Width);
                        header.WriteTo(dataStreamContainer);

                        ProgressTracker.TryRaiseProgressEvent(progressEventHandlerInfo, EventType.RelativeProgress);

                        // The color mode data section is always written, empty unless the mode is
                        // Indexed or Duotone, because the PSD layout places it between the header
                        // and the resources.
                        var colorModeDataBlock = new RawEntryBlock();
                        if (psdOptions.ColorMode == ColorModes.Indexed || psdOptions.ColorMode == ColorModes.Duotone)
                        {
                            var indexedPalette = PaletteConverter2.ToRawPalette(psdOptions.Palette);
                            colorModeDataBlock.SetRawEntriesData(indexedPalette.RawEntries);
                            // From here on the converted raw palette replaces the user palette for
                            // the resources, the layer saving and the pixel loader.
                            customColors = indexedPalette;
                        }
                        colorModeDataBlock.Save(dataStreamContainer);

                        ProgressTracker.TryRaiseProgressEvent(progressEventHandlerInfo, EventType.RelativeProgress);

                        var resourcesDataBlock = new PsdResourceCollection() { Resources = PaletteConverter2.BuildTransparencyList(psdOptions.Resources, customColors, psdOptions.Version).ToArray() };
                        resourcesDataBlock.WriteTo(dataStreamContainer, psdOptions.Version);

                        // Indexed and Duotone output gets an empty layer section; other modes
                        // reuse the source's own layer and mask info.
                        var layersDataBlock = new PsdLayerInfo();

                        if (image is PsdImage && psdOptions.ColorMode != ColorModes.Indexed && psdOptions.ColorMode != ColorModes.Duotone)
                        {
                            layersDataBlock = ((PsdImage)image).GetLayerAndMaskInfo();
                        }

                        // This runs on the source image itself, before its layer info is saved
                        // below.
                        if (psdOptions.RemoveGlobalTextEngineResource)
                        {
                            ((PsdImage)image).RemoveSpecialAdditionalInfo();
                        }

                        ProgressTracker.TryRaiseProgressEvent(progressEventHandlerInfo, EventType.RelativeProgress);
                        layersDataBlock.Save(dataStreamContainer, psdOptions.ChannelBitsCount, customColors, header, (short)psdOptions.CompressionMethod);
                        ProgressTracker.TryRaiseProgressEvent(progressEventHandlerInfo, EventType.RelativeProgress);

                        var compressionBlock = new PsdLoadContext();
                        // Only RLE is kept; any other requested method is written as Raw. The
                        // pixel loader below is built for that same method.
                        compressionBlock.SetCompressionMethod(psdOptions.CompressionMethod == CompressionMethod.RLE ? CompressionMethod.RLE : CompressionMethod.Raw);
                        compressionBlock.WriteCompressionMethod(dataStreamContainer);
                        // The loader starts at the current stream position, which is just after
                        // the compression method written above.
                        using (
                            var imageLoader = CodecRegistry3.LoadBlock(
                                new PsdImageFormat(header.GetColorMode(), compressionBlock.GetCompressionMethod(), header.GetBitDepth()),
                                dataStreamContainer,
                                dataStreamContainer.Position,
                                header,
                                customColors))
                        {
                            IPartialArgb32PixelLoader partialPixelLoader = imageLoader;
                            if (image is PsdImage)
                            {
                                var sourceImage = (PsdImage)image;
                                // With RefreshImagePreviewData set and at least one layer, pixels
                                // come from a LayerCompositor that merges the layers into
                                // imageLoader instead of straight from the source. The compositor
                                // has its own progress, counted per layer.
                                if (psdOptions.RefreshImagePreviewData && sourceImage.GetLayerItems().Length > 0)
                                {
                                    var layers = sourceImage.GetLayers();
                                    var progress = ProgressHandlerWrapper.CreateFromHandler(layers.Length, options.ProgressEventHandler);
                                    partialPixelLoader = new LayerRenderer.LayerCompositor(layers, image.Bounds, sourceImage.GetPsdHeader(), imageLoader, progress);
                                    ((LayerRenderer.LayerCompositor)partialPixelLoader).DispatchProcessing(sourceImage.GetResourceData(), sourceImage.Usage);
                                }
                            }

                            ProgressTracker.TryRaiseProgressEvent(progressEventHandlerInfo, EventType.RelativeProgress);

                            // Only the overlap of the image and the target is read. For example,
                            // bounds of 100x100 and a desiredSize of (50,50,100,100) give
                            // (50,50,50,50). With no overlap no pixels are loaded, but Complete
                            // still runs.
                            var area = Rectangle.Intersect(image.Bounds, desiredSize);

                            using (var dataproc = new PartialArgb32Loader4(rasterImage, desiredSize, partialPixelLoader, psdOptions, true, 0))
                            {
                                if (area.Width > 0 && area.Height > 0)
                                {
                                    // Transparency by background color support
                                    if (rasterImage.HasTransparentColor)
                                    {
                                        // When the image has a transparent color, the wrapper
                                        // receives that color and the background color as ARGB
                                        // values before the pixels reach dataproc.
                                        var pixelLoaderOptions = new PartialArgbLoaderWrapper(rasterImage.TransparentColor.ToArgb(), rasterImage.BackgroundColor.ToArgb(), dataproc);
                                        rasterImage.LoadPartialArgb32Pixels(area, pixelLoaderOptions);
                                    }
                                    else
                                    {
                                        rasterImage.LoadPartialArgb32Pixels(area, dataproc);
                                    }
                                }
                                dataproc.Complete();
                            }
                        }
                    }
                }
            }
        }
        _serializingCompleted = true;
    }

    protected override void RenderRaster(ExporterBase.PageContext metadata, RasterImage image, Stream stream, ImageOptionsBase options, Rectangle boundsRectangle)
    {
        // The first page of a PsdImage bypasses _psdImage and is written by the direct path, which
        // also marks serializing as completed.
        if (image is PsdImage && metadata.GetExportedCount() == 1)
        {
            ExportSingleImage(image, stream, options, boundsRectangle);
            return;
        }

        RasterImage imageToSave;
        // The first page goes into _psdImage itself, resized to the target if needed. The
        // exception is a target with a transparent background layer and a non-PSD source with
        // alpha; in that case, and for later pages, the pixels go into a layer.
        if (metadata.GetExportedCount() == 1 && (!_hasTransparentBackgroundLayer || !image.HasAlpha || image is PsdImage))
        {
            if (_psdImage.Size != boundsRectangle.Size)
            {
                _psdImage.Resize(boundsRectangle.Width, boundsRectangle.Height);
            }
            imageToSave = _psdImage;
        }
        else
        {
            // On the first layer write, a new layer is added but the pixels go to layer 0. Layer 1
            // is disposed and dropped, so only one layer remains.
            if (_serializedDirectly)
            {
                // source image pixels serialized directly
                _psdImage.AddNewLayer();

                imageToSave = _psdImage.GetLayers()[0];

                var images = _psdImage.GetLayers();
                if (images.Length > 1)
                {
                    images[1].Dispose();
                    Array.Resize(ref images, 1);
                    _psdImage.SetLayers(images);
                }
            }
            else
            {
                imageToSave = _psdImage.AddNewLayer();
            }
        }

        // The pixels are copied as a whole first. The overlap with boundsRectangle is then loaded
        // again through a RasterPixelSaver into the same target.
        RasterImageHelper.CopyPixels(image, imageToSave);

        Rectangle area = Rectangle.Intersect(image.Bounds, boundsRectangle);
        if (area.Width > 0 && area.Height > 0)
        {
            IPartialArgb32PixelLoader layerLoader = new RasterPixelSaver(imageToSave);
            using (var dataproc = new PartialArgb32Loader4(image, boundsRectangle, layerLoader, options, true, 0))
            {
                image.LoadPartialArgb32Pixels(area, dataproc);
                dataproc.Complete();
            }
        }

        // Cleared here so that later layer writes append a layer instead of reusing layer 0.
        _serializedDirectly = false;
    }

    /// <summary>
    /// With vectorization options, a separate vectorizing PsdImage, sized like _psdImage, receives
    /// the vector image's visible-portion transform; this needs _psdImage to have been set by
    /// BeginExport. Otherwise the shared rasterizer is used.
    /// </summary>
    protected override RasterImage CreateRaster(ImageOptionsBase options, Rectangle rectangle, VectorImage appliedVectorImage)
    {
        var psdOptions = options as PsdOptions;
        if (psdOptions != null && psdOptions.VectorizationOptions != null)
        {
            var converter = new PsdVectorExporter(createVectorizingPsdImage(_psdImage.GetResourceData(), psdOptions, _psdImage.Width, _psdImage.Height), psdOptions);
            var rasterizationTransform = appliedVectorImage.RasterizationTransform(options, RasterMode.VisiblePortion, rectangle);
            converter.Accept(rasterizationTransform);
            return converter.GetImage();
        }
        else
        {
            return VectorRasterizer.RasterizeVectorImage(appliedVectorImage, options, rectangle);
        }
    }

    protected override void BeginExport(Image image, Stream stream, ImageOptionsBase options, ExporterBase.PageContext metadata, Rectangle boundsRectangle, bool saveHeader)
    {
        // The target size defaults to boundsRectangle. For a multipage source whose bounds match
        // the image size, the selected page's size is used instead. That page is the single listed
        // page when exactly one is given, otherwise page 0; for example, Pages = {2} takes the
        // width and height of page 2.
        int width = boundsRectangle.Width;
        int height = boundsRectangle.Height;
        var iImage = image as IMultipageImage;
        if (iImage != null && boundsRectangle.Size == image.Size)
        {
            var num = 0;
            if (options.MultiPageOptions != null)
            {
                if (options.MultiPageOptions.Pages != null && options.MultiPageOptions.Pages.Length == 1)
                {
                    num = options.MultiPageOptions.Pages[0];
                }
            }

            if (iImage.Pages != null && iImage.Pages.Length != 0)
            {
                width = iImage.Pages[num].Width;
                height = iImage.Pages[num].Height;
            }
        }

        // The working image and the target stream are set up only when saveHeader is false. The
        // options must then be PsdOptions, because they are cast without a check.
        if (!saveHeader)
        {
            _stream = stream;
            var psdOptions = (PsdOptions)options;
            _psdImage = new PsdImage(
                width,
                height,
                psdOptions.Palette,
                psdOptions.ColorMode,
                psdOptions.ChannelBitsCount,
                psdOptions.ChannelsCount,
                psdOptions.Version,
                psdOptions.CompressionMethod)
            {
                XmpData = ImageMetadata.CreateXmpPacket(image, (ImageOptionsBase)psdOptions)
            };
            // Source resource data is applied to the new image before any page is rendered into
            // it.
            _psdImage.ApplyHandler(image.GetResourceData());
            _serializedDirectly = true;
            _hasTransparentBackgroundLayer = psdOptions.ColorMode == ColorModes.Rgb && psdOptions.ChannelsCount > 3
                                             || psdOptions.ColorMode == ColorModes.Cmyk && psdOptions.ChannelsCount > 4;
        }
    }

    /// <summary>
    /// Saving happens only on the staged path, and only if the direct path has not already written
    /// the stream. _psdImage is disposed either way.
    /// </summary>
    protected override void EndExport(bool saveHeader, ExporterBase.PageContext metadata)
    {
        if (_psdImage != null)
        {
            if (!saveHeader)
            {
                if (!_serializingCompleted)
                {
                    _psdImage.Save(_stream);
                }
            }
            _psdImage.Dispose();
        }
    }

    /// <summary>
    /// Builds only the format fields; the caller sets width and height. Psd gives a PsdHeader, Psb
    /// gives a MaxDimensionFormat, and any other version throws PsdImageException.
    /// </summary>
    private PsdHeader CreateHeader(PsdOptions psdOptions)
    {
        PsdHeader header;
        switch (psdOptions.PsdVersion)
        {
            case PsdVersion.Psd:
                header = new PsdHeader();
                break;
            case PsdVersion.Psb:
                header = new MaxDimensionFormat();
                break;
            default:
                throw new PsdImageException("Unsupported PSD version.");
        }

        header.SetBitDepth(psdOptions.ChannelBitsCount);
        header.SetChannels(psdOptions.ChannelsCount);
        header.SetColorMode(psdOptions.ColorMode);
        return header;
    }

    /// <summary>
    /// The image is created from a clone of the options that points at an in-memory stream and has
    /// IgnoreAfterCreate set. The clone is disposed once the image exists; then the resources are
    /// applied and flattened image data is switched on.
    /// </summary>
    private PsdImage createVectorizingPsdImage(object ImageResourceData, PsdOptions psdOptions, int width, int height)
    {
        PsdImage psdImage;
        using (ImageOptionsBase cloneOptions = psdOptions.Clone())
        {
            cloneOptions.Source = new StreamSource(new MemoryStream());
            cloneOptions.IgnoreAfterCreate = true;
            psdImage = (PsdImage)Image.Create(cloneOptions, width, height);
        }

        psdImage.ApplyHandler(ImageResourceData);
        psdImage.SetUseFlattenedImageData(true);
        return psdImage;
    }

}
