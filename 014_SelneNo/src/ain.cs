/*
 * Writes images to PSD through the RasterizingExporter pipeline, and supplies a BigTiff exporter
 * descriptor. For a PSD source, WriteImage either copies the verified original bytes or writes
 * header, color-mode data, resources, layers and channel data in order, then streams pixels into
 * it. For other rasters, BeginSave builds a working PsdImage2 sized from the export area or a
 * chosen page, and ExportRaster copies each frame into that image or into a layer. EndSave then
 * saves the working image unless WriteImage already wrote the stream, and disposes it. The isSaved
 * and isFirstFrame fields carry state between these calls.
 */
using System;
using System.IO;

using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;
using SelneNo.ImageOptions;
using SelneNo.Metadata;
using SelneNo.ProgressManagement;
using SelneNo.Sources;

[Label]
internal sealed class PsdExporter : RasterizingExporter
{
    /// <summary>
    /// Set true by BeginSave and cleared by ExportRaster; it selects the branch that reuses layer 0
    /// for the first layered frame.
    /// </summary>
    private bool isFirstFrame;
    /// <summary>
    /// True for RGB with more than 3 channels or CMYK with more than 4. For a single non-PSD frame
    /// that has alpha, it sends pixels into a layer instead of the composite image.
    /// </summary>
    private bool hasExtraChannels;
    /// <summary>
    /// Kept from BeginSave so that EndSave can save the working image to it.
    /// </summary>
    private Stream outputStream;
    private PsdImage2 psdImage;
    /// <summary>
    /// Set once WriteImage has written the stream, so EndSave does not save the working image over
    /// that output.
    /// </summary>
    private bool isSaved;

    protected override bool SupportsMultiPage()
    {
        return false;
    }

    protected override string FormatName()
    {
        return StringTable.GetString(1522905204);
    }

    /// <summary>
    /// Accepts only PsdImage2 sources, and only when no multipage options are given or they ask for
    /// all pages.
    /// </summary>
    protected override bool CanExportImage(Image image, ImageOptionsBase imageOptions)
    {
        return image is PsdImage2 &&
               (imageOptions.MultiPageOptions == null ||
                imageOptions.MultiPageOptions.Mode == MultiPageMode.AllPages);
    }

    protected override bool CanExportWithoutCopy()
    {
        return false;
    }

