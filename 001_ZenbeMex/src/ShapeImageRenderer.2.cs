/*
 * Renders a layout node of a given size into a stream in the format named by the save options.
 * Static entry points build a renderer holding node, size, options and layout context, and Save
 * then dispatches on SaveFormat. Raster formats draw into a bitmap through RenderBitmap and Render
 * and then encode it. EMF goes through a native writer or a GDI+ Metafile, and SVG and EPS use
 * their own writers. Render is shared by the bitmap path and the GDI+ EMF path, so its quality,
 * background and scaling settings apply to both.
 */
using System;
using System.Drawing;
using System.IO;

using ZenbeMex;
using ZenbeMex.Saving;
using Image = System.Drawing.Image;
using Size = System.Drawing.Size;
using SizeF = System.Drawing.SizeF;

internal sealed class ShapeImageRenderer
{
    private readonly LayoutNode2 node;

    private readonly SizeF size;

    private readonly ImageSaveOptions options;

    /// <summary>
    /// Set only by the SVG-options constructor; when it is null, SaveSvg derives its SVG settings
    /// from options instead.
    /// </summary>
    private readonly mvv svgOptions;

    private readonly ILayoutContext context;

    /// <summary>
    /// Chains with fresh Svg-format options, so Save always routes this renderer to SaveSvg, which
    /// then prefers the stored svgOptions.
    /// </summary>
    private ShapeImageRenderer(LayoutNode2 node, SizeF size, mvv svgOptions, ILayoutContext context)
        : this(node, size, new ImageSaveOptions(SaveFormat.Svg), context)
    {
        this.svgOptions = svgOptions;
    }

    private ShapeImageRenderer(LayoutNode2 node, SizeF size, ImageSaveOptions options, ILayoutContext context)
    {
        this.node = node;
        this.size = size;
        this.options = options;
        this.context = context;
    }

    internal static void SaveToStream(LayoutNode2 node, SizeF size, Stream stream, ImageSaveOptions options, ILayoutContext context)
    {
        ShapeImageRenderer renderer = new ShapeImageRenderer(node, size, options, context);
        renderer.Save(stream);
    }

    internal static void SaveToStreamWithOptions(LayoutNode2 node, SizeF size, Stream stream, mvv svgOptions, ILayoutContext context)
    {
        ShapeImageRenderer renderer = new ShapeImageRenderer(node, size, svgOptions, context);
        renderer.Save(stream);
    }

    /// <summary>
    /// Returns the rendered bitmap without encoding it; disposing it is left to the caller.
    /// </summary>
    internal static Bitmap2 RenderToImage(LayoutNode2 node, SizeF size, ImageSaveOptions options, ILayoutContext context)
    {
        ShapeImageRenderer renderer = new ShapeImageRenderer(node, size, options, context);
        return renderer.RenderBitmap();
    }

    /// <summary>
    /// JPEG sizes use the dorp conversion and every other format uses dorv; both take the unscaled
    /// size, the scale and the per-axis resolution.
    /// </summary>
    internal static Size ComputeImageSize(SizeF size, float scale, float dpiX, float dpiY, SaveFormat format)
    {
        if (format == SaveFormat.Jpeg)
        {
            return UnitConverter4.dorp(size, scale, dpiX, dpiY);
        }

        return UnitConverter4.dorv(size, scale, dpiX, dpiY);
    }

