/*
 * Renders an SvgImage into a PaperSettings scene through the VectorRasterizerBase2 base. Rasterize
 * passes this instance, the options and the bounds to the bridge invoker. RenderScene needs the
 * drawing-context field set first, because it calls GetSize and AddChild on it. RenderScene then
 * adds a background container, builds the document's render tree and normalizes the embedded
 * pictures. It wraps the content in a scaling group and passes it to
 * VectorRasterizer.DrawVectorElement. BuildViewMatrix maps a viewBox array onto a target size.
 */
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Svg;
using SelneNo.ImageOptions;

internal sealed class SvgRasterizer : VectorRasterizerBase2<SvgImage, SvgRasterizationOptions>
{
    /// <summary>
    /// The scene RenderScene draws into. Within this class, only SetDrawingContext writes it.
    /// </summary>
    private PaperSettings _drawingContext;

    protected override SvgRasterizationOptions CreateDefaultOptions()
    {
        // The default options take their page size from GetPageSize.
        return new SvgRasterizationOptions
        {
            PageSize = GetPageSize()
        };
    }

    public PaperSettings GetDrawingContext()
    {
        return _drawingContext;
    }

    private void SetDrawingContext(PaperSettings drawingContext)
    {
        _drawingContext = drawingContext;
    }

    public SvgImage GetSvgImage()
    {
        return image;
    }

    protected override PaperSettings Rasterize(SvgRasterizationOptions options, Rectangle bounds)
    {
        // The order this, options, bounds must match what the invoked target expects, and its
        // result is cast to PaperSettings.
        object[] args = new object[3];
        args[0] = this;
        args[1] = options;
        args[2] = bounds;
        return (PaperSettings)Resources.GetBridgeInvoker().Invoke(Resources.OpenResource(), "]JVN'1,CUt", args);
    }

    private void RenderScene(SvgRasterizationOptions options, Rectangle bounds)
    {
        PaperSettings drawingContext = GetDrawingContext();
        Color backgroundColor = options.BackgroundColor;
        // The root container carries the background color as an ARGB int and is sized to the
        // drawing context, and all content built below is nested inside it.
        ShapeGroup2 root = BuildContainer(backgroundColor.ToArgb(), drawingContext.GetSize());
        drawingContext.AddChild(root);

        SvgImage svgImage = GetSvgImage();
        PaperSettings renderTree = svgImage.GetDocument().BuildRenderTree();
        // Pictures are normalized before the tree is attached, so any re-encoded stream and
        // adjusted parent transform are already in place when drawing starts.
        PrepareEmbeddedImages(renderTree);

        float scaleX, scaleY;
        options.GetAbsoluteScales(out scaleX, out scaleY);
        ShapeGroup2 group = new ShapeGroup2();

        // A scale transform is set only when a factor differs from 1. For example, scales 2 and 1
        // give the matrix (2, 0, 0, 1, 0, 0), and scales 1 and 1 leave the group without one.
        if (scaleX != 1f || scaleY != 1f)
        {
            group.SetRenderTransform(new TransformMatrix(scaleX, 0f, 0f, scaleY, 0f, 0f));
        }

        root.AddChild(group);
        RectangleF viewBox = new RectangleF(0f, 0f, svgImage.Width, svgImage.Height);

        // Requires the first render-tree entry to be a ShapeGroup2. Otherwise the as-cast yields
        // null, and content is dereferenced below.
        ShapeGroup2 content = renderTree[0] as ShapeGroup2;
        group.AddChild(content);
        // This is appended after the content's transform, or to a fresh one when it has none.
        // For example, a point at x 300 ends at x 400.
        TransformMatrix contentTransform = content.RenderTransform ?? new TransformMatrix();
        contentTransform.Scale(1.3333334f, 1.3333334f, System.Drawing.Drawing2D.MatrixOrder.Append);
        content.SetRenderTransform(contentTransform);

        VectorRasterizer.DrawVectorElement(
            group,
            options.PageWidth, options.PageHeight,
            options.BorderX, options.BorderY,
            96f, viewBox,
            (RectangleF)bounds, svgImage);
    }