    ///<param name="image">Image</param>
    ///<param name="stream">Stream, image will be saved into</param>
    ///<param name="imageOptions">Options</param>
    ///<param name="exportArea">Area of image which should be saved</param>
    protected override void WriteImage(
        Image image, 
        Stream stream, 
        ImageOptionsBase imageOptions, 
        Rectangle exportArea
    )
    {
        PsdOptions psdOptions = imageOptions as PsdOptions;
        // Options that are not PsdOptions fail at once, before any byte is written.
        if (psdOptions == null)
        {
            throw new ArgumentException(StringTable.GetString(1522905214), StringTable.GetString(1522905180));
        }
        IColorPalette palette = psdOptions.Palette;
        // Indexed and duotone modes need a palette, because the color-mode block below is built
        // from it.
        if (palette == null && (psdOptions.ColorMode == ColorModes.Indexed || psdOptions.ColorMode == ColorModes.Duotone))
        {
            throw new ArgumentException(StringTable.GetString(1522905153));
        }
        // An empty area means export the whole image Bounds.
        if (exportArea.IsEmpty)
        {
            exportArea = image.Bounds;
        }
        // Saving can change DataStreamContainer position so make lock for this instance and DataStreamContainer
        lock (image.DataStreamContainer != null ? image.DataStreamContainer.SyncRoot : new object())
        {
            RasterImage rasterImage = (RasterImage) image;
            using (var streamContainer = new StreamContainer(stream))
            {
                lock (streamContainer.SyncRoot)
                {
                    PsdImage2 sourceImage = image as PsdImage2;
                    // A verified PSD source with a backing stream is copied byte for byte from
                    // position 0. The options and export area are ignored, and isSaved then keeps
                    // EndSave from writing again.
                    if (sourceImage != null && sourceImage.GetHeader().IsVerified && image.DataStreamContainer != null)
                    {
                        //Just copy original file into mew destination
                        image.DataStreamContainer.Position = 0;
                        StreamTextReader.CopyStream(image.DataStreamContainer, streamContainer);
                        isSaved = true;
                        return;
                    }
                    // The count of 6 matches the six HasEvent calls that follow, one after each
                    // section.
                    IProgressSource2 progress = ProgressHandlerWrapper.Create(6, imageOptions.ProgressEventHandler);
                    ProgressHelper.HasEvent(progress, EventType.RelativeProgress);
                    //Color mode specific options
                    var psdDocument = this.psdImageHeaderCreate(psdOptions);
                    // Height and width come from the export area rather than the image, so the
                    // header describes the cropped output.
                    psdDocument.SetHeight(exportArea.Height); //Image height,
                    psdDocument.SetWidth(exportArea.Width); //Image width,
                    // The PSD sections must go out in this order: header, color-mode data, image
                    // resources, layer and mask data, then image data.
                    psdDocument.Write(streamContainer); //Create psd file header
                    ProgressHelper.HasEvent(progress, EventType.RelativeProgress);
                    //ColorMode and ColorMapData add them:
                    PsdDataBlock colorModeData = new PsdDataBlock();
                    // For indexed and duotone the block carries the converted palette, and that
                    // converted palette replaces palette for all later sections. Other modes write
                    // the block with no payload set.
                    if (psdOptions.ColorMode == ColorModes.Indexed ||
                        psdOptions.ColorMode == ColorModes.Duotone)
                    {
                        var indexedPalette = PaletteUtils.ConvertPalette(psdOptions.Palette);
                        colorModeData.SetPayload(indexedPalette.GetData()); //Palette color conversion
                        palette = indexedPalette;
                    }
                    colorModeData.WriteBlock(streamContainer); //Write data to file
                    ProgressHelper.HasEvent(progress, EventType.RelativeProgress);
                    //ImageResourceBlocks
                    var resourceWriter = new LayerInfoWriter();
                    BinaryRecord[] resources = null;
                    //BIM RES
                    resources = psdOptions.ResourceBlocks;
                    // The resource blocks are built from the option's blocks, the palette and the
                    // version, and written in that version's layout.
                    resourceWriter.Blocks = PaletteUtils.BuildPaletteEntries(resources, palette, psdOptions.Version).ToArray();
                    resourceWriter.Write(streamContainer, psdOptions.Version); //Write data to file
                    // The fresh LayerData stays in use for indexed and duotone output, so source
                    // layers are not carried into those modes.
                    var layers = new LayerData();
                    if (image is PsdImage2 && psdOptions.ColorMode != ColorModes.Indexed &&
                        psdOptions.ColorMode != ColorModes.Duotone)
                    {
                        layers = ((PsdImage2) image).GetLayerCollection();
                    }
                    if (psdOptions.RemoveGlobalTextEngineResource)
                        ((PsdImage2) image).RemoveHzInfo();
                    ProgressHelper.HasEvent(progress, EventType.RelativeProgress);
                    //LayerAndMaskInformation
                    layers.Save(
                        streamContainer, 
                        psdOptions.ChannelBitsCount,
                        palette, 
                        psdDocument, 
                        (short) psdOptions.CompressionMethod
                    ); //Write data to file
                    ProgressHelper.HasEvent(progress, EventType.RelativeProgress);
                    // Only RLE is kept; every other compression method is written as raw. The
                    // value written here is also part of the codec key below, so the pixel data is
                    // encoded to match the marker.
                    var channelDecoder = new ChannelDecoder();
                    channelDecoder.SetCompression(psdOptions.CompressionMethod ==
                              CompressionMethod.RLE
                        ? CompressionMethod.RLE
                        : CompressionMethod.Raw);
                    channelDecoder.Write(streamContainer); //write data to file
                    // The codec is chosen by color mode, compression and bits per channel, and it
                    // starts at the stream's current position, just after the compression field.
                    using (var channelLoader = CodecRegistry2.LoadImageData(new CodecKey(
                        psdDocument.GetColorMode(), channelDecoder.GetCompression(), 
                        psdDocument.GetBitsPerChannel()), streamContainer,
                        streamContainer.Position, psdDocument, palette))
                    {
                        IPartialArgb32PixelLoader loader = channelLoader;
                        PsdImage2 layeredImage = image as PsdImage2;
                        // With RefreshImagePreviewData set and at least one layer, the layers go
                        // through a LayerProcessor wrapped around the channel loader, with
                        // progress counted per layer. That processor then becomes the loader the
                        // pixels pass through.
                        if (layeredImage != null && psdOptions.RefreshImagePreviewData)
                        {
                            if (layeredImage.FetchLayers().Length != 0)
                            {
                                PsdLayer[] psdLayers = layeredImage.GetLayers();
                                IPartialArgb32PixelLoader loader2 =
                                    new ImageLoaders.LayerProcessor(
                                        psdLayers, image.Bounds, 
                                        layeredImage.GetHeader(), 
                                        channelLoader, 
                                        ProgressHandlerWrapper.Create
                                        (
                                            psdLayers.Length, 
                                            imageOptions.ProgressEventHandler
                                        )
                                    );
                                
                                ((ImageLoaders.LayerProcessor) loader2).Dispatch(
                                    layeredImage.GetPixelDataContainer(), 
                                    layeredImage.RenderContext
                                );
                                loader = loader2;
                            }
                        }
                        ProgressHelper.HasEvent(progress, EventType.RelativeProgress);
                        // Only the overlap of image and export area is loaded. For example, image
                        // 0,0,100,100 with area 50,50,100,100 loads 50,50,50,50; without overlap
                        // nothing is loaded.
                        Rectangle bounds = Rectangle.Intersect(image.Bounds, exportArea);
                        using (var factory = new PartialPixelLoaderWrapper
                            (
                                rasterImage, exportArea, loader, psdOptions, true, 0)
                            )
                        {
                            if (bounds.Width > 0 && bounds.Height > 0)
                            {
                                IPartialArgb32PixelLoader pixelsLoader = factory;
                                // With a transparent color set, a color-key loader given the
                                // transparent and background colors as ARGB sits between the image
                                // and the wrapper.
                                if (rasterImage.HasTransparentColor)
                                {
                                    pixelsLoader = 
                                        new Argb32ColorKeyLoader(
                                            rasterImage.TransparentColor.ToArgb(),
                                            rasterImage.BackgroundColor.ToArgb(), 
                                            factory
                                        );
                                }
                                rasterImage.LoadPartialArgb32Pixels(bounds, pixelsLoader);
                            }

                            // Runs even when the overlap is empty, and inside the using block, so
                            // it happens before the wrapper is disposed.
                            factory.FlushRemainingRows();
                        }
                    }
                }
            }
        }
        // Reached only after the full encode; it marks the output as written for EndSave.
        isSaved = true;
    }

