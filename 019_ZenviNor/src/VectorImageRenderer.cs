/*
 * Rasterizes a vector page into PNG bytes and replaces the page's contents with a single bitmap
 * texture holding them. RenderToBytes turns raster checks off, sizes an image from the page's
 * rounded scale and offset, and draws into it with RenderToImage. With a rasterizer, the page is
 * drawn once and then each canvas is drawn separately. Without one, the page is drawn once. The
 * result is encoded as PNG. Both public render paths hand the bytes to the private RenderLayout,
 * which builds a fresh page around the texture and passes it to the loader.
 */
using ZenviNor;
using ZenviNor.ImageOptions;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
internal sealed class VectorImageRenderer : ImageRendererBase
{
    [SpecialName]
    protected override FillMode CreateRasterizationContext()
    {
        return FillMode.Solid;
    }
    protected override bool RenderPage(GeometryLoader2 loader, ToleranceValue page, Vector3D2 min, Vector3D2 max, IRasterizer rasterizer, int pageIndex, ImageOptionsBase options, VisitableNode2 node, Transform2 transform)
    {
        // The texture starts null, so the private RenderLayout always creates a new one on this
        // path.
        BitmapTexture texture = null;
        ((VisitableNode2)page[0]).AddChild(node);
        bool rendered;
        byte[] array = VectorImageRenderer.RenderToBytes(page, options, rasterizer, pageIndex, min, max, transform, out rendered);
        if (rendered)
        {
            // The page is replaced only when something was drawn. Otherwise it is left intact and
            // false is returned.
            this.RenderLayout(loader, page, ref texture, array);
        }
        return rendered;
    }
    protected override void RenderLayout(GeometryLoader2 loader, ToleranceValue page, ImageOptionsBase options, ref BitmapTexture texture)
    {
        bool rendered;
        // With no rasterizer, RenderToImage takes the branch that draws the whole page once, so
        // the zero bounds and the null transform go unused.
        byte[] array = VectorImageRenderer.RenderToBytes(page, options, null, 0, new Vector3D2(), new Vector3D2(), null, out rendered);
        if (rendered)
        {
            this.RenderLayout(loader, page, ref texture, array);
        }
    }
    protected override bool SupportsUnit(UnitType unitType)
    {
        return unitType == UnitType.Unitless;
    }
    protected override void ValidateOptions(Rectangle bounds, VectorRasterizationOptions rasterizationOptions)
    {
        // A page width or height of zero or less is rejected before any image is created.
        if (rasterizationOptions.PageWidth <= 0f || rasterizationOptions.PageHeight <= 0f)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923308012));
        }
    }
    private void RenderLayout(GeometryLoader2 loader, ToleranceValue page, ref BitmapTexture texture, byte[] data)
    {
        // Scale and offset are copied out first because the old page is emptied on the next line.
        ToleranceValue newPage = new ToleranceValue(page.GetScale(), page.GetOffset());
        page.ClearChildren();
        page = null;
        // A texture passed in by the caller is reused with new pixel data. Otherwise a new one is
        // built at the zero vector.
        if (texture == null)
        {
            texture = new BitmapTexture(Vector3D2.Zero, new FloatPoint(newPage.GetScale(), newPage.GetOffset()), data);
        }
        else
        {
            texture.SetPixelData(data);
        }
        newPage.AddChild(texture);
        // The loader now sees a page whose only child is the bitmap texture.
        loader.Visit(newPage);
    }
    private static RasterImage3 RenderToImage(ToleranceValue page, RasterImage3 image, GraphicsOptions graphicsOptions, VectorRasterizationOptions rasterizationOptions, ImageOptionsBase options, IRasterizer rasterizer, int pageIndex, Vector3D2 min, Vector3D2 max, Transform2 transform, CancellationToken cancellationToken, out bool rendered)
    {
        // This stays false with a rasterizer unless at least one canvas is actually drawn. The
        // branch without a rasterizer always sets it.
        rendered = false;
        using (BitmapRenderVisitor visitor = new BitmapRenderVisitor())
        {
            using (RenderBridge bridge = RenderBridge.FromHandle(image))
            {
                bridge.SetLayer((ColorMatrix3)graphicsOptions.TextRenderingHint);
                bridge.SetStyle((Image2)graphicsOptions.SmoothingMode);
                bridge.SetBounds((Clip)graphicsOptions.InterpolationMode);
                bridge.SetColor(UnitKind.Point);
                if (rasterizer != null)
                {
                    // The expected layout is the root at page[0] with a layer as its last child.
                    // Each canvas is placed into that layer in turn.
                    VisitableNode2 root = (VisitableNode2)page[0];
                    VisitableNode2 layer = (VisitableNode2)root[root.ChildCount() - 1];
                    NodeBase5 background = SolidRectangleFactory.CreateColoredRectangle(rasterizationOptions.BackgroundColor, FillMode.Solid, image.GetWidth(), image.GetHeight(), rasterizationOptions.EmbedBackground);
                    if (background != null)
                    {
                        page.InsertChild(0, background);
                    }
                    RenderContext2 context = new RenderContext2(image, bridge);
                    // This first pass draws the whole page, background included, onto the image.
                    visitor.ComputeFitScale(page, (FloatPoint)new PixelPoint(image.GetWidth(), image.GetHeight()), context, 0f, 0f, image.GetWidth(), image.GetHeight(), cancellationToken);
                    // Only the layer is kept under the root from here on, so later passes draw one
                    // canvas at a time over the first pass.
                    root.ClearChildren();
                    root.AddChild(layer);
                    // This transform comes from the caller's min and max, which are passed by
                    // reference, and is used below to test each canvas.
                    Transform2 layerTransform = layer.ComputeAccumulatedTransform(ref min, ref max);
                    root.SetCurrent(transform);
                    // An unbounded box yields a transform and bounds for applying the full extent
                    // to the root and to each drawn item.
                    Vector3D2 lowerBound = new Vector3D2(double.MinValue, double.MinValue);
                    Vector3D2 upperBound = new Vector3D2(double.MaxValue, double.MaxValue);
                    Transform2 boundsTransform = layer.ComputeAccumulatedTransform(ref lowerBound, ref upperBound);
                    root.ApplyBounds(lowerBound, upperBound, null, 0.0, null, false, RenderMode5.All, double.MaxValue, options.ShouldExportLayers());
                    foreach (NodeBase5 canvas in rasterizer.EnumerateCanvases(pageIndex))
                    {
                        // A canvas is drawn only when it is non-null, enabled and ApplyBounds with
                        // the caller's bounds returns false. Otherwise it is skipped.
                        if (canvas != null && canvas.IsEnabled() && !canvas.ApplyBounds(min, max, layerTransform, 0.0, null, true, RenderMode5.None, double.MaxValue, options.ShouldExportLayers()))
                        {
                            NodeBase5 item;
                            // A canvas that is not a container is wrapped in a new VisitableNode2
                            // before it goes into the layer.
                            if (!(canvas is ContainerElement))
                            {
                                VisitableNode2 wrapper = new VisitableNode2();
                                wrapper.AddChild(canvas);
                                item = wrapper;
                            }
                            else
                            {
                                item = canvas;
                            }
                            item.ApplyBounds(lowerBound, upperBound, boundsTransform, 0.0, null, false, RenderMode5.All, double.MaxValue, options.ShouldExportLayers());
                            // Each item is added, drawn onto the same image and removed again, so
                            // the layer is empty for the next canvas.
                            layer.AddChild(item);
                            visitor.ComputeFitScale(root, page.GetUnit(), context, 0f, 0f, image.GetWidth(), image.GetHeight(), cancellationToken);
                            layer.RemoveChild(item);
                            rendered = true;
                        }
                    }
                    // The watermark is drawn after all canvases so that it lies on top. It uses a
                    // default token, so it is not cancelled.
                    if (!string.IsNullOrEmpty(options.UserWatermarkText))
                    {
                        NodeBase5 watermark = rasterizer.CreateText(page, root, Color.Black, options.UserWatermarkColor, options.UserWatermarkText);
                        if (watermark != null)
                        {
                            layer.AddChild(watermark);
                            visitor.ComputeFitScale(root, (FloatPoint)image.GetSize(), context, 0f, 0f, image.GetWidth(), image.GetHeight(), default(CancellationToken));
                            layer.RemoveChild(watermark);
                        }
                    }
                    // The overlay canvas from the options is drawn last, without cancellation.
                    NodeBase5 overlay = rasterizer.CreateCanvas(options);
                    if (overlay != null)
                    {
                        visitor.ComputeFitScale(overlay, page.GetUnit(), context, 0f, 0f, image.GetWidth(), image.GetHeight(), default(CancellationToken));
                    }
                }
                else
                {
                    RenderContext2 context2 = new RenderContext2(image, bridge);
                    // The whole page is drawn once and counted as rendered.
                    visitor.ComputeFitScale(page, page.GetUnit(), context2, 0f, 0f, image.GetWidth(), image.GetHeight(), cancellationToken);
                    rendered = true;
                }
                // The image passed in is returned as is, not a copy.
                return image;
            }
        }
    }
    private static byte[] EncodeImage(RasterImage3 image)
    {
        byte[] result;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            ImageFormatId format = ImageFormatId.GetPng();
            try
            {
                // The image is encoded as PNG straight into memory.
                image.Write6(memoryStream, format);
            }
            catch
            {
                // If the first write fails, the stream is rewound and a copy built from the image
                // is written instead.
                memoryStream.Position = 0L;
                using (RasterImage3 copy = new RasterImage3((Canvas2)image))
                {
                    copy.Write6(memoryStream, format);
                }
            }
            // After rewinding, the whole stream is copied into an array of its length. A
            // MemoryStream returns every byte in one Read. Convert.ToInt32 throws if the length
            // exceeds the int range.
            memoryStream.Seek(0L, SeekOrigin.Begin);
            int num = Convert.ToInt32(memoryStream.Length);
            byte[] array = new byte[num];
            memoryStream.Read(array, 0, num);
            result = array;
        }
        return result;
    }
    private static byte[] RenderToBytes(ToleranceValue page, ImageOptionsBase options, IRasterizer rasterizer, int pageIndex, Vector3D2 min, Vector3D2 max, Transform2 transform, out bool rendered)
    {
        byte[] result;
        // Raster checks are turned off for the render and back on after, even if an exception
        // occurs in between.
        RasterCheck.SetEnabled(false);
        try
        {
        using (RasterImage3 image = new RasterImage3(page.GetRoundedScale(), page.GetRoundedOffset()))
        {
            if (options.ResolutionSettings != null)
            {
                // Resolution is set only when the options carry resolution settings. Otherwise the
                // image keeps its default.
                image.SetResolution((float)options.ResolutionSettings.HorizontalResolution, (float)options.ResolutionSettings.VerticalResolution);
            }
            using (RasterImage3 renderedImage = VectorImageRenderer.RenderToImage(page, image, options.VectorRasterizationOptions.GraphicsOptions, options.VectorRasterizationOptions, options, rasterizer, pageIndex, min, max, transform, options.CancellationToken, out rendered))
            {
                result = VectorImageRenderer.EncodeImage(renderedImage);
            }
        }
        }
        finally
        {
            RasterCheck.SetEnabled(true);
        }
        return result;
    }
}
