/*
 * Turns a CAD drawing into one or more raster pages and writes them to a stream as a single-page
 * image, a multi-page TIFF, an animated GIF or a layered PSD. RenderPages drives the process: it
 * asks the renderer for per-layout results, rasterizes each layout into an ARGB pixel array
 * through RasterizeQtLib or RasterizeTile, and wraps every array as a page or, for PSD, as a layer
 * via CreateRasterPage. StreamContainer then assembles those pages and saves them. The pages,
 * layers, composite buffer and tracked resources are shared through lists and ref arguments across
 * these calls, and RenderPages disposes them and restores the page size in finally blocks.
 */
using ZenviNor;
using ZenviNor.ImageOptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal abstract class VectorImageExporter : IImageExporter
{
    /// <summary>
    /// Upper limit, in output units, for any dimension returned by CalculateSize; a size at or
    /// above it is scaled down so that its largest dimension equals this value.
    /// </summary>
    private const float MaxRasterSize = 19187f;

    public abstract System.Type GetImageType();

    public abstract void Export(ZenviNor.Image image, System.IO.Stream stream, ZenviNor.ImageOptions.ImageOptionsBase imageOptions, ZenviNor.Rectangle bounds);

    /// <summary>
    /// Passes Rectangle.Empty as the bounds, which is the only bounds value RenderPages accepts
    /// without throwing.
    /// </summary>
    public void Export(ZenviNor.Image image, System.IO.Stream stream, ZenviNor.ImageOptions.ImageOptionsBase imageOptions)
    {
        this.Export(image, stream, imageOptions, Rectangle.Empty);
    }

    /// <summary>
    /// Needs CadRasterizationOptions in imageOptions and empty bounds, and throws
    /// ArgumentOutOfRangeException otherwise or when the renderer returns no layouts. It
    /// temporarily overwrites PageSize for each layout and restores PageHeight and PageWidth at the
    /// end.
    /// </summary>
    protected void RenderPages(ZenviNor.Image eldeTix, CadPageRenderer cadRasterization, System.IO.Stream stream, ZenviNor.ImageOptions.ImageOptionsBase imageOptions, ZenviNor.Rectangle bounds)
    {
        if (!(imageOptions.VectorRasterizationOptions is ZenviNor.ImageOptions.CadRasterizationOptions))
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923315103), ResourceStrings2.GetString(-923315082));
        }

        ZenviNor.ImageOptions.CadRasterizationOptions cadRasterizationOptions =
            (ZenviNor.ImageOptions.CadRasterizationOptions)imageOptions.VectorRasterizationOptions;

        // PageHeight and PageWidth are captured here, before the per-layout PageSize changes, so
        // the outer finally can put them back.
        var graphicsOptions = cadRasterizationOptions.GraphicsOptions;
        var pageHeight = cadRasterizationOptions.PageHeight;
        var pageWidth = cadRasterizationOptions.PageWidth;

        if (!bounds.IsEmpty)
        {
            throw new System.ArgumentOutOfRangeException(
                ResourceStrings2.GetString(-923315164), ResourceStrings2.GetString(-923315159));
        }

        // render cad image to multiple raster pages.
        var rasterizationResults = cadRasterization.RasterizeEntities(imageOptions, this);
        if (rasterizationResults.Count == 0)
        {
            throw new System.ArgumentOutOfRangeException(
                ResourceStrings2.GetString(-923315170),
                ResourceStrings2.GetString(-923314718));
        }

        // Only multi-frame or layered targets get every layout; any other format renders just the
        // first. For example, three results with a TIFF target give three pages, but with a PNG
        // target they give one.
        var noOfLayoutsToRender = imageOptions.TargetFormat == FileFormat.Tiff ||
                                  imageOptions.TargetFormat == FileFormat.Gif ||
                                  imageOptions.TargetFormat == FileFormat.Psd
            ? rasterizationResults.Count
            : 1;

        // pages holds non-PSD pages, graphicsArrays holds PSD layers, and allocatedResources
        // collects frame wrappers built while saving; the finally blocks below dispose pages and
        // allocatedResources.
        var pages = new List<LazyImageSource>();
        var allocatedResources = new List<CachedImage3>();
        var graphicsArrays = new List<ImageSource>();
        // destination is the previously created PSD layer's pixels and transparent is the running
        // composite of all layers. Both are threaded through CreateRasterPage on every iteration
        // so that CreateLayer can blend each new layer over the earlier ones.
        int[] destination = null;
        int[] transparent = null;
        // Set once any layout yields a page, or by the rasterize helpers; it also tells
        // RasterizeWindow whether the last layout still needs a blank placeholder window.
        bool dataRasterized = false;
        int[] rasterized = null;
        var tileRasterizer = new BitmapRenderVisitor();
        try
        {
            try
            {
                for (var layoutIndex = 0; layoutIndex < noOfLayoutsToRender; layoutIndex++)
                {
                    var isLastLayout = layoutIndex == noOfLayoutsToRender - 1;

                    // Each layout carries its own page dimensions, so PageSize is reset before
                    // that layout is rasterized.
                    cadRasterizationOptions.PageSize =
                        new SizeF(rasterizationResults[layoutIndex].GetPageWidth(),
                            rasterizationResults[layoutIndex].GetPageHeight());

                    // RasterCheck is switched off only while one layout is rasterized. The
                    // re-enable call is in a finally block, so it is restored even if either
                    // rasterize call throws.
                    RasterCheck.SetEnabled(false);
                    ToleranceValue imageWindow;
                    bool hasContent;
                    try
                    {
                    rasterized = cadRasterization.IsEmpty()
                        ? RasterizeQtLib(cadRasterization, imageOptions, rasterizationResults, layoutIndex, isLastLayout,
                            cadRasterizationOptions, tileRasterizer, ref dataRasterized, out imageWindow, out hasContent)
                        : RasterizeTile(cadRasterization, imageOptions, rasterizationResults, layoutIndex, isLastLayout,
                            cadRasterizationOptions, tileRasterizer, ref dataRasterized, out imageWindow, out hasContent);
                    }
                    finally
                    {
                        RasterCheck.SetEnabled(true);
                    }

                    if (imageWindow != null)
                    {
                        // A window with no drawn entities still becomes a page when explicit
                        // layouts were requested. Otherwise it is dropped, which can leave the
                        // fallback below to produce the page.
                        if (hasContent || (cadRasterizationOptions.Layouts != null && cadRasterizationOptions.Layouts.Length != 0))
                        {
                            // The window's GetScale and GetOffset values supply the raster width
                            // and height in pixels.
                            int imageWidth = (int)imageWindow.GetScale();
                            int imageHeight = (int)imageWindow.GetOffset();

                            destination = CreateRasterPage(eldeTix, imageOptions, rasterized, imageWidth, imageHeight,
                                cadRasterizationOptions, graphicsOptions, rasterizationResults, layoutIndex, destination,
                                graphicsArrays, pages, ref transparent);
                            dataRasterized = true;
                        }
                    }
                }

                // If no layout produced a page, one page of the configured page size is still
                // created from the last rasterized data, which may be null. This keeps pages and
                // graphicsArrays non-empty for StreamContainer and GetEldeTix, which index
                // element 0.
                if (!dataRasterized)
                {
                    var canvasSize = new ToleranceValue(cadRasterizationOptions.PageWidth, cadRasterizationOptions.PageHeight);
                    int imageWidth = (int)canvasSize.GetScale();
                    int imageHeight = (int)canvasSize.GetOffset();
                    destination = CreateRasterPage(eldeTix, imageOptions, rasterized, imageWidth, imageHeight,
                        cadRasterizationOptions, graphicsOptions, rasterizationResults, 0, destination, graphicsArrays,
                        pages,
                        ref transparent);
                }

                // Saving happens before the finally blocks, because the pages and frames it reads
                // are disposed there.
                StreamContainer(eldeTix, stream, imageOptions, graphicsArrays, transparent, pages, allocatedResources);
                cadRasterization.RestoreOptions((ZenviNor.ImageOptions.CadRasterizationOptions)imageOptions.VectorRasterizationOptions);
            }
            finally
            {
                // Runs whether or not saving succeeded, so every page and tracked frame wrapper is
                // disposed even after an exception.
                foreach (var page in pages)
                {
                    if (page != null)
                    {
                        page.Dispose();
                    }
                }

                foreach (var res in allocatedResources)
                {
                    if (res != null)
                    {
                        res.Dispose();
                    }
                }
            }
        }
        finally
        {
            ((IDisposable)tileRasterizer).Dispose();

            // restore default page size
            cadRasterizationOptions.PageHeight = pageHeight;
            cadRasterizationOptions.PageWidth = pageWidth;
        }
    }

    /// <summary>
    /// Returns the requested size directly when both Width and Height are positive. Otherwise it
    /// falls back to the image size for any missing dimension, converts it from the image's units
    /// to the override unit (Unitless by default), and clamps it to MaxRasterSize.
    /// </summary>
    public SizeF CalculateSize(PageSizingOptions pageSizingOptions,
                               Image eldeTix,
                               CadRasterizationOptions cadRasterizationOptions,
                               ImageOptionsBase imageOptions,
                               int pageIndex,
                               IRasterizer rasterizer,
                               SizeF getEldeTixSize)
    {
        // A null option takes the matching dimension of getEldeTixSize; Depth is resolved the same
        // way.
        float cg = (float)(pageSizingOptions.Width ?? getEldeTixSize.Width);
        float ci = (float)(pageSizingOptions.Height ?? getEldeTixSize.Height);
        float ly = (float)(pageSizingOptions.Depth ?? getEldeTixSize.Depth);
        SizeF th = new SizeF(cg, ci, ly);

        // A null Width or Height counts as 0 here, so a single missing dimension is enough to send
        // the size through unit conversion and clamping.
        if (!(pageSizingOptions.Width.GetValueOrDefault() <= 0d) && !(pageSizingOptions.Height.GetValueOrDefault() <= 0d))
        {
            return th;
        }

        UnitType sourceUnitType = eldeTix.UnitType;
        UnitType targetUnitType = pageSizingOptions.OverrideOutputUnitType ?? UnitType.Unitless;

        // apply unit translation factor
        float factor = (float)UnitConverter4.GetConversionFactor(sourceUnitType, targetUnitType);
        th.Height *= factor;
        th.Width *= factor;
        th.Depth *= factor;

        // keep the output size within the raster size limit
        if ((th.Height >= MaxRasterSize) || (th.Width >= MaxRasterSize) || (th.Depth >= MaxRasterSize))
        {
            var mergeSize = Math.Max(th.Width, th.Height);
            // A single factor is applied to all three dimensions, so the aspect ratio is
            // preserved.
            float i = MaxRasterSize / Math.Max(mergeSize, th.Depth);
            th.Height *= i;
            th.Width *= i;
            th.Depth *= i;
        }

        return th;
    }

    /// <summary>
    /// Always reports pixels and ignores imageOptions.
    /// </summary>
    public UnitType GetUnitType(ZenviNor.ImageOptions.ImageOptionsBase imageOptions)
    {
        return ZenviNor.ImageOptions.UnitType.Pixel;
    }

    /// <summary>
    /// Used when the renderer is not empty. It initializes the rasterizer at the layout's
    /// resolution, always reports content, and renders the rasterizer's window through
    /// GetImageData. It returns null when there is no window to render.
    /// </summary>
    private static int[] RasterizeTile(IRasterizer cadRasterization, ZenviNor.ImageOptions.ImageOptionsBase imageOptions,
        List<RenderSettings5> rasterizationResults, int layoutIndex, bool isLastLayout,
        ZenviNor.ImageOptions.VectorRasterizationOptions cadRasterizationOptions,
        BitmapRenderVisitor tileRasterizer, ref bool dataRasterized, out ToleranceValue imageDataWindow, out bool hasContent)
    {
        hasContent = true;
        cadRasterization.Initialize(imageOptions, rasterizationResults[layoutIndex].GetResolution());
        // Once set, the flag stays true; it also becomes true when the rasterizer now exposes a
        // window.
        dataRasterized = dataRasterized || cadRasterization.GetOptions() != null;
        imageDataWindow = RasterizeWindow(dataRasterized, isLastLayout, rasterizationResults,
            layoutIndex, cadRasterization.GetOptions(), cadRasterizationOptions);
        if (imageDataWindow == null)
        {
            return null;
        }

        var graphicsOptions = cadRasterizationOptions.GraphicsOptions;
        var imageWindow = imageDataWindow;
        Color backgroundColorObject = cadRasterizationOptions.BackgroundColor;
        // The IsEmpty flag of the background colour makes GetImageData paint fully transparent
        // pixels white.
        var imageData = GetImageData(imageWindow, backgroundColorObject.IsEmpty, graphicsOptions, tileRasterizer,
            imageOptions.CancellationToken);
        return imageData;
    }

    /// <summary>
    /// Used when the renderer is empty. It takes the layout bounds and viewport transforms from
    /// GetBoundsOut and draws each enabled canvas entity into a 32-bit bitmap through a clipped
    /// node tree. hasContent and dataRasterized become true only if at least one entity, not
    /// counting the watermark or the frame, is drawn.
    /// </summary>
    private static int[] RasterizeQtLib(CadPageRenderer cadRasterization, ZenviNor.ImageOptions.ImageOptionsBase imageOptions,
        List<RenderSettings5> rasterizationResults, int layoutIndex, bool isLastLayout,
        ZenviNor.ImageOptions.VectorRasterizationOptions cadRasterizationOptions, BitmapRenderVisitor tileRasterizer,
        ref bool dataRasterized, out ToleranceValue imageDataWindows, out bool hasContent)
    {
        hasContent = false;
        ZenviNor.ImageOptions.GraphicsOptions graphicsOptions = cadRasterizationOptions.GraphicsOptions;
        Vector3D2 minimum;
        Vector3D2 maximum;
        ShapeGroup layoutInfo;
        Transform2 vportBox;
        Transform2 vportMaxBox;
        cadRasterization.GetBoundsOut(imageOptions,
            rasterizationResults[layoutIndex].GetResolution(), out minimum,
            out maximum, out layoutInfo, out vportBox, out vportMaxBox);
        // Unlike RasterizeTile, this passes only whether the current window exists, not the
        // accumulated dataRasterized flag.
        imageDataWindows = RasterizeWindow(cadRasterization.GetOptions() != null, isLastLayout, rasterizationResults,
            layoutIndex, cadRasterization.GetOptions(), cadRasterizationOptions);
        if (imageDataWindows == null)
        {
            return null;
        }

        // The code depends on the window's first child being a VisitableNode2; it becomes the root
        // that the clip node and every drawn entity hang under.
        var root = (VisitableNode2)imageDataWindows[0];
        int[] pixels;
        var rasterData = new Argb32Image((int)imageDataWindows.GetScale(), (int)imageDataWindows.GetOffset(),
            PixelFormat3.Format32bppPArgb);
        try
        {
            rasterData.GetSecondary().SetTextRenderingHint((ColorMatrix3)graphicsOptions.TextRenderingHint);
            rasterData.GetSecondary().SetSmoothingMode((Image2)graphicsOptions.SmoothingMode);
            rasterData.GetSecondary().SetInterpolationMode((Clip)graphicsOptions.InterpolationMode);
            rasterData.GetSecondary().SetPageUnit(UnitKind.Display);
            var graphics = new RenderContext2(rasterData.GetPrimary(), rasterData.GetSecondary());

            tileRasterizer.ComputeFitScale(imageDataWindows, imageDataWindows.GetUnit(), graphics, 0f, 0f,
                imageDataWindows.GetUnit().GetX(), imageDataWindows.GetUnit().GetY(), imageOptions.CancellationToken);
            // The root's existing children are cleared after the window has been drawn once, so
            // they are not drawn again with each entity below.
            root.ClearChildren();

            // Builds a buffer filled with the background ARGB value, one entry per pixel, and
            // hands it to the bitmap before any entity is drawn.
            var clipArray = new int[rasterData.GetPixels().Length];
            Color backgroundColor = cadRasterizationOptions.BackgroundColor;
            var backgroundColorArgb = backgroundColor.ToArgb();
            for (var i = 0; i < clipArray.Length; i++)
            {
                clipArray[i] = backgroundColorArgb;
            }

            rasterData.GetPrimary().SetPixels(clipArray);

            var clipNode = new VisitableNode2();
            clipNode.SetNestedEntity(layoutInfo);
            clipNode.SetCurrent(vportBox);
            root.AddChild(clipNode);
            // Transforms the layout's minimum and maximum through the viewport box; the resulting
            // transform is used below to test each entity against the layout bounds.
            Transform2 layoutTransform = clipNode.ComputeAccumulatedTransform(ref minimum, ref maximum);
            root.SetCurrent(vportMaxBox);
            // Bounds set to the full double range, so this transform and the bounds pass on the
            // root below are driven by the viewport transforms rather than by any limit of their
            // own.
            var lowerBound = new Vector3D2(double.MinValue, double.MinValue);
            var upperBound = new Vector3D2(double.MaxValue, double.MaxValue);
            Transform2 clipTransform = clipNode.ComputeAccumulatedTransform(ref lowerBound, ref upperBound);
            root.ApplyBounds(lowerBound, upperBound, null, 0d, null, false, RenderMode5.Clipped, double.MaxValue,
                imageOptions.ShouldExportLayers());

            foreach (NodeBase5 entity in cadRasterization.EnumerateCanvases(rasterizationResults[layoutIndex].GetResolution()))
            {
                // An entity is drawn only when it is non-null, enabled, and ApplyBounds in Normal
                // mode returns false for it against the layout bounds.
                if (entity != null && entity.IsEnabled() &&
                    !entity.ApplyBounds(minimum, maximum, layoutTransform, 0d, null, true, RenderMode5.Normal,
                        double.MaxValue, imageOptions.ShouldExportLayers()))
                {
                    NodeBase5 imageBoundaryAnnotation;
                    // Entities that are not containers are wrapped in a fresh node so the clipped
                    // bounds pass and the clip node receive a container.
                    if (!(entity is ContainerElement))
                    {
                        var wrapper = new VisitableNode2();
                        wrapper.AddChild(entity);
                        imageBoundaryAnnotation = wrapper;
                    }
                    else
                    {
                        imageBoundaryAnnotation = entity;
                    }

                    imageBoundaryAnnotation.ApplyBounds(lowerBound, upperBound, clipTransform, 0d, null, false,
                        RenderMode5.Clipped, double.MaxValue, imageOptions.ShouldExportLayers());
                    // Each entity is attached, drawn through the whole root, and then detached, so
                    // the clip node holds at most one entity at a time and the bitmap builds up
                    // one entity after another.
                    clipNode.AddChild(imageBoundaryAnnotation);
                    tileRasterizer.ComputeFitScale(root, imageDataWindows.GetUnit(), graphics, 0f, 0f,
                        imageDataWindows.GetUnit().GetX(), imageDataWindows.GetUnit().GetY(), imageOptions.CancellationToken);
                    clipNode.RemoveChild(imageBoundaryAnnotation);
                    hasContent = true;
                }
            }

            if (!string.IsNullOrEmpty(imageOptions.UserWatermarkText))
            {
                // The watermark is drawn in the same attach, draw and detach way, but it does not
                // set hasContent.
                NodeBase5 drawnWatermark = cadRasterization.CreateText(imageDataWindows, root, Color.Black,
                    imageOptions.UserWatermarkColor, imageOptions.UserWatermarkText);
                if (drawnWatermark != null)
                {
                    clipNode.AddChild(drawnWatermark);
                    tileRasterizer.ComputeFitScale(root, imageDataWindows.GetUnit(), graphics, 0f, 0f,
                        imageDataWindows.GetUnit().GetX(), imageDataWindows.GetUnit().GetY(), imageOptions.CancellationToken);
                    clipNode.RemoveChild(drawnWatermark);
                }
            }

            // The frame is drawn on its own, outside the clip tree.
            NodeBase5 drawnFrame = cadRasterization.CreateCanvas(imageOptions);
            if (drawnFrame != null)
            {
                tileRasterizer.ComputeFitScale(drawnFrame, imageDataWindows.GetUnit(), graphics, 0f, 0f,
                    imageDataWindows.GetUnit().GetX(), imageDataWindows.GetUnit().GetY(), imageOptions.CancellationToken);
            }

            // Pixels are read back into the bitmap's buffer before the finally block disposes the
            // bitmap.
            PixelConverter.ReadPixels(rasterData.GetPrimary(), rasterData.GetPixels());
            pixels = rasterData.GetPixels();
        }
        finally
        {
            ((IDisposable)rasterData).Dispose();
        }

        if (hasContent)
        {
            dataRasterized = true;
        }

        return pixels;
    }

    /// <summary>
    /// Renders an image window to a 32 bit pixel array
    /// </summary>
    /// <param name="imageDataWindow">window that is rendered</param>
    /// <param name="backgroundColor">whether the image background color is empty</param>
    /// <param name="graphicsOptions">image graphics options</param>
    /// <param name="tileRasterizer">visitor that is used to perform rasterization</param>
    /// <param name="token">image rendering cancellation token</param>
    /// <returns>rendered pixels</returns>
    private static int[] GetImageData(ToleranceValue imageDataWindow, bool backgroundColor, ZenviNor.ImageOptions.GraphicsOptions graphicsOptions, BitmapRenderVisitor tileRasterizer, System.Threading.CancellationToken token)
    {
        // Looks for a child whose extended data maps a particular key to a particular value; if
        // several match, the last one wins.
        NodeBase5 backgroundNode = null;
        for (int n = 0; n < imageDataWindow.ChildCount(); n++)
        {
            NodeBase5 child = imageDataWindow[n];
            if (child.GetExtendedData().ContainsKey(ResourceStrings2.GetString(-923314794)))
            {
                if (child.GetExtendedData()[ResourceStrings2.GetString(-923314794)] == ResourceStrings2.GetString(-923314848))
                {
                    backgroundNode = child;
                }
            }
        }

        ArgbColor3 fillColor = null;
        // Only a ShapeGroup background with a SolidFill paint is taken. It is removed from the
        // window so it is not drawn a second time, and its colour is used to prefill the buffer
        // instead.
        if (backgroundNode != null)
        {
            ShapeGroup group = (ShapeGroup)backgroundNode;
            SolidFill fill = group.GetPaint() as SolidFill;
            if (fill != null)
            {
                fillColor = fill.GetShape();
                imageDataWindow.RemoveChild(backgroundNode);
            }
        }

        var cachedImage = new Argb32Image((int)imageDataWindow.GetScale(), (int)imageDataWindow.GetOffset(),
            PixelFormat3.Format32bppPArgb);
        try
        {
            cachedImage.GetSecondary().SetTextRenderingHint((ColorMatrix3)graphicsOptions.TextRenderingHint);
            cachedImage.GetSecondary().SetSmoothingMode((Image2)graphicsOptions.SmoothingMode);
            cachedImage.GetSecondary().SetInterpolationMode((Clip)graphicsOptions.InterpolationMode);
            cachedImage.GetSecondary().SetPageUnit(UnitKind.Display);

            if (fillColor != null)
            {
                var fillPixels = new int[cachedImage.GetPixels().Length];
                var fillArgb = fillColor.ToArgb();
                for (var p = 0; p < fillPixels.Length; p++)
                {
                    fillPixels[p] = fillArgb;
                }

                cachedImage.GetPrimary().SetPixels(fillPixels);
            }

            var graphics = new RenderContext2(cachedImage.GetPrimary(), cachedImage.GetSecondary());

            // Draws the whole window, without the removed background node, onto the bitmap in one
            // pass.
            tileRasterizer.ComputeFitScale(imageDataWindow, imageDataWindow.GetUnit(), graphics, 0f, 0f,
                imageDataWindow.GetUnit().GetX(), imageDataWindow.GetUnit().GetY(), token);

            PixelConverter.ReadPixels(cachedImage.GetPrimary(), cachedImage.GetPixels());
            // When the background colour is empty, only pixels whose value is exactly 0 are
            // replaced with white; partly transparent pixels keep their value.
            if (backgroundColor)
            {
                var insert = ArgbColors.GetWhiteArgb();
                for (var i = 0; i < cachedImage.GetPixels().Length; i++)
                {
                    if (cachedImage.GetPixels()[i] == 0)
                    {
                        cachedImage.GetPixels()[i] = insert;
                    }
                }
            }

            return cachedImage.GetPixels();
        }
        finally
        {
            ((IDisposable)cachedImage).Dispose();
        }
    }

    /// <summary>
    /// Returns imageDataWindow unchanged except on the last layout when nothing has been rasterized
    /// yet. In that case it sets the layout's title and returns a new window of the configured page
    /// size holding a white rectangle, when the factory returns one, and an empty VisitableNode2.
    /// </summary>
    private static ToleranceValue RasterizeWindow(bool dataRasterized, bool isLastLayout,
        List<RenderSettings5> rasterizationResults, int layoutIndex, ToleranceValue imageDataWindow, ZenviNor.ImageOptions.VectorRasterizationOptions cadRasterizationOptions)
    {
        if (!dataRasterized && isLastLayout)
        {
            rasterizationResults[layoutIndex].SetTitle(ResourceStrings2.GetString(-923332216));
            imageDataWindow = new ToleranceValue(cadRasterizationOptions.PageWidth, cadRasterizationOptions.PageHeight);
            var imageBackground = new VisitableNode2();
            imageBackground.SetCurrent(new Transform2());
            var solidPen = imageBackground;
            NodeBase5 brush = SolidRectangleFactory.CreateColoredRectangle(Color.White,
                FillMode.Solid, imageDataWindow.GetScale(), imageDataWindow.GetOffset(), true);
            if (brush != null)
            {
                imageDataWindow.AddChild(brush);
            }

            imageDataWindow.AddChild(solidPen);
        }

        return imageDataWindow;
    }

    internal virtual ImageBase CreateSaveContext(
        ZenviNor.ImageOptions.ImageOptionsBase imageOptions)
    {
        throw new System.NotImplementedException(ResourceStrings2.GetString(-923314774));
    }

    /// <summary>
    /// Saves the rasterized output in the target format. PSD is built from the layers in
    /// graphicsArrays and exported through a shared stream obtained from ImageCache; every other
    /// format goes through GetEldeTix and Save5.
    /// </summary>
    private void StreamContainer(ZenviNor.Image eldeTix, System.IO.Stream stream,
        ZenviNor.ImageOptions.ImageOptionsBase imageOptions,
        List<ImageSource> graphicsArrays, int[] transparent,
        List<LazyImageSource> pages, List<CachedImage3> allocatedResources)
    {
        // The base CreateSaveContext throws NotImplementedException, so a derived exporter has to
        // override it for this path to run.
        ImageBase saveOptions = CreateSaveContext(imageOptions);
        if (imageOptions.TargetFormat == FileFormat.Psd)
        {
            // get raster size
            var bounds = graphicsArrays[0].GetBounds();
            using (var image = new PsdImage2(bounds.Width, bounds.Height))
            {
                InitImage(image, eldeTix);
                // add rasterized windows to it
                image.SetChildren(graphicsArrays.ToArray());
                // The accumulated composite from CreateLayer is passed along with the layer list
                // to lay out the PSD image.
                image.Layout(image.GetBounds(), transparent);
                var exporter = new PsdImageExporter();
                SharedStream sharedStream = null;
                try
                {
                    sharedStream = ImageCache.GetInstance().Load(stream);
                    exporter.Export(image, sharedStream, saveOptions, image.GetBounds());
                }
                finally
                {
                    // Release is called in the finally block, even when Load threw and
                    // sharedStream is still null.
                    ImageCache.GetInstance().Release(sharedStream);
                }
            }

            return;
        }

        var mxFile = GetEldeTix(pages, allocatedResources, eldeTix, imageOptions);
        try
        {
            mxFile.Save5(stream, saveOptions);
        }
        finally
        {
            if (mxFile != null)
            {
                ((IDisposable)mxFile).Dispose();
            }
        }
    }

    /// <summary>
    /// Picks the object to save. By default it is the first page; a TIFF target gets one frame per
    /// page and a GIF target gets the first page followed by the remaining pages as added blocks.
    /// Frame wrappers go into allocatedResources so that RenderPages disposes them.
    /// </summary>
    private static CadRasterImage2 GetEldeTix(List<LazyImageSource> pages, List<CachedImage3> allocatedResources,
        ZenviNor.Image image,
        ZenviNor.ImageOptions.ImageOptionsBase imageOptions)
    {
        CadRasterImage2 resultImage = pages[0];
        if (imageOptions.TargetFormat == FileFormat.Tiff)
        {
            // create multi page tiff.
            var tiffPages = new List<TiffRasterImage>();
            foreach (LazyImageSource page in pages)
            {
                TiffRasterImage tiffFrame = new TiffRasterImage((RasterCanvas)page);
                allocatedResources.Add(tiffFrame);
                tiffPages.Add(tiffFrame);
            }

            resultImage = new TiffImage(tiffPages.ToArray());
            InitImage(resultImage, image);
        }

        // Frames are appended in page order starting at index 1, because page 0 already seeded the
        // GifImage2.
        if (imageOptions.TargetFormat == FileFormat.Gif)
        {
            // create gif page with image frames
            var gif = new GifImage((RasterCanvas)pages[0]);
            allocatedResources.Add(gif);
            var gifImage = new GifImage2(gif);
            resultImage = gifImage;
            for (var i = 1; i < pages.Count; i++)
            {
                gif = new GifImage((RasterCanvas)pages[i]);
                allocatedResources.Add(gif);
                gifImage.AddBlock(gif);
            }

            InitImage(resultImage, image);
        }

        return resultImage;
    }

    private static void InitImage(CadRasterImage2 image, ZenviNor.Image xImage)
    {
    }

    /// <summary>
    /// Splits ARGB pixels into separate red, green and blue byte channels for a PSD layer, and
    /// keeps a running composite in transparent. The first layer's array becomes the composite;
    /// each later layer is blended over it in place, and previous is set to the current data
    /// afterwards.
    /// </summary>
    private static ImageSource CreateLayer(int[] data, int width, int height, bool isBackgroundEmpty,
        System.Threading.CancellationToken token, ZenviNor.ImageOptions.GraphicsOptions graphicsOptions, string name,
        ref int[] previous, ref int[] transparent)
    {
        int count = data.Length;
        byte[] redChannel = new byte[count];
        byte[] greenChannel = new byte[count];
        byte[] blueChannel = new byte[count];
        for (int i = 0; i < count; i++)
        {
            // Casting to byte keeps the low 8 bits, so each shift pulls out one colour component
            // of the ARGB value.
            redChannel[i] = (byte)(data[i] >> 16);
            greenChannel[i] = (byte)(data[i] >> 8);
            blueChannel[i] = (byte)data[i];
            if (previous != null)
            {
                byte dstAlpha = (byte)(transparent[i] >> 24);
                byte srcAlpha = (byte)(data[i] >> 24);
                // Source-over blending: the new layer's alpha weights its colour and the existing
                // composite fills what remains. For example, a source alpha of 128 gives srcFactor
                // ≈ 0.502; an opaque destination gives dstFactor ≈ 0.498, so q = 1, the colour is
                // their weighted average and the alpha is 255.
                float srcFactor = srcAlpha / 255f;
                float dstFactor = dstAlpha / 255f * (1f - srcFactor);
                float q = srcFactor + dstFactor;
                float dstRed = transparent[i] >> 16 & 0xff;
                // Dividing by the combined coverage q turns the premultiplied sum back into a
                // straight colour; the result is then clamped to the 0 to 255 range.
                int red = (int)((redChannel[i] * srcFactor + dstRed * dstFactor) / q);
                red = Math.Max(0, Math.Min(red, 0xff));
                float dstGreen = transparent[i] >> 8 & 0xff;
                int green = (int)((greenChannel[i] * srcFactor + dstGreen * dstFactor) / q);
                green = Math.Max(0, Math.Min(green, 0xff));
                float dstBlue = transparent[i] & 0xff;
                int blue = (int)((blueChannel[i] * srcFactor + dstBlue * dstFactor) / q);
                blue = Math.Max(0, Math.Min(blue, 0xff));
                int alpha = (int)(q * 255f + 0.5f);
                alpha = Math.Max(0, Math.Min(alpha, 0xff));

                transparent[i] = alpha << 24 | red << 16 | green << 8 | blue;
            }
        }

        if (previous == null)
        {
            // For the first layer, the composite refers to the same array as that layer's data, so
            // later blending writes into that array.
            transparent = data;
        }

        previous = data;
        return GetRasterizedWindow(width, height, name, redChannel, greenChannel, blueChannel);
    }

    /// <summary>
    /// Wraps the three colour channels into a PSD layer that spans the whole width by height canvas
    /// from the top-left corner. Channel ids 0, 1 and 2 follow the red, green, blue order, there is
    /// no alpha channel, and the opacity is full.
    /// </summary>
    private static ImageSource GetRasterizedWindow(int width, int height, string name, byte[] redChannel, byte[] greenChannel,
        byte[] blueChannel)
    {
        ImageSource graphicsArray = new ImageSource();
        graphicsArray.SetTop(0);
        graphicsArray.SetLeft(0);
        graphicsArray.SetBottom(height);
        graphicsArray.SetRight(width);
        var channels = new PsdChannelInfo[]
        {
            new PsdChannelInfo(),
            new PsdChannelInfo(),
            new PsdChannelInfo()
        };
        channels[0].SetData(redChannel);
        channels[1].SetData(greenChannel);
        channels[2].SetData(blueChannel);
        for (var i = 0; i < channels.Length; i++)
        {
            channels[i].SetChannelId((short) i);
        }

        graphicsArray.SetChannels(channels);
        graphicsArray.SetFlags(0);
        graphicsArray.SetOpacity(255);
        graphicsArray.UpdateChannels();
        graphicsArray.SetName(name);
        return graphicsArray;
    }

    /// <summary>
    /// For PSD it turns the pixels into a layer named after the layout's title and returns the
    /// updated previous-layer array. For other formats it lays the pixels onto a new page of the
    /// given size and returns destination unchanged.
    /// </summary>
    private static int[] CreateRasterPage(ZenviNor.Image eldeTix, ZenviNor.ImageOptions.ImageOptionsBase imageOptions, int[] rasterized, int imageWidth,
        int imageHeight, ZenviNor.ImageOptions.VectorRasterizationOptions cadRasterizationOptions,
        ZenviNor.ImageOptions.GraphicsOptions graphicsOptions,
        List<RenderSettings5> rasterizationResults,
        int layoutIndex, int[] destination, List<ImageSource> graphicsArrays,
        List<LazyImageSource> pages,
        ref int[] transparent)
    {
        if (imageOptions.TargetFormat == FileFormat.Psd)
        {
            Color backgroundColorObject = cadRasterizationOptions.BackgroundColor;
            // convert to layer
            var graphicsArray = CreateLayer(rasterized, imageWidth, imageHeight, backgroundColorObject.IsEmpty,
                imageOptions.CancellationToken, graphicsOptions, rasterizationResults[layoutIndex].GetTitle(),
                ref destination, ref transparent);
            InitImage(graphicsArray, eldeTix);
            // store layer
            graphicsArrays.Add(graphicsArray);
        }
        else
        {
            // create page and store the rasterized window to it
            LazyImageSource page = new LazyImageSource(new PaletteImageSource(eldeTix, imageWidth, imageHeight), imageWidth, imageHeight);
            page.Layout(new ZenviNor.Rectangle(0, 0, imageWidth, imageHeight), rasterized);
            // store page
            pages.Add(page);
        }

        return destination;
    }
}
