/*
 * Rasterizes an SvgImage onto a GarmenixPage. RenderPage hands itself, the options and the target
 * rectangle to a shared script engine and returns the page it builds. RenderSvg assembles a chain
 * of canvases under the focused page: a background canvas, a scaling canvas, then the SVG's own
 * first page canvas. It then applies the page placement through VectorRasterizationHelper. Before
 * drawing, ReplaceUnsupportedImages converts embedded rasters that System.Drawing cannot decode
 * into PNG streams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Svg;
using SelneNo.ImageOptions;
using Aspose.Rendering;


internal sealed class SvgRasterizer : VectorPageRenderer<SvgImage, SvgRasterizationOptions>
{
    private GarmenixPage page;

    public SvgRasterizer(SvgImage a, ExportMode b) : base(a, b)
    {
    }

    protected override SvgRasterizationOptions CreateOptions()
    {
        SvgRasterizationOptions options = new SvgRasterizationOptions();
        options.PageSize = this.GetPageSize();
        return options;
    }

    public GarmenixPage GetPage()
    {
        return page;
    }
    private void SetPage(GarmenixPage a)
    {
        page = a;
    }

    public SvgImage GetSvgImage()
    {
        return aspc;
    }

    protected override GarmenixPage RenderPage(SvgRasterizationOptions a, SelneNo.Rectangle b)
    {
        object[] args = new object[3]
        {
            this,
            a,
            b
        };
        // A non-null result of another type makes the cast throw.
        return (GarmenixPage)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    private void RenderSvg(SvgRasterizationOptions a, SelneNo.Rectangle b)
    {
        GarmenixPage focusedPage = GetPage();
        GarmenixCanvas imageCanvas, svgCanvas, pageCanvas;
        float xScale;
        float yScale;
        var backgroundColor = a.BackgroundColor;
        // The background colour goes in as a packed ARGB int, and the canvas size comes from the
        // focused page, so GetPage must already return a page.
        imageCanvas = CreateCanvasForOptions(backgroundColor.ToArgb(), focusedPage.dpte());
        focusedPage.qoz(imageCanvas);
        SvgImage svgImage = GetSvgImage();
        GarmenixPage svgPages = svgImage.dnhl().aooa();
        ReplaceUnsupportedImages(svgPages);
        a.GetAbsoluteScale(out xScale, out yScale);
        svgCanvas = new GarmenixCanvas();
        // A scale transform is attached only when a scale differs from exactly 1.
        if (xScale != 1.0 || yScale != 1.0)
        {
            svgCanvas.akwv(new Transform2D(xScale, 0, 0, yScale, 0, 0));
        }
        imageCanvas.qoz(svgCanvas);
        SelneNo.RectangleF svgDocumentBounds = new SelneNo.RectangleF(0, 0, svgImage.Width, svgImage.Height);
        // The SVG's first page entry must be a GarmenixCanvas; otherwise pageCanvas is null and
        // reading its transform throws.
        pageCanvas = svgPages[0] as GarmenixCanvas;
        svgCanvas.qoz(pageCanvas);
        Transform2D pageTransform = pageCanvas.akwu() ?? new Transform2D();
        // Append applies the 1.33333337 scale after any transform the page canvas already has.
        pageTransform.Scale(1.33333337f, 1.33333337f, System.Drawing.Drawing2D.MatrixOrder.Append);
        pageCanvas.akwv(pageTransform);
        VectorRasterizationHelper.ApplyPageTransform(svgCanvas, a.PageWidth, a.PageHeight, a.BorderX, a.BorderY, 96, svgDocumentBounds, b, svgImage);
    }

    internal Transform2D CreateTransform(float[] a, float b, float c)
    {
        Transform2D result = new Transform2D();
        // a needs at least four values. With a = {10, 20, 100, 50}, b = 200 and c = 100, the scale
        // is 2 by 2 and the translation is -10, -20. A zero a[2] or a[3] gives an infinite scale.
        result.Scale(b / a[2], c / a[3]);
        result.Translate(-a[0], -a[1]);
        return result;
    }

    private static void ReplaceUnsupportedImages(GarmenixPage a)
    {
        // Image nodes are gathered first, so the walk over the canvas tree finishes before any
        // node's source or transform changes.
        List<RasterImageNode> list = new List<RasterImageNode>();
        foreach (GarmenixNode node in NodeWalker.EnumerateCanvasNodes(a))
        {
            RasterImageNode imageNode = node as RasterImageNode;
            if (imageNode != null)
            {
                list.Add(imageNode);
            }
        }
        foreach (RasterImageNode c in list)
        {
            Stream dataStream = c.GetSource();
            try
            {
                dataStream.Position = 0L;
                // A successful System.Drawing decode keeps the image as it is; the bitmap is only
                // a probe and is disposed at once.
                System.Drawing.Image bitmap = System.Drawing.Image.FromStream(dataStream);
                bitmap.Dispose();
            }
            catch
            {
                try
                {
                    dataStream.Position = 0L;
                    SelneNo.Image image = SelneNo.Image.Load(dataStream);
                    MemoryStream memoryStream;
                    try
                    {
                        // The capacity is only a starting size; the stream grows as the PNG is
                        // saved.
                        memoryStream = new MemoryStream(image.Width * image.Height);
                        image.Save(memoryStream, ImageOptionsRegistry.GetFirstAvailableOptions(new FileFormat[] { FileFormat.Png }));
                        System.Drawing.SizeF extent = c.GetExtent();
                        // A non-positive side of the extent falls back to the image's pixel size,
                        // so extent (0, 40) for a 120 by 80 image becomes (120, 40).
                        extent.Width = (extent.Width <= 0f) ? ((float)image.Width) : extent.Width;
                        extent.Height = ((extent.Height <= 0f) ? ((float)image.Height) : extent.Height);
                        c.SetExtent(extent);
                        Transform2D other = TransformParser.ComputeAspectFitMatrix(image.Width, image.Height, c.GetBounds(), c.GetTag());
                        GarmenixCanvas garmenixCanvas = c.dpsr() as GarmenixCanvas;

                        // The aspect-fit matrix is multiplied onto the parent canvas transform,
                        // which is written back only if the result is not identity.
                        var transform = (garmenixCanvas.akwu() ?? new Transform2D());
                        transform.Multiply(other);
                        if (!transform.IsIdentity())
                        {
                            garmenixCanvas.akwv(transform);
                        }
                    }
                    finally
                    {
                        if (image != null)
                        {
                            ((IDisposable)image).Dispose();
                        }
                    }
                    // The original stream is disposed and replaced only after conversion fully
                    // succeeds. Any failure in the fallback, including a parent that is not a
                    // GarmenixCanvas, is swallowed, and the node keeps its original stream.
                    dataStream.Dispose();
                    c.SetSource(memoryStream);
                }
                catch
                {
                }
                continue;
            }
            finally
            {
                // Runs for every node and rewinds whichever source it now holds; the new PNG
                // stream would otherwise be left at its end after Save.
                c.GetSource().Position = 0L;
            }
        }
    }
}