    ///<param name="context">Export context</param>
    ///<param name="rasterImage">Image to save</param>
    ///<param name="stream">Stream,image will be saved</param>
    ///<param name="imageOptions">PsdOptions</param>
    ///<param name="exportArea">area of image to save.</param>
    protected override void ExportRaster(
        RenderHost.ExportContext context, 
        RasterImage rasterImage, Stream stream, 
        ImageOptionsBase imageOptions,
        Rectangle exportArea
    )
    {
        // A single-frame PSD goes straight to WriteImage, which writes to the stream itself and
        // bypasses the working psdImage. This early return also leaves isFirstFrame unchanged.
        if (rasterImage is PsdImage2 && context.GetFrameCount() == 1)
        {
            WriteImage(rasterImage, stream, imageOptions, exportArea);
            return;
        }

        RasterImage target;
        // A single frame lands in the working image itself unless extra channels are set, the
        // raster has alpha and it is not a PSD. Those cases, and every frame of a multi-frame
        // export, go into layers.
        if (context.GetFrameCount() == 1 && (!hasExtraChannels || !rasterImage.HasAlpha || (rasterImage is PsdImage2)))
        {
            // The working image is resized when its size differs; for example, one created at
            // 200×100 from a page size is resized for a 150×100 area.
            if (psdImage.Size != exportArea.Size)
            {
                psdImage.Resize(exportArea.Width, exportArea.Height);
            }
            target = psdImage;
        }
        else if (isFirstFrame)
        {
            // The first layered frame adds a layer but writes into layer 0. Layer 1 is then
            // disposed and the array is cut to one element, leaving a single layer.
            psdImage.AddNewLayer();
            target = psdImage.GetLayers()[0];

            var layers = psdImage.GetLayers();
            if (layers.Length > 1)
            {
                layers[1].Dispose();
                System.Array.Resize(ref layers, 1);
                psdImage.SetLayers(layers);
            }
        }
        else
            target = psdImage.AddNewLayer();

        ImageCopyHelper.CopyImageData(rasterImage, target);

        // Pixels from the overlap of raster and export area reach target through
        // RasterImagePixelLoader. With no overlap, only the data copy above takes effect.
        Rectangle intersectedRect = Rectangle.Intersect(rasterImage.Bounds, exportArea);
        if (intersectedRect.Width > 0 && intersectedRect.Height > 0)
        {
            IPartialArgb32PixelLoader factory = new RasterImagePixelLoader(target);
            using (PartialPixelLoaderWrapper wrapper = new PartialPixelLoaderWrapper(rasterImage, exportArea, factory, imageOptions, true, 0))
            {
                rasterImage.LoadPartialArgb32Pixels(intersectedRect, wrapper);
                wrapper.FlushRemainingRows();
            }
        }
        // Cleared after every frame handled here, so only the first call takes the first-layer
        // branch.
        this.isFirstFrame = false;
    }