    private void Save(Stream stream)
    {
        switch (options.SaveFormat)
        {
            case SaveFormat.Emf:
                SaveEmf(stream);
                break;
            case SaveFormat.Tiff:
                // TIFF output passes ficx(), ficy(), the dithering threshold and ficw() to the
                // encoder; every raster case disposes its bitmap once it is written.
                using (Bitmap2 bitmap = RenderBitmap())
                {
                    bitmap.efjc(stream, options.ficx(), options.ficy(), options.ThresholdForFloydSteinbergDithering, options.ficw());
                }

                break;
            case SaveFormat.Gif:
                {
                    using (Bitmap2 bitmap = RenderBitmap())
                    {
                        bitmap.efjd(stream);
                    }

                    break;
                }
            case SaveFormat.Png:
                {
                    using (Bitmap2 bitmap = RenderBitmap())
                    {
                        bitmap.efjh(stream);
                    }

                    break;
                }
            case SaveFormat.Bmp:
                {
                    using (Bitmap2 bitmap = RenderBitmap())
                    {
                        bitmap.efje(stream);
                    }

                    break;
                }
            case SaveFormat.Jpeg:
                {
                    using (Bitmap2 bitmap = RenderBitmap())
                    {
                        bitmap.efjc(stream, options.JpegQuality);
                    }

                    break;
                }
            case SaveFormat.WebP:
                {
                    using (Bitmap2 bitmap = RenderBitmap())
                    {
                        bitmap.efjf(stream);
                    }

                    break;
                }
            case SaveFormat.Svg:
                SaveSvg(stream);
                break;
            case SaveFormat.Eps:
                SaveEps(stream);
                break;
            // Any format without a case above throws InvalidOperationException before anything is
            // written.
            default:
                throw new InvalidOperationException(StringTable.cgza(1247795492));
        }
    }

    private Bitmap2 RenderBitmap()
    {
        Size imageSize = options.ImageSize;
        // An explicit ImageSize wins. An empty one means the pixel size is computed from size,
        // scale and resolution, and Render then only applies the scale instead of fitting.
        Size pixelSize = (imageSize.IsEmpty ? ComputeImageSize(size, options.Scale, options.HorizontalResolution, options.VerticalResolution, options.SaveFormat) : options.ImageSize);
        Bitmap2 bitmap = new Bitmap2(pixelSize.Width, pixelSize.Height, options.HorizontalResolution, options.VerticalResolution, options.ficw());
        using (GraphicsScope graphics = new GraphicsScope((DisposableImageHolder)bitmap))
        {
            Render(graphics, pixelSize);
        }

        // Brightness and contrast, together with ficv(), are applied after the graphics scope has
        // been disposed, so they act on the finished drawing.
        bitmap.efjc(new eyu(options.ficv(), options.ImageBrightness, options.ImageContrast));
        if (NeedsMonochromeConversion())
        {
            // A fresh bitmap is built from the efjh() result and converted by efjc(); this new
            // bitmap is the one returned.
            bitmap = new Bitmap2(bitmap.efjh());
            bitmap.efjc();
        }

        return bitmap;
    }

    /// <summary>
    /// True only for 1bpp indexed output when neither SaveFormat nor ficx() is Tiff and ficx() is
    /// not Svg; the TIFF case hands ficx() to its own encoder instead.
    /// </summary>
    private bool NeedsMonochromeConversion()
    {
        if (options.PixelFormat == ImagePixelFormat.Format1bppIndexed && options.SaveFormat != SaveFormat.Tiff && options.ficx() != lq.Tiff && options.ficx() != lq.Svg)
        {
            return true;
        }

        return false;
    }

    private void SaveEps(Stream stream)
    {
        // EPS writing runs in a fixed order: the parameterless bbsv, then bbsv with the node, then
        // bbsw.
        vgf epsOptions = options.fict(context);
        evf writer = new evf(stream, size, epsOptions);
        writer.bbsv();
        writer.bbsv(node);
        writer.bbsw();
    }

    private void SaveSvg(Stream stream)
    {
        // The node is wrapped in a root item sized to the document size, and the SVG writer is
        // given that root rather than the node.
        LayoutItem2 root = new LayoutItem2(size.Width, size.Height);
        root.bwow(node);
        mvv svg = ((svgOptions == null) ? options.fics(context) : svgOptions);
        // Output is UTF-8, and ekua, ekuc with the root, then ekub run in that order.
        TextStreamSource writer = new TextStreamSource(stream, svg, (ITextLayout)null, System.Text.Encoding.UTF8);
        writer.ekua();
        writer.ekuc(root);
        writer.ekub();
    }

    private void SaveEmf(Stream stream)
    {
        if (options.UseGdiEmfRenderer)
        {
            SaveEmfWithGdi(stream);
            return;
        }

        SaveEmfNative(stream);
    }

