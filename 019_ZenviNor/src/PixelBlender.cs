/*
 * Composites an ordered array of layers into raster pixels in one of two modes. In the first mode,
 * DocumentRenderer.Draw builds a LayerRenderJob whose RenderPipeline writes through a
 * RectangleDrawer into a caller-supplied IRegionFiller. In the second mode,
 * DocumentRenderer.Render supplies output options instead; the pipeline draws into a shared
 * TileSurface, converts its CMYKA bytes to the export color space and passes them to
 * IRenderOptions2.Blend. In both modes, RenderPipeline.FillRegion walks the layers in array order.
 * Groups are drawn by nested pipelines into a temporary image, and clipping stacks are built up in
 * a clip buffer that is masked by the base layer's alpha. Callers construct the job, call Render
 * with the user data, and then pass the job to TileWriter2.WriteTiles over the same area.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.Sources;

/// <summary>
/// Composes the layers of a layered image document into raster data.
/// </summary>
internal sealed partial class PixelBlender
{
    #region Static Methods

    /// <summary>
    /// Blends two ARGB colors, weighting the second one by its alpha multiplied by the given factor.
    /// </summary>
    internal static int BlendArgb(int first, int second, float factor)
    {
        // The alpha sits in the top byte. When the first color is fully transparent, the second
        // color is returned unchanged, and the factor is not applied to it.
        byte firstAlpha = (byte)(first >> 24);
        if (firstAlpha == 0)
        {
            return second;
        }

        // The mask with 255 undoes the sign extension that the shift produces for colors with the
        // high bit set. The product is then truncated, so an alpha of 200 with a factor of 0.5
        // gives 100. If the weighted alpha truncates to zero, the first color is kept as it is.
        byte secondAlpha = (byte)((second >> 24 & 255) * factor);
        if (secondAlpha == 0)
        {
            return first;
        }

        // The result takes the larger of the two alphas rather than adding them. Each channel is a
        // linear mix weighted by the factored second alpha. For example, blending opaque red with
        // blue at alpha 128 and factor 1 gives alpha 255, red near 127 and blue near 128, because
        // the float results are truncated toward zero.
        byte alpha = Math.Max(firstAlpha, secondAlpha);
        byte firstRed = (byte)(first >> 16);
        byte firstGreen = (byte)(first >> 8);
        byte firstBlue = (byte)first;
        byte secondRed = (byte)(second >> 16);
        byte secondGreen = (byte)(second >> 8);
        byte secondBlue = (byte)second;
        float weight = secondAlpha / 255f;
        byte red = (byte)(firstRed * (1f - weight) + secondRed * weight);
        byte green = (byte)(firstGreen * (1f - weight) + secondGreen * weight);
        byte blue = (byte)(firstBlue * (1f - weight) + secondBlue * weight);
        return alpha << 24 | red << 16 | green << 8 | blue;
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// Renders a set of layers through a render pipeline.
    /// </summary>
    internal sealed partial class LayerRenderJob : DisposableObject, IBoundsAware
    {
        /// <summary>
        /// Only the first constructor sets this field. CreatePipeline uses its presence to choose
        /// between the region-filler pipeline and the output pipeline.
        /// </summary>
        private readonly IRegionFiller target;

        /// <summary>
        /// The output options, render options and the two streams are set only by the second
        /// constructor. In that case the target stays null.
        /// </summary>
        private readonly IRenderOptions2 outputOptions;

        private readonly Rectangle area;

        private readonly RenderOptions6 renderOptions;

        private readonly StreamSource cmykStream;

        private readonly StreamSource rgbStream;

        private readonly IRootProvider progress;

        /// <summary>
        /// Both constructors create this pipeline, so it exists before Render is called.
        /// ReleaseManagedResources disposes it together with the job.
        /// </summary>
        private RenderPipeline pipeline;

        private PsdHeader header;

        #region Constructors and Destructors

        /// <summary>
        /// Region-filler mode: the rendered layers end up in the target passed here.
        /// </summary>
        public LayerRenderJob(ImageSource[] layers, Rectangle area, PsdHeader header, IRegionFiller target, IRootProvider progress)
        {
            this.area = area;
            this.target = target;
            this.progress = progress;
            this.layers = layers;
            this.header = header;
            this.CreatePipeline();
        }

        /// <summary>
        /// Output mode: the pixels reach outputOptions after color conversion. The render options
        /// and the CMYK/RGB streams feed that conversion.
        /// </summary>
        public LayerRenderJob(ImageSource[] layers, Rectangle area, PsdHeader header, IRenderOptions2 outputOptions, RenderOptions6 renderOptions, StreamSource cmykStream, StreamSource rgbStream, IRootProvider progress)
        {
            this.area = area;
            this.outputOptions = outputOptions;
            this.renderOptions = renderOptions;
            this.layers = layers;
            this.cmykStream = cmykStream;
            this.rgbStream = rgbStream;
            this.progress = progress;
            this.header = header;
            this.CreatePipeline();
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Render only forwards the user data to the pipeline's canvas. The actual drawing happens
        /// when the job is driven over an area afterwards.
        /// </summary>
        internal void Render(object userData)
        {
            this.pipeline.Paint(userData);
        }

        /// <inheritdoc />
        protected override void ReleaseManagedResources()
        {
            // The Disposed check keeps a pipeline that was already disposed from being disposed a
            // second time.
            if (this.pipeline != null && !this.pipeline.Disposed)
            {
                this.pipeline.Dispose();
            }

            base.ReleaseManagedResources();
        }

        private void CreatePipeline()
        {
            // A non-null target takes priority. The output-mode fields are ignored whenever a
            // target is present.
            if (this.target != null)
            {
                this.pipeline = new RenderPipeline(this.layers, this.area, this.header, this.target, this.progress);
                return;
            }

            this.pipeline = new RenderPipeline(this.layers, this.area, this.header, this.outputOptions, this.renderOptions, this.cmykStream, this.rgbStream, this.progress);
        }

        #endregion
    }

    /// <summary>
    /// Draws the layers one by one, handling groups, clipping and color conversion.
    /// </summary>
    internal sealed partial class RenderPipeline : DisposableObject, IRegionFiller
    {
        /// <summary>
        /// Keeps the size of the caller's area. In region-filler mode the buffer can be larger than
        /// this, so layer preparation and element sizing always use this size instead.
        /// </summary>
        private readonly Size imageSize;

        private readonly IRegionFiller target;

        /// <summary>
        /// Created only by the region-filler constructor. FillRegion treats a null drawer as
        /// meaning output mode.
        /// </summary>
        private readonly RectangleDrawer drawer;

        private readonly StreamSource cmykStream;

        private readonly StreamSource rgbStream;

        private readonly RenderOptions6 renderOptions;

        /// <summary>
        /// Both constructors point canvas and buffer at the same MemoryRasterImage. Setting one
        /// also affects the other.
        /// </summary>
        private readonly RasterCanvas canvas;

        private readonly RasterCanvas buffer;

        private readonly IRootProvider progress;

        /// <summary>
        /// In output mode, FillRegion creates the surface on its first call from layers[0].
        /// CreateElement then retargets it to each layer's channels and opacity in turn, so the
        /// surface holds the state of whichever layer was prepared most recently.
        /// </summary>
        private TileSurface tileSurface;

        private readonly IRenderOptions2 outputOptions;

        private PsdHeader header;

        /// <summary>
        /// Passed on to the CMYK composition and to the color converter in ConvertColors.
        /// </summary>
        private object userData;

        #region Constructors and Destructors

        public RenderPipeline(ImageSource[] layers, Rectangle area, PsdHeader header, IRegionFiller target, IRootProvider progress)
        {
            this.layers = layers;
            this.imageSize = area.Size;
            // The buffer is anchored at the origin and stretched to reach the area's far edges.
            // For example, an area at (10,20) sized 100x50 gives a buffer of (0,0,110,70), while
            // imageSize stays 100x50.
            area = new Rectangle(0, 0, area.Width + area.Left, area.Height + area.Top);
            this.header = header;
            this.buffer = new MemoryRasterImage(area);
            this.canvas = this.buffer;
            this.target = target;
            this.progress = progress;
            this.drawer = new RectangleDrawer(this.canvas, this.target);
        }

        /// <summary>
        /// Output mode: drawer and target stay null, and the buffer covers the area exactly as
        /// given.
        /// </summary>
        public RenderPipeline(ImageSource[] layers, Rectangle area, PsdHeader header, IRenderOptions2 outputOptions, RenderOptions6 renderOptions, StreamSource cmykStream, StreamSource rgbStream, IRootProvider progress)
        {
            this.layers = layers;
            this.header = header;
            this.imageSize = area.Size;
            this.renderOptions = renderOptions;
            this.outputOptions = outputOptions;
            this.cmykStream = cmykStream;
            this.rgbStream = rgbStream;
            this.progress = progress;
            this.buffer = new MemoryRasterImage(area);
            this.canvas = this.buffer;
        }

        #endregion

        #region Instance Methods

        internal void Paint(object userData)
        {
            // Since canvas and buffer are the same object, the second call sets the same user data
            // again.
            this.buffer.SetUserData(userData);
            this.canvas.SetUserData(userData);
        }

        /// <inheritdoc />
        public void FillRegion(Rectangle area, int[] pixels, Point start, Point end)
        {
            // The incoming pixels are first laid into the buffer, so groups and clipping stacks
            // composite over what the caller already supplied.
            this.buffer.Layout(area, pixels);
            ColorValue exportSettings = null;
            if (this.renderOptions != null)
            {
                exportSettings = this.renderOptions.GetExportSettings();
            }

            // The surface is built only once per pipeline, so this call requires at least one
            // layer. Later calls reuse it.
            if (this.outputOptions != null && this.tileSurface == null)
            {
                this.tileSurface = new TileSurface(area);
                this.tileSurface.SetOpacity(this.layers[0]);
                this.tileSurface.SetTiles(this.layers[0].GetChannels());
            }

            if (this.drawer == null)
            {
                // This progress adjustment happens only in output mode.
                ReaderCursor.AdvancePosition(this.progress, 2);
            }

            // The index is also moved forward inside the loop body, past group children and
            // clipped layers. The loop's own increment then steps past the last layer that was
            // consumed.
            for (int i = 0; i < this.layers.Length; i++)
            {
                ImageSource layer = this.layers[i];
                // The element is created before any visibility check. In output mode this
                // retargets the shared tile surface even for layers that are skipped afterwards.
                DrawingElementBase element = this.CreateElement(layer, area);
                PaletteLayer paletteLayer = layer as PaletteLayer;
                if (paletteLayer != null)
                {
                    GroupLayer group = paletteLayer.FindTextLayer();
                    ReaderCursor.TryApply(this.progress, PathCommand.Step);
                    // The group's child count plus one marks where the group ends. For example, a
                    // group found at i = 3 with two children gives groupEnd = 6. After it has been
                    // rendered, the loop resumes at layer 7.
                    int groupEnd = i + group.GetChildren().Length + 1;
                    bool hasClipping = this.IsClippedBy(groupEnd);
                    // A pass-through group without clipping is skipped here; its children are
                    // drawn later as ordinary layers. The continue also skips the per-layer
                    // progress step at the end of the loop.
                    if (group.GetBlendMode() == ArgbColor4.PassThrough && !hasClipping)
                    {
                        continue;
                    }

                    if (hasClipping)
                    {
                        int clippedCount;
                        this.RenderClipped(i, this.canvas, out clippedCount);
                        // The clipped layers above the group are consumed together with it, so
                        // they are not drawn again on their own.
                        i = groupEnd + clippedCount;
                    }
                    else
                    {
                        this.RenderGroup(group, this.canvas, area);
                        i = groupEnd;
                    }
                }
                else if (CanRender(layer))
                {
                    // Layer preparation updates mask-derived bounds before clipping or drawing
                    // reads them.
                    PrepareLayer(layer, this.imageSize);
                    if (this.IsClippedBy(i))
                    {
                        int clippedCount;
                        this.RenderClipped(i, this.canvas, out clippedCount);
                        // The layers clipped to this base were already composited into it, so they
                        // are stepped over.
                        i += clippedCount;
                    }
                    else
                    {
                        this.DrawLayer(i, element, this.canvas, area, start, end);
                    }
                }

                ReaderCursor.TryApply(this.progress, PathCommand.Step);
            }

            // The export settings are read again after the loop, in case drawing the layers has
            // set them in the render options.
            if (exportSettings == null && this.renderOptions != null)
            {
                exportSettings = this.renderOptions.GetExportSettings();
            }

            if (this.drawer != null)
            {
                // In region-filler mode the drawer already writes into the target, so the color
                // conversion and blend below are not needed.
                this.drawer.SetBounds(area);
                return;
            }

            TileSurface surface = this.tileSurface;
            if (surface == null)
            {
                // Output mode can only reach this point with a surface and output options. Either
                // one missing throws ArgumentNullException with a message from the resource table.
                throw new ArgumentNullException(ResourceStrings2.GetString(-923696704));
            }

            if (this.outputOptions == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923696721));
            }

            byte[] surfacePixels = surface.Pixels();
            if (this.renderOptions != null)
            {
                // The channel count is set to the export format's bytes per row: components per
                // pixel multiplied by the area width.
                this.renderOptions.SetChannelCount(this.renderOptions.GetExportSettings().GetComponentCount() * area.Width);
            }

            ReaderCursor.TryApply(this.progress, PathCommand.Step);
            // The surface bytes are CMYKA, and the ref parameter swaps in a new array when
            // conversion produces one. The blend then uses whatever array comes back.
            this.ConvertColors(area, ColorValue.GetCmykaDefault(), exportSettings, ref surfacePixels);
            ReaderCursor.TryApply(this.progress, PathCommand.Step);
            this.outputOptions.Blend(area, surfacePixels, start, end);
        }

        /// <inheritdoc />
        protected override void ReleaseManagedResources()
        {
            // Canvas and buffer refer to the same image. The Disposed checks keep it from being
            // disposed twice.
            if (this.canvas != null && !this.canvas.Disposed)
            {
                this.canvas.Dispose();
            }

            if (this.buffer != null && !this.buffer.Disposed)
            {
                this.buffer.Dispose();
            }

            base.ReleaseManagedResources();
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Assembles the fillers in this order: the source filler, one alpha mask per entry in
        /// masks (all sized to area), and finally an OffsetRenderer that writes into the image. The
        /// RectangleDrawer then drives the whole chain over that same image.
        /// </summary>
        internal static IBoundsAware BuildPipeline(IRegionFiller first, MemoryRasterImage image, Rectangle area, PlotItemBase[] masks)
        {
            List<IRegionFiller> fillers = new List<IRegionFiller>();
            fillers.Add(first);
            foreach (PlotItemBase mask in masks)
            {
                fillers.Add(new AlphaMask(mask, area, false));
            }

            fillers.Add(new OffsetRenderer((ILayoutWriter)image));
            CompositeRenderer composite = new CompositeRenderer(fillers.ToArray());
            return new RectangleDrawer(image, composite);
        }

        /// <summary>
        /// Collects the masks of every ancestor that has a mask and the pass-through blend mode.
        /// </summary>
        internal static PlotItemBase[] GetEffects(ImageSource layer)
        {
            List<PlotItemBase> effects = new List<PlotItemBase>();
            List<ImageSource> ancestors = layer.GetAncestors();
            for (int i = 0; i < ancestors.Count; i++)
            {
                if (ancestors[i].GetMask() != null && ancestors[i].GetBlendMode() == ArgbColor4.PassThrough)
                {
                    // Inserting at the front reverses the ancestor order. With qualifying
                    // ancestors [A, B], the result is [mask of B, mask of A].
                    effects.Insert(0, ancestors[i].GetMask());
                }
            }

            return effects.ToArray();
        }

        private static void PrepareLayer(ImageSource layer, Size size)
        {
            // The layer's PathSource resource, if one exists, is re-applied to the mask only when
            // it reports that it needs an update. It is then marked as updated, so repeated
            // renders skip that work.
            PathSource path = (PathSource)layer.FindResource(typeof(PathSource));
            Rectangle bounds = Rectangle.Empty;
            if (layer.GetMask() != null)
            {
                if (path != null && path.NeedsUpdate())
                {
                    PsdLayerLoader.ApplyLayerMask(layer, path, size.Width, size.Height);
                    path.MarkUpdated();
                }

                bounds = layer.GetMask().GetBounds();
            }
            else if (path != null && layer is FillStyle3)
            {
                // A fill layer with a path but no mask takes its bounds from the path's traced
                // clip area.
                BitmapTracer tracer = new BitmapTracer(path, size.Width, size.Height);
                bounds = tracer.GetClipBounds();
            }

            FillStyle3 fill = layer as FillStyle3;
            // Empty bounds leave the fill unchanged. A new data source is attached only when the
            // size changes, not when only the position moves.
            if (fill != null && !bounds.IsEmpty)
            {
                bool resized = fill.GetBounds().Size != bounds.Size;
                fill.SetBounds(bounds);
                if (resized)
                {
                    fill.AttachDataSource(new ThumbnailRenderer(fill));
                }
            }
        }

        private static ImageSource FindPreviousVisible(int index, ImageSource[] layers)
        {
            // Index 0 and negative indices have no earlier layer, so they return null.
            if (index <= 0)
            {
                return null;
            }

            ImageSource layer = null;
            // Looks for the nearest earlier layer whose GetDpiX and GetDpiY values are both
            // positive. If no such layer exists, the loop ends on layers[0], and that layer is
            // returned.
            for (int i = index - 1; i >= 0; i--)
            {
                layer = layers[i];
                if (layer.GetDpiX() > 0 && layer.GetDpiY() > 0)
                {
                    break;
                }
            }

            return layer;
        }

        private static bool CanRender(ImageSource layer)
        {
            // Disabled layers, hidden layers and group layers are never drawn directly.
            if (!layer.IsEnabled() || !layer.IsVisible() || layer is GroupLayer)
            {
                return false;
            }

            // A layer without positive GetDpiX and GetDpiY values can still render only if it is a
            // PaletteImage or a FillStyle3.
            if (layer.GetDpiX() <= 0 || layer.GetDpiY() <= 0)
            {
                if (!(layer is PaletteImage))
                {
                    return layer is FillStyle3;
                }
            }

            return true;
        }

        private static void ApplyMask(PlotItemBase mask, MemoryRasterImage image, Rectangle area)
        {
            // A null mask is a no-op. Otherwise the image is read, masked and written back onto
            // itself over the given area.
            if (mask != null)
            {
                IBoundsAware pipeline = BuildPipeline(image, image, area, new PlotItemBase[] { mask });
                TileWriter2.WriteTiles(area, pipeline, null);
            }
        }

        #endregion

        #region Private Methods

        private void RenderGroup(GroupLayer group, RasterCanvas target, Rectangle area)
        {
            // Scratch image for the group's children, sized to the area's width and height. The
            // using block disposes it even if rendering throws.
            using (MemoryRasterImage groupImage = new MemoryRasterImage((RasterCanvas)group, area.Width, area.Height))
            {
                OffsetRenderer offsetRenderer = new OffsetRenderer((ILayoutWriter)groupImage);
                int[] pixels = new int[area.Width * area.Height];
                // The children are rendered by a nested pipeline in region-filler mode, which
                // writes into groupImage through the offset renderer. The pixel array is only the
                // zero-filled input for that pass.
                RenderPipeline pipeline = new RenderPipeline(group.GetChildren(), area, group.GetHeader(), offsetRenderer, this.progress);
                try
                {
                    pipeline.FillRegion(area, pixels, area.Location, new Point(area.Right, area.Bottom));
                }
                finally
                {
                    pipeline.Dispose();
                }
                // The group's own mask is applied to the rendered children first. The result is
                // then blended onto the target using the group's blend mode and opacity.
                if (area.IsVisible)
                {
                    ApplyMask(group.GetMask(), groupImage, area);
                    // The offset cancels a positive area origin: an area at (30,10) reads
                    // groupImage at (-30,-10). A negative coordinate is clamped to zero.
                    CompositeRenderer composite = new CompositeRenderer(new IRegionFiller[]
                    {
                        new ImageBlender((IBoundsHandler)groupImage, area, group.GetBlendMode(), group.GetOpacity(), new Point(-Math.Max(0, area.Left), -Math.Max(0, area.Top)), true),
                        new OffsetRenderer((ILayoutWriter)target)
                    });
                    RectangleDrawer groupDrawer = new RectangleDrawer(target, composite);
                    TileWriter2.WriteTiles(area, groupDrawer, null);
                }
            }
        }

        /// <summary>
        /// Counts the layers above index that belong to its clipping stack. The stack ends at the
        /// first non-group layer whose clipping flag is 0.
        /// </summary>
        private int CountClipped(int index)
        {
            int count = 0;
            bool previousIsGroup = false;
            for (int i = index + 1; i < this.layers.Length; i++)
            {
                ImageSource layer = this.layers[i];
                bool isGroup = layer is GroupLayer;
                if (layer.GetClipping() == 0 && !isGroup)
                {
                    // The count covers the layers strictly between index and the terminator. For
                    // example, index 2 with layers 3 and 4 clipped and layer 5 unclipped gives 5 -
                    // 2 - 1 = 2. When a group layer comes just before the terminator, one is taken
                    // off that count.
                    count = i - index - 1;
                    if (!previousIsGroup)
                    {
                        break;
                    }

                    count--;
                    break;
                }

                previousIsGroup = isGroup;
            }

            // A zero count, which results either from reaching the end without a terminator or
            // from a terminator directly above index, becomes all the remaining layers. For
            // example, 10 layers with index 7 gives 2.
            if (count == 0)
            {
                count = this.layers.Length - index - 1;
            }

            return count;
        }

        /// <summary>
        /// Converts the CMYKA surface bytes in place through the ref parameter. The source is
        /// treated as five bytes per pixel, and the final array length depends on the target
        /// format.
        /// </summary>
        private void ConvertColors(Rectangle area, ColorValue source, ColorValue target, ref byte[] pixels)
        {
            bool sourceHasAlpha = source == ColorValue.GetCmykaDefault();
            // Any target other than CMYK or CMYKA goes through a full color conversion. CMYK
            // targets take only the byte inversion at the end of this method.
            if (target != ColorValue.GetCmykDefault() && target != ColorValue.GetCmykaDefault())
            {
                if (this.cmykStream != null)
                {
                    // With a CMYK stream available, the pixels are first composed to RGBA at four
                    // bytes per pixel across the whole image size. The conversion below then
                    // starts from RGBA instead of CMYKA.
                    byte[] rgba = new byte[4 * this.imageSize.Width * this.imageSize.Height];
                    PsdRasterizer.ComposeCmykImage(area, pixels, rgba, this.cmykStream, this.rgbStream, ColorValue.GetCmykaDefault(), ColorValue.GetRgbaDefault(), this.userData, this.header, 0);
                    source = ColorValue.GetRgbaDefault();
                    if (sourceHasAlpha)
                    {
                        // Copies each pixel's fifth CMYKA byte into the fourth RGBA byte. The
                        // second pixel, for example, reads index 9 and writes index 7.
                        int sourceIndex = 4;
                        int targetIndex = 3;
                        while (targetIndex < rgba.Length)
                        {
                            rgba[targetIndex] = pixels[sourceIndex];
                            targetIndex += 4;
                            sourceIndex += 5;
                        }
                    }

                    pixels = rgba;
                }

                // Row strides are the component count multiplied by the image width, for both the
                // source and the target format.
                PixelRowWriter converter = ConverterRegistry.CreateConverter(
                    this.imageSize.Width,
                    this.imageSize.Height,
                    source.GetComponentCount() * this.imageSize.Width,
                    null,
                    source,
                    area,
                    null,
                    target,
                    target.GetComponentCount() * this.imageSize.Width,
                    ColorConverter3.None,
                    null,
                    null,
                    0,
                    this.userData);
                byte[] converted = new byte[target.GetComponentCount() * this.imageSize.Width * this.imageSize.Height];
                converter.WriteRegion(area, pixels, 0, converted, 0);
                pixels = converted;
                return;
            }

            // For CMYK targets, the four ink bytes of each five-byte pixel are inverted and alpha
            // is left as it is, so 0 becomes 255 and 200 becomes 55.
            for (int i = 0; i < pixels.Length; i += 5)
            {
                pixels[i] = (byte)~pixels[i];
                pixels[i + 1] = (byte)~pixels[i + 1];
                pixels[i + 2] = (byte)~pixels[i + 2];
                pixels[i + 3] = (byte)~pixels[i + 3];
            }
        }

        private void DrawLayer(int index, DrawingElementBase element, RasterCanvas target, Rectangle area, Point start, Point end)
        {
            ImageSource layer = this.layers[index];
            // A palette image that is not a drawable object, and is not the first layer, is
            // composited against the previous visible layer's area. It does not go through its
            // element.
            if (!(layer is DrawableObject) && layer is PaletteImage && index >= 1)
            {
                ImageSource previous = FindPreviousVisible(index, this.layers);
                AlphaMask mask = new AlphaMask(layer.GetMask(), previous.GetArea(), false);
                List<IRegionFiller> fillers = new List<IRegionFiller>();
                // The chain copies the current target pixels, renders the palette image over them,
                // and then applies the layer mask and each pass-through ancestor mask. All of
                // these are sized to the previous layer's area.
                fillers.Add(new PixelRegionCopier(target));
                fillers.Add(((PaletteImage)layer).GetRenderer());
                fillers.Add(mask);
                foreach (PlotItemBase effect in GetEffects(layer))
                {
                    fillers.Add(new AlphaMask(effect, previous.GetArea(), false));
                }

                // The masked result is blended with the layer's blend mode and opacity inside the
                // previous layer's bounds, and then written back into the target.
                CompositeRenderer layerComposite = new CompositeRenderer(fillers.ToArray());
                CompositeRenderer composite = new CompositeRenderer(new IRegionFiller[]
                {
                    new ImageBlender((IRegionFiller)layerComposite, previous.GetBounds(), layer.GetBlendMode(), layer.GetOpacity(), default(Point), false),
                    new OffsetRenderer((ILayoutWriter)target)
                });
                RectangleDrawer layerDrawer = new RectangleDrawer(target, composite);
                TileWriter2.WriteTiles(area, layerDrawer, null);
                return;
            }

            // All other layers draw through the element created for them in FillRegion.
            element.Draw(area, target, start, end);
        }

        private DrawingElementBase CreateElement(ImageSource layer, Rectangle area)
        {
            // In output mode the shared surface is switched to this layer's channels and opacity
            // before the element is built. Because of this, elements must be created and drawn one
            // layer at a time.
            if (this.outputOptions != null)
            {
                TileSurface surface = this.tileSurface;
                surface.SetTiles(layer.GetChannels());
                surface.SetOpacity(layer);
            }

            // Drawable objects get a RegionPainter and every other layer gets a
            // RasterLayerRenderer. Both receive the shared surface, which is null in region-filler
            // mode.
            if (layer is DrawableObject)
            {
                return new RegionPainter(layer, this.imageSize, this.renderOptions, this.tileSurface);
            }

            return new RasterLayerRenderer(layer, this.imageSize, this.renderOptions, this.tileSurface);
        }

        /// <summary>
        /// Renders a base layer into a clip buffer and composites each clipped layer into that
        /// buffer. It then blends the buffer onto the target. The out count tells FillRegion how
        /// many layers to step over.
        /// </summary>
        private void RenderClipped(int index, RasterCanvas target, out int count)
        {
            MemoryRasterImage clipBuffer = null;
            ImageSource baseLayer = this.layers[index];
            Rectangle bounds = baseLayer.GetBounds();
            try
            {
                // A group base has its whole group rendered into the clip buffer. The index is
                // then moved past the group's children, so counting the clipped layers starts
                // above the group.
                if (baseLayer is PaletteLayer || baseLayer is GroupLayer)
                {
                    GroupLayer group = null;
                    if (baseLayer is PaletteLayer)
                    {
                        group = ((PaletteLayer)baseLayer).FindTextLayer();
                    }
                    else if (baseLayer is GroupLayer)
                    {
                        group = (GroupLayer)baseLayer;
                    }

                    bounds = group.GetContentBounds();
                    // The bounds are anchored at the origin, so the buffer covers everything from
                    // (0,0) to the far corner of the content.
                    bounds = new Rectangle(0, 0, bounds.Right, bounds.Bottom);
                    clipBuffer = new MemoryRasterImage((RasterCanvas)group, bounds);
                    this.RenderGroup(group, clipBuffer, target.GetArea());
                    index += group.GetChildren().Length + 1;
                    count = this.CountClipped(index);
                }
                else
                {
                    clipBuffer = new MemoryRasterImage((RasterCanvas)baseLayer, baseLayer.GetArea());
                    // The visible part is turned into layer-local coordinates. For example, a
                    // target of (0,0,100,100) and bounds of (80,90,50,50) intersect at
                    // (80,90,20,10), which becomes (0,0,20,10).
                    Rectangle visible = Rectangle.Intersect(target.GetArea(), bounds);
                    visible = new Rectangle(visible.Left - bounds.Left, visible.Top - bounds.Top, visible.Width, visible.Height);
                    // The count is taken before the visibility check. This is needed because the
                    // early return must still assign the out parameter and move the progress
                    // position back by it.
                    count = this.CountClipped(index);
                    if (!visible.IsVisible)
                    {
                        ReaderCursor.AdvancePosition(this.progress, -count);
                        return;
                    }

                    // Only the visible slice of the base layer is rendered into the clip buffer,
                    // with its mask applied.
                    IBoundsAware basePipeline = BuildPipeline(new ChannelCompositor(baseLayer), clipBuffer, bounds, new PlotItemBase[] { baseLayer.GetMask() });
                    TileWriter2.WriteTiles(visible, basePipeline, null);
                }

                // The alpha of the rendered base becomes the mask that clips every layer above it.
                AlphaMask baseMask = new AlphaMask((IBoundsHandler)clipBuffer, clipBuffer.GetArea());
                for (int i = index; i < index + count; i++)
                {
                    // The clipped layers start one above the base index, which is why the loop
                    // reads i + 1.
                    ImageSource clipped = this.layers[i + 1];
                    // A progress step is taken for every clipped layer, including ones that are
                    // disabled or are groups and get skipped.
                    ReaderCursor.TryApply(this.progress, PathCommand.Step);
                    if (clipped.IsEnabled() && !(clipped is GroupLayer))
                    {
                        Rectangle clippedBounds = clipped.GetBounds();
                        PaletteImage paletteImage = clipped as PaletteImage;
                        // Palette images are copied through the base layer's mask directly into
                        // the clip buffer.
                        if (paletteImage != null)
                        {
                            CompositeRenderer composite = new CompositeRenderer(new IRegionFiller[]
                            {
                                new ClippedCopyFilter(paletteImage),
                                new AlphaMask(baseLayer.GetMask(), clipBuffer.GetArea(), true),
                                new OffsetRenderer((ILayoutWriter)clipBuffer)
                            });
                            RectangleDrawer clippedDrawer = new RectangleDrawer(clipBuffer, composite);
                            TileWriter2.WriteTiles(clipBuffer.GetArea(), clippedDrawer, null);
                        }
                        else
                        {
                            // The offset maps clip-buffer coordinates to the clipped layer's own
                            // coordinates. For example, a base left of 50 and a clipped left of 40
                            // give an x offset of 10.
                            Point offset = new Point(bounds.Left - clippedBounds.Left, bounds.Top - clippedBounds.Top);
                            CompositeRenderer composite = new CompositeRenderer(new IRegionFiller[]
                            {
                                new ImageBlender((IRegionFiller)new ChannelCompositor(clipped), clipped.GetArea(), clipped.GetBlendMode(), clipped.GetOpacity(), offset, true),
                                baseMask,
                                new AlphaMask(clipped.GetMask(), clippedBounds, false),
                                new OffsetRenderer((ILayoutWriter)clipBuffer)
                            });
                            RectangleDrawer clippedDrawer = new RectangleDrawer(clipBuffer, composite);
                            TileWriter2.WriteTiles(clipBuffer.GetArea(), clippedDrawer, null);
                        }
                    }
                }

                // The clip buffer is blended with the base layer's fill opacity rather than its
                // overall opacity.
                ImageBlender blender = new ImageBlender((IBoundsHandler)clipBuffer, bounds, baseLayer.GetBlendMode(), baseLayer.GetFillOpacity(), default(Point), true);
                IRegionFiller layerRenderer = new LayerRenderer(baseLayer, target.GetArea());
                PlotItemBase[] effects = GetEffects(baseLayer);
                MemoryRasterImage effectsBuffer = null;
                try
                {
                    // When pass-through ancestors have masks, the base layer's renderer is first
                    // drawn through those masks into a separate buffer. That buffer then stands in
                    // for the renderer.
                    if (effects.Length != 0)
                    {
                        effectsBuffer = new MemoryRasterImage(target, target.GetArea());
                        IBoundsAware effectsPipeline = BuildPipeline(layerRenderer, effectsBuffer, target.GetArea(), effects);
                        TileWriter2.WriteTiles(target.GetArea(), effectsPipeline, null);
                        layerRenderer = effectsBuffer;
                    }

                    OffsetRenderer targetRenderer = new OffsetRenderer((ILayoutWriter)target);
                    // Order of the chain: the blended clip buffer, then the layer renderer or the
                    // masked effects buffer, then the write into the target.
                    CompositeRenderer result = new CompositeRenderer(new IRegionFiller[] { blender, layerRenderer, targetRenderer });
                    RectangleDrawer resultDrawer = new RectangleDrawer(target, result);
                    TileWriter2.WriteTiles(target.GetArea(), resultDrawer, null);
                    return;
                }
                finally
                {
                    // The nested finally blocks dispose the effects buffer and then the clip
                    // buffer. This happens on normal return, on the early return, and when an
                    // exception is thrown.
                    if (effectsBuffer != null && !effectsBuffer.Disposed)
                    {
                        effectsBuffer.Dispose();
                    }
                }
            }
            finally
            {
                if (clipBuffer != null && !clipBuffer.Disposed)
                {
                    clipBuffer.Dispose();
                }
            }
        }

        /// <summary>
        /// A layer counts as a clipping base only when the next layer's clipping flag is exactly 1.
        /// The last layer is never a base.
        /// </summary>
        private bool IsClippedBy(int index)
        {
            if (index + 1 >= this.layers.Length)
            {
                return false;
            }

            return this.layers[index + 1].GetClipping() == 1;
        }

        #endregion
    }

    /// <summary>
    /// Fills regions from the channels of a single layer.
    /// </summary>
    internal sealed partial class ChannelCompositor : IRegionFiller
    {
        private RasterCanvas canvas;

        private int index;

        private int[] pixelData;

        /// <summary>
        /// Limits the canvas-based fill in FillFromCanvas, and is the region passed to the clipping
        /// composition.
        /// </summary>
        private Rectangle clipArea;

        private PsdChannelInfo[] channels;

        /// <summary>
        /// Only the constructor that takes it sets this value.
        /// </summary>
        private Point offset;

        /// <summary>
        /// Every constructor except the four-channel one copies the source's bounds or takes them
        /// as given. RenderSourceRegion offsets its regions by these bounds.
        /// </summary>
        private Rectangle bounds;

        #region Constructors and Destructors

        /// <summary>
        /// With no canvas, FillRegion renders from the source layer itself.
        /// </summary>
        public ChannelCompositor(ImageSource source)
        {
            this.source = source;
            this.bounds = source.GetBounds();
        }

        public ChannelCompositor(RasterCanvas canvas, ImageSource source, int index, int[] pixelData, Rectangle clipArea)
        {
            this.canvas = canvas;
            this.source = source;
            this.index = index;
            this.SetPixelData(pixelData);
            this.clipArea = clipArea;
            this.bounds = source.GetBounds();
        }

        /// <summary>
        /// Unlike the other constructors, this one takes explicit bounds rather than reading them
        /// from the source.
        /// </summary>
        public ChannelCompositor(ImageSource source, Rectangle clipArea, Point offset, Rectangle bounds, int[] pixelData)
        {
            this.source = source;
            this.clipArea = clipArea;
            this.pixelData = pixelData;
            this.offset = offset;
            this.bounds = bounds;
        }

        public ChannelCompositor(RasterCanvas canvas, ImageSource source)
        {
            this.canvas = canvas;
            this.source = source;
            // Allocates four channel planes, each sized to the source's GetDpiX value multiplied
            // by its GetDpiY value. When this compositor fills a region, it writes the incoming
            // pixels into these planes.
            PsdChannelInfo[] newChannels = new PsdChannelInfo[] { new PsdChannelInfo(), new PsdChannelInfo(), new PsdChannelInfo(), new PsdChannelInfo() };
            byte[] alpha = new byte[this.source.GetDpiX() * this.source.GetDpiY()];
            byte[] red = new byte[this.source.GetDpiX() * this.source.GetDpiY()];
            byte[] green = new byte[this.source.GetDpiX() * this.source.GetDpiY()];
            byte[] blue = new byte[this.source.GetDpiX() * this.source.GetDpiY()];
            newChannels[0].SetData(alpha);
            newChannels[1].SetData(red);
            newChannels[2].SetData(green);
            newChannels[3].SetData(blue);
            for (int i = 0; i < newChannels.Length; i++)
            {
                // The channel ids are i - 1, so alpha gets -1 and red, green and blue get 0, 1 and
                // 2.
                newChannels[i].SetChannelId((short)(i - 1));
            }

            this.SetChannels(newChannels);
        }

        #endregion

        #region Instance Methods

        public PsdChannelInfo[] GetChannels()
        {
            return this.channels;
        }

        public void SetChannels(PsdChannelInfo[] value)
        {
            this.channels = value;
        }

        public int[] GetPixelData()
        {
            return this.pixelData;
        }

        public void SetPixelData(int[] value)
        {
            this.pixelData = value;
        }

        /// <inheritdoc />
        public void FillRegion(Rectangle area, int[] pixels, Point start, Point end)
        {
            // A compositor with a canvas fills from the canvas, and one without a canvas renders
            // from its source.
            if (this.canvas != null)
            {
                this.FillFromCanvas(area, pixels, start, end);
                return;
            }

            this.FillFromSource(pixels, start, end);
        }

        private void FillFromSource(int[] pixels, Point start, Point end)
        {
            // A source with zero opacity or zero fill opacity leaves the pixels untouched.
            if (this.source.GetOpacity() > 0 && this.source.GetFillOpacity() > 0)
            {
                // The start and end points become a rectangle. For example, start (10,5) and end
                // (60,25) give (10,5,50,20).
                this.RenderSourceRegion(pixels, new Rectangle(start.X, start.Y, end.X - start.X, end.Y - start.Y), start, end, this.source);
            }
        }

        private void FillFromCanvas(Rectangle area, int[] pixels, Point start, Point end)
        {
            // Restricts the requested span to the area the pixel array covers.
            Rectangle region = Rectangle.Intersect(new Rectangle(start, new Size(end.X - start.X, end.Y - start.Y)), area);
            if (this.GetChannels() == null && this.source.GetOpacity() > 0)
            {
                // Shifts the region into canvas coordinates by the source's position, and then
                // clips it to the source's extent and to clipArea.
                region.X += this.source.GetLeft();
                region.Y += this.source.GetTop();
                region.Intersect(new Rectangle(this.source.GetLeft(), this.source.GetTop(), this.source.GetDpiX(), this.source.GetDpiY()));
                region.Intersect(this.clipArea);
                // A negative left or top moves the start point by the same amount, so the later
                // composition lines up with the source's origin.
                if (this.source.GetLeft() < 0)
                {
                    start.X += this.source.GetLeft();
                }

                if (this.source.GetTop() < 0)
                {
                    start.Y += this.source.GetTop();
                }

                // The whole canvas is read, masked with the source's layer mask, and copied into
                // pixels where it overlaps the source bounds.
                int[] canvasPixels = this.canvas.ReadPixels(this.canvas.GetArea());
                if (this.source.GetMask() != null)
                {
                    PixelCompositor.ApplyLayerMask(this.source.GetBounds(), this.source.GetMask(), canvasPixels);
                }

                PixelCompositor.CopyOverlap(pixels, area, canvasPixels, this.source.GetBounds());
                // When no clipping composition applies, the copied canvas pixels are the result.
                // Otherwise the composed pixels are blended over them with the source's blend mode
                // and fill opacity.
                Pair5<int[], Rectangle> clipped = this.ComposeClipped(pixels, this.clipArea, start, end, this.source);
                if (clipped == null)
                {
                    return;
                }

                PixelCompositor.BlendPixels(pixels, area, clipped.GetFirst(), clipped.GetSecond(), this.source.GetBlendMode(), this.source.GetFillOpacity());
                return;
            }

            // With channels present, the branch works the other way: the incoming ARGB pixels are
            // written back into the channel planes.
            if (this.GetChannels() != null)
            {
                PsdChannelInfo[] currentChannels = this.GetChannels();
                byte[] alpha = currentChannels[0].GetData();
                byte[] red = currentChannels[1].GetData();
                byte[] green = currentChannels[2].GetData();
                byte[] blue = currentChannels[3].GetData();
                // GetDpiX takes the source's lock, so it is read once rather than for every pixel.
                int sourceWidth = this.source.GetDpiX();
                // Planar indexes at or beyond this limit are skipped. It is capped at the plane
                // size, so a region with left 5 and bottom 10 in a 100x8 source gives 1005, which
                // is capped to 800.
                int last = region.Left + region.Bottom * sourceWidth;
                if (last > sourceWidth * this.source.GetDpiY())
                {
                    last = sourceWidth * this.source.GetDpiY();
                }

                for (int y = region.Top; y < region.Bottom; y++)
                {
                    for (int x = region.Left; x < region.Right; x++)
                    {
                        // The plane index is laid out row by row with the source's width, while
                        // pixelIndex is relative to the area the pixel array covers.
                        int i = x + y * sourceWidth;
                        if (i >= last)
                        {
                            continue;
                        }

                        int pixelIndex = (y - area.Top) * area.Width + (x - area.Left);
                        red[i] = (byte)(pixels[pixelIndex] >> 16);
                        green[i] = (byte)(pixels[pixelIndex] >> 8);
                        blue[i] = (byte)pixels[pixelIndex];
                        alpha[i] = (byte)(pixels[pixelIndex] >> 24);
                    }
                }

                // The updated planes are stored back on the source and refreshed, and then laid
                // out for the region.
                this.source.SetChannels(currentChannels);
                this.source.Refresh();
                this.source.Layout(region, pixels);
            }
        }

        private void RenderSourceRegion(int[] pixels, Rectangle region, Point start, Point end, ImageSource layer)
        {
            // The region is moved by the compositor's bounds so the source renders at its own
            // position.
            region = new Rectangle(region.Left + this.bounds.Left, region.Top + this.bounds.Top, region.Width, region.Height);
            int[] rendered = PixelCompositor.RenderSource(region, layer);
            Pair5<int[], Rectangle> clipped = this.ComposeClipped(rendered, region, start, end, layer);
            // Without a clipping composition, the rendered pixels are copied straight into the
            // output.
            if (clipped == null)
            {
                PixelCompositor.CopyOverlap(pixels, region, rendered, region);
                return;
            }

            // Only the overlap between the composed region and the rendered region is blended back
            // in.
            Rectangle overlap = Rectangle.Intersect(clipped.GetSecond(), region);
            int[] overlapPixels = PixelCompositor.CopyRegion(clipped.GetFirst(), clipped.GetSecond(), overlap);
            PixelCompositor.BlendPixels(pixels, region, overlapPixels, overlap, layer.GetBlendMode(), layer.GetFillOpacity());
        }

        private Pair5<int[], Rectangle> ComposeClipped(int[] pixels, Rectangle region, Point start, Point end, ImageSource layer)
        {
            // Scans the source's resources for PsdLayer entries. When there are several, the last
            // one decides the clipping layer and the clipped flag. The enabled flag changes only
            // where the descriptor is found.
            ChunkDescriptor[] resources = this.source.GetResources();
            PsdLayer clippingLayer = null;
            bool isClipped = false;
            bool isEnabled = false;
            if (resources != null)
            {
                for (int i = 0; i < resources.Length; i++)
                {
                    PsdLayer psdLayer = resources[i] as PsdLayer;
                    if (psdLayer != null)
                    {
                        isClipped = psdLayer.IsClipped();
                        clippingLayer = psdLayer;
                        ContainerSegment block = psdLayer.FindDescriptor(ResourceStrings2.GetString(-923696651));
                        if (block != null)
                        {
                            isEnabled = ((ExtensionBlock)block).GetEnabled();
                        }
                    }
                }
            }

            // Composition happens only when the layer is both clipped and enabled. A null result
            // tells callers to use their own pixels as they are.
            if (isClipped && isEnabled)
            {
                clippingLayer.AttachRaster(layer);
                return LayerRenderer.ComposeLayers(pixels, clippingLayer, region, start, end, layer);
            }

            return null;
        }

        #endregion
    }

    /// <summary>
    /// Renders a whole layered document.
    /// </summary>
    internal sealed partial class DocumentRenderer : IBoundsHandler, IRegionRenderer
    {
        /// <summary>
        /// Starts as a fresh RenderOptions6, and is replaced by whatever Render receives.
        /// </summary>
        private RenderOptions6 options;

        #region Constructors and Destructors

        public DocumentRenderer(PsdImage2 image)
        {
            this.options = new RenderOptions6();
            this.image = image;
        }

        #endregion

        #region Instance Methods

        public bool GetIsEmpty()
        {
            // Returns true exactly when the document's header color mode is CMYK.
            return this.image.GetHeader().GetColorMode() == ZenviNor.FileFormats.Psd.ColorModes.Cmyk;
        }

        public RenderOptions6 GetRegion()
        {
            return this.options;
        }

        /// <inheritdoc />
        public void Draw(Rectangle area, IRegionFiller target)
        {
            // The document's sync lock is held for the whole render and for the cleanup of
            // drawable contents.
            object syncLock = this.image.GetSyncLock();
            lock (syncLock)
            {
                try
                {
                    // Progress is created from the number of top-level children and the layer
                    // collection's appearance.
                    IRootProvider progress = PathRasterizer2.Create(this.image.GetChildren().Length, this.image.GetLayerCollection().GetAppearance());
                    PsdHeader header = this.image.GetHeader();
                    using (LayerRenderJob job = new LayerRenderJob(this.image.GetChildren(), area, header, target, progress))
                    {
                        // The user data is set on the pipeline before the tile writer drives the
                        // job over the area.
                        job.Render(this.ReadUserData());
                        TileWriter2.WriteTiles(area, job, null);
                    }
                }
                finally
                {
                    // Every drawable child that has contents gets them disposed and cleared,
                    // whether or not rendering succeeded.
                    foreach (ImageSource child in this.image.GetChildren())
                    {
                        DrawableObject drawable = child as DrawableObject;
                        if (drawable != null && drawable.GetContents() != null)
                        {
                            drawable.GetContents().Dispose();
                            drawable.SetContents(null);
                        }
                    }
                }
            }
        }

        /// <inheritdoc />
        public void Render(Rectangle area, RenderOptions6 renderOptions, IRenderOptions2 outputOptions)
        {
            // The options are stored before rendering, so GetRegion returns the options of the
            // latest Render call.
            this.options = renderOptions;
            ImageSource[] children = this.image.GetChildren();
            PsdHeader header = this.image.GetHeader();
            EntityAppearance appearance = this.image.GetLayerCollection().GetAppearance();
            PathRasterizer2 progress = PathRasterizer2.Create(this.image.GetChildren().Length, appearance);
            // Output mode: the document's CMYK and RGB stream sources are passed on for the color
            // conversion.
            using (LayerRenderJob job = new LayerRenderJob(children, area, header, outputOptions, renderOptions, this.image.GetCmykStreamSource(), this.image.GetRgbStreamSource(), progress))
            {
                job.Render(this.ReadUserData());
                TileWriter2.WriteTiles(area, job, null);
            }
        }

        private object ReadUserData()
        {
            // A null image yields null user data instead of throwing.
            if (this.image == null)
            {
                return null;
            }

            return this.image.GetUserData();
        }

        #endregion
    }

    #endregion
}