    protected override RasterImage RasterizeVector(ImageOptionsBase options, Rectangle area, VectorImage image)
    {
        var psdOptions = options as PsdOptions;
        RasterImage rasterized;

        // This branch needs psdImage, so BeginSave must run first. The vector page is drawn by
        // PsdVectorizer into a new PsdImage2 of the working image's size, given that image's pixel
        // container. Otherwise the shared rasterization helper is used.
        if (psdOptions != null && psdOptions.VectorizationOptions != null)
        {
            // Create the raster image and pass it to the rasterization scope:
            var rasterImage = CreateRasterImage(psdImage.GetPixelDataContainer(), psdOptions, psdImage.Width, psdImage.Height);

            var factory = new PsdVectorizer(rasterImage, psdOptions);
            var page = image.ToGarmenixPage(options, ExportMode.Speed, area);
            factory.Vectorize(page);
            rasterized = factory.GetSource();
        }
        else
        {
            rasterized = VectorRasterizationHelper.RasterizeVectorImage(image, options, area);
        }

        return rasterized;
    }

    protected override void BeginSave(
        Image image, Stream stream, 
        ImageOptionsBase imageOptions, 
        RenderHost.ExportContext context,
        Rectangle exportArea, bool isNextFrame)
    {
        int width = exportArea.Width;
        int height = exportArea.Height;
        // For a multipage image exported at full size, width and height come from one page: the
        // single page listed in the options, or else page 0. For example, Pages = {2} uses page
        // 2's size.
        if ((image is IMultipageImage) && exportArea.Size == image.Size)
        {
            var pageIndex = 0;
            var multiPageOptions = imageOptions.MultiPageOptions;
            if ((multiPageOptions != null) && (multiPageOptions.Pages != null) &&
                (multiPageOptions.Pages.Length == 1))
            {
                pageIndex = multiPageOptions.Pages[0];
            }

            var multipageImage = (IMultipageImage)image;
            if ((multipageImage.Pages != null) && (multipageImage.Pages.Length > 0))
            {
                width = multipageImage.Pages[pageIndex].Width;
                height = multipageImage.Pages[pageIndex].Height;
            }
        }
        // Later frames keep the working image from the first call, so only the page-size lookup
        // above runs for them.
        if (isNextFrame)
            return;

        this.outputStream = stream;
        var psdOptions = (PsdOptions) imageOptions;
        this.psdImage = new PsdImage2
        (
            width, 
            height, 
            psdOptions.Palette,
            psdOptions.ColorMode, 
            psdOptions.ChannelBitsCount, 
            psdOptions.ChannelsCount, 
            psdOptions.Version,
            psdOptions.CompressionMethod
        )
        {
            XmpData = ImageMetadata.CreateXmpData(image, psdOptions)
        };

        this.psdImage.InvokeDefault(image.GetPixelDataContainer());

        this.isFirstFrame = true;
        // && binds tighter than ||. For example, RGB with 4 channels or CMYK with 5 sets the flag,
        // while RGB with 3 does not.
        this.hasExtraChannels = psdOptions.ColorMode == ColorModes.Rgb && psdOptions.ChannelsCount > 3 ||
                   psdOptions.ColorMode == ColorModes.Cmyk && psdOptions.ChannelsCount > 4;
    }