    /// <summary>
    /// Scales by the target size over the viewBox width and height, which are entries 2 and 3, and
    /// translates by the negated origin in entries 0 and 1. For example, viewBox {10, 20, 100, 50}
    /// onto 200 by 100 gives scale 2, 2 and translate -10, -20. A zero viewBox width or height
    /// gives an infinite factor, because this is float division.
    /// </summary>
    internal TransformMatrix BuildViewMatrix(float[] viewBox, float width, float height)
    {
        TransformMatrix transformMatrix = new TransformMatrix();
        transformMatrix.Scale(width / viewBox[2], height / viewBox[3]);
        transformMatrix.Translate(-viewBox[0], -viewBox[1]);

        return transformMatrix;
    }

    private static void PrepareEmbeddedImages(PaperSettings renderTree)
    {
        // Pictures are collected first and changed only afterwards, so their streams and parent
        // transforms are never edited while the tree is being enumerated.
        List<PictureShape> pictures = new List<PictureShape>();
        foreach (SceneNode node in TreeWalker2.EnumerateNodes(renderTree))
        {
            var picture = node as PictureShape;
            if (picture == null)
            {
                continue;
            }
            pictures.Add(picture);
        }
        foreach (PictureShape picture in pictures)
        {
            Stream stream = picture.Stream;
            try
            {
                // A stream that System.Drawing can decode is left unchanged. The continue inside
                // the using still disposes the decoded image and runs the finally block.
                stream.Position = 0;
                using (System.Drawing.Image.FromStream(stream))
                {
                    continue;
                }
            }
            catch
            {
                try
                {
                    // For other formats, the stream is rewound, loaded with Image.Load and
                    // re-encoded as PNG into memory.
                    stream.Position = 0;
                    MemoryStream converted;
                    using (var loaded = Image.Load(stream))
                    {
                        // Width times height only sets the initial capacity, and the MemoryStream
                        // grows as needed.
                        converted = new MemoryStream(loaded.Width * loaded.Height);
                        loaded.Save(converted, ImageOptionsRegistry.CreateOptionsFor(new[] { FileFormat.Png }));
                        System.Drawing.SizeF size = picture.Size;
                        // A non-positive size is replaced by the pixel size, one axis at a time.
                        // For example, size 0 by 50 for a 120 by 80 image becomes 120 by 50.
                        size.Width = size.Width <= 0f ? loaded.Width : size.Width;
                        size.Height = size.Height <= 0f ? loaded.Height : size.Height;
                        picture.Size = size;
                        TransformMatrix fitTransform = TransformParser.GetFitTransform(loaded.Width, loaded.Height, picture.Bounds, picture.AspectRatio);
                        ShapeGroup2 parent = picture.GetParent() as ShapeGroup2;
                        // The fit transform is appended to the parent's transform, or to a new
                        // one, and is stored only if the result is not the identity. A failure
                        // here, such as a parent that is not a ShapeGroup2, is swallowed below and
                        // leaves the original stream in place, though Size may already have
                        // changed.
                        TransformMatrix transform = parent.RenderTransform ?? new TransformMatrix();
                        transform.Append(fitTransform);
                        if (!transform.IsIdentity())
                        {
                            parent.SetRenderTransform(transform);
                        }
                    }
                    // The old stream is disposed only after a successful conversion and is then
                    // replaced by the PNG stream.
                    stream.Dispose();
                    picture.Stream = converted;
                }
                catch
                {
                    // Ignored intentionally
                }
                continue;
            }
            finally
            {
                // Runs for every picture on every path and rewinds whichever stream the picture
                // now holds, whether that is the original or the converted one.
                picture.Stream.Position = 0;
            }
        }
    }
}