    private void SaveEmfNative(Stream stream)
    {
        hoe renderer = new hoe(stream, size, options.HorizontalResolution, options.VerticalResolution);
        // Settings are passed before the node is drawn: greyscale anti-aliasing, high quality, the
        // optional background from ficu(), then the scale; bsvr ends the output.
        renderer.bsvp();
        if (options.UseAntiAliasing)
        {
            renderer.bsvp(uus.Greyscale);
        }

        if (options.UseHighQualityRendering)
        {
            renderer.bsvp(rdp.HighQuality);
        }

        if (options.fict())
        {
            renderer.bsvp(options.ficu());
        }

        renderer.bsvp(options.Scale);
        renderer.bsvp(node);
        renderer.bsvr();
    }

    private void SaveEmfWithGdi(Stream stream)
    {
        Bitmap bitmap = null;
        Graphics graphics = null;
        IntPtr hdc = IntPtr.Zero;
        System.Drawing.Imaging.Metafile metafile = null;
        float dpiX;
        float dpiY;
        try
        {
            // The 1x1 bitmap only supplies a device context and a resolution; its DPI sizes the
            // metafile frame.
            bitmap = new Bitmap(1, 1);
            dpiX = bitmap.HorizontalResolution;
            dpiY = bitmap.VerticalResolution;
            Size pixelSize = ComputePixelSize(size, options.Scale, dpiX, dpiY);
            graphics = ImageResizer.CreateGraphics(bitmap);
            hdc = graphics.GetHdc();
            // The metafile records into the stream with a pixel-unit frame of the computed size,
            // and options.fics() supplies its EmfType.
            metafile = new System.Drawing.Imaging.Metafile(stream, hdc, new RectangleF(0f, 0f, pixelSize.Width, pixelSize.Height), System.Drawing.Imaging.MetafileFrameUnit.Pixel, options.fics());
            using (GraphicsScope scope = new GraphicsScope((Image)metafile))
            {
                Render(scope, pixelSize);
            }
        }
        finally
        {
            // Cleanup runs in reverse: the metafile is disposed before the device context is
            // released, and the context is released only if one was obtained.
            metafile?.Dispose();
            if (hdc != IntPtr.Zero && graphics != null)
            {
                graphics.ReleaseHdc(hdc);
            }

            graphics?.Dispose();
            bitmap?.Dispose();
        }

        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1247795446));
        }

        // Once the metafile is finished, edh.axez receives the stream, the unscaled size and the
        // bitmap DPI.
        edh.axez(stream, size, dpiX, dpiY);
    }

    private void Render(GraphicsScope graphics, Size pixelSize)
    {
        graphics.SetTextGridFit();
        if (options.UseAntiAliasing)
        {
            graphics.UseHighQualitySmoothing();
        }

        if (options.UseHighQualityRendering)
        {
            graphics.UseHighQualityInterpolation();
        }

        if (options.fict())
        {
            // The background fill covers the whole pixel area before any scaling is set, so Scale
            // and ScaleToFit do not affect it.
            graphics.FillRectangleByColorSource(options.ficu(), 0f, 0f, pixelSize.Width, pixelSize.Height);
        }

        // Converts the pixel box back to a length at each axis's resolution, which ScaleToFit
        // needs as its target.
        float width = (float)UnitConverter4.dorv(pixelSize.Width, options.HorizontalResolution);
        float height = (float)UnitConverter4.dorv(pixelSize.Height, options.VerticalResolution);
        // A computed pixel size already includes the scale, so the drawing just scales; an
        // explicit size instead fits size into the pixel box with that scale.
        if (options.ImageSize.IsEmpty)
        {
            graphics.Scale(options.Scale);
        }
        else
        {
            float scale = options.Scale;
            graphics.ScaleToFit(size.Width, size.Height, width, height, options.HorizontalResolution, options.VerticalResolution, scale);
        }

        // Painter draws the node with the context's frame, metafile options built with
        // OptimizeOutput, and the quality options when they are set.
        new Painter(context.GetFrame(), options.MetafileRenderingOptions.fieb(context, options.OptimizeOutput), options.GraphicsQualityOptions?.fhyw()).cjam(node, graphics);
    }

    private static Size ComputePixelSize(SizeF size, float scale, float dpiX, float dpiY)
    {
        // Each axis is converted with its own resolution, so unequal horizontal and vertical DPI
        // give unequal pixel scaling.
        return new Size(UnitConverter4.dorp(size.Width, scale, dpiX), UnitConverter4.dorp(size.Height, scale, dpiY));
    }
}