    /// <summary>
    /// Saves the working image only on a normal end when WriteImage has not already written the
    /// stream; it disposes the image either way.
    /// </summary>
    protected override void EndSave(bool isDisposing, RenderHost.ExportContext context)
    {
        if (psdImage != null)
        {
            if (!isDisposing && !isSaved)
            {
                psdImage.Save(outputStream);
            }
            psdImage.Dispose();
        }
    }

    ///<summary>Creates an image header exporter.</summary>
    ///<param name="options">Options</param>
    ///<returns>An image header exporter.</returns>
    private PsdHeader psdImageHeaderCreate(PsdOptions options)
    {
        // PSD and PSB each get their own header class. Any other version throws before anything is
        // written, since this runs ahead of the header Write.
        PsdVersion psdVersion = options.PsdVersion;
        PsdHeader psdDocument;
        switch (psdVersion)
        {
            case PsdVersion.Psd:
                psdDocument = new PsdHeader();
                break;
            
            case PsdVersion.Psb:
                psdDocument = new PsdLargeHeader();
                break;
            
            default:
                throw new PsdImageException(StringTable.GetString(1522905338));
        }
        psdDocument.SetBitsPerChannel(options.ChannelBitsCount);
        psdDocument.SetChannelCount(options.ChannelsCount);
        psdDocument.SetColorMode(options.ColorMode);
        return psdDocument;
    }
    
    ///<summary>Create a raster image.</summary>
    ///<param name="dataContainer">Argb32PixelDataContainer</param>
    ///<param name="options">PsdOptions</param>
    ///<param name="width">Number of pixel columns in the image</param>
    ///<param name="height">Number of pixel rows in the image</param>
    ///<returns>Image from Argb32PixelDataContainer and raster image options.</returns>
    private PsdImage2 CreateRasterImage(object dataContainer, PsdOptions options, int width, int height)
    {
        // Image.Create receives a cloned options object with a new MemoryStream source and the
        // internal flag set; the clone is disposed once the image exists. The result gets the
        // given pixel container and is marked temporary.
        PsdImage2 createdImage;
        using (ImageOptionsBase imageOptions = options.Clone())
        {
            imageOptions.Source = new StreamSource(new MemoryStream());
            imageOptions.IsInternal = true;
            createdImage = (PsdImage2) Image.Create(imageOptions, width, height);
        }

        createdImage.InvokeDefault(dataContainer);
        createdImage.SetTemporary(true);
        return createdImage;
    }
}

/// <summary>
/// Creating the descriptor registers a default BigTiffOptions under a StringTable extension key.
/// CanExport checks only the options type, never the image.
/// </summary>
internal sealed class BigTiffExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    ///<summary>Creates an instance of BigTiff image format descriptor.</summary>
    internal BigTiffExporterDescriptor()
    {
        BigTiffOptions options = new BigTiffOptions(SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.Default);
        ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522906548), options, FileFormat.BigTiff);

    }
    public FileFormat SupportedFormat
    {
        get { return FileFormat.BigTiff; }
    }

    ///<summary>This method returns a value indicating whether this image can be exported into BigTiff format.</summary>
    ///<param name="image">The image.</param>
    ///<param name="imageOptions">the BigTiff options</param>
    ///<returns>Returns a value indicating whether this image can be exported into BigTiff format.</returns>
    public bool CanExport(Image image, ImageOptionsBase imageOptions)
    {
        return imageOptions is BigTiffOptions;
    }

    ///<summary>Creates an instance of a BigTiff image exporter.</summary>
    ///<returns>Instance of BigTiff image exporter.</returns>
    public IImageExporter CreateInstance()
    {
        return new BigTiffExporter();
    }
}
