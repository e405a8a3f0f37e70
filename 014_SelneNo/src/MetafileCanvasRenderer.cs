using System.Drawing;

/// <summary>
/// Replays a tree of Garmenix nodes onto a MetafileRecorderGraphics2D as paths, strings and images.
/// The tree comes either from a vector canvas's recorded canvas or from a page's children,
/// depending on which public constructor ran. RenderNode dispatches on node type. Canvas, path and
/// glyph nodes combine a copy of their own transform with the inherited one and pass the result
/// down, while image nodes use only the inherited transform. Paths with an akwy value are
/// rasterized through rasterContext and drawn as images, and other paths are stroked or filled as
/// vectors.
/// </summary>
internal sealed class MetafileCanvasRenderer
{
    private readonly SelneNo.FileFormats.Emf.Graphics.MetafileRecorderGraphics2D graphics;
    private readonly FontFileCleaner fontCleaner;
    /// <summary>
    /// Used only when RenderPathNode rasterizes a path, where it is handed to RasterImageWrapper.
    /// </summary>
    private readonly global::System.Object rasterContext;
    /// <summary>
    /// Only the canvas constructor sets this and only the page constructor sets page. Render checks
    /// canvas first and falls back to page.
    /// </summary>
    private readonly VectorCanvasBase canvas;
    private readonly global::Aspose.Rendering.GarmenixPage page;

    internal MetafileCanvasRenderer(VectorCanvasBase root, global::SelneNo.FileFormats.Emf.Graphics.MetafileRecorderGraphics2D graphics, FontFileCleaner fontCleaner, global::System.Object rasterContext)
        : this(graphics, fontCleaner, rasterContext)
    {
        this.canvas = root;
    }

    internal MetafileCanvasRenderer(Aspose.Rendering.GarmenixPage page, global::SelneNo.FileFormats.Emf.Graphics.MetafileRecorderGraphics2D graphics, FontFileCleaner fontCleaner, global::System.Object rasterContext)
        : this(graphics, fontCleaner, rasterContext)
    {
        this.page = page;
    }

    private MetafileCanvasRenderer(global::SelneNo.FileFormats.Emf.Graphics.MetafileRecorderGraphics2D graphics, FontFileCleaner fontCleaner, global::System.Object rasterContext)
    {
        this.graphics = graphics;
        this.fontCleaner = fontCleaner;
        this.rasterContext = rasterContext;
    }

    /// <summary>
    /// The root argument is the transform inherited by top-level nodes and may be null. For an
    /// EmfCanvas that carries an EmfHeaderObject, the recorded canvas's own transform is first
    /// shifted by the negated frame origin, so a frame starting at (100, 50) moves to (0, 0). This
    /// change is made on the canvas object itself.
    /// </summary>
    internal void Render(Transform2D root)
    {
        if (this.canvas != null)
        {
            Aspose.Rendering.GarmenixCanvas rootCanvas = this.canvas.GetRecordedCanvas();
            EmfCanvas emfCanvas = this.canvas as EmfCanvas;
            SelneNo.FileFormats.Emf.Emf.Objects.EmfHeaderObject header = null;
            if (emfCanvas != null)
            {
                header = emfCanvas.bpay as SelneNo.FileFormats.Emf.Emf.Objects.EmfHeaderObject;
            }

            if (header != null)
            {
                SelneNo.RectangleF rect = EmfBounds.GetFrameRectangle(header);
                if (rootCanvas.akwu() != null)
                {
                    rootCanvas.akwu().Translate(-rect.X, -rect.Y);
                }
                else
                {
                    // When the canvas has no transform yet, a pure translation matrix is installed
                    // instead.
                    rootCanvas.akwv(new Transform2D(1, 0, 0, 1, -rect.X, -rect.Y));
                }
            }

            this.RenderNode(rootCanvas, root);
        }
        else
        {
            // No transform of the page itself is applied here, and each child receives root
            // unchanged.
            for (var i = 0; i < this.page.ChildCount(); i++)
            {
                var node = this.page[i];
                RenderNode(node, root);
            }
        }
    }

    /// <summary>
    /// Math.Round uses banker's rounding by default, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    private static SelneNo.Point ToPoint(global::System.Drawing.PointF point, Transform2D transform)
    {
        System.Drawing.PointF result = transform == null ? point : transform.TransformPoint(point);
        return new SelneNo.Point((int)System.Math.Round(result.X), (int)System.Math.Round(result.Y));
    }

    /// <summary>
    /// Type checks run in the order canvas, path, glyphs, raster image, and a node of any other
    /// type draws nothing. For the first three, Append multiplies the node's transform by the
    /// inherited one, so the node's own transform acts on points first and the parent's second.
    /// </summary>
    private void RenderNode(Aspose.Rendering.GarmenixNode node, Transform2D root)
    {
        Transform2D transform = null;
        Aspose.Rendering.GarmenixCanvas garmenixCanvas = node as Aspose.Rendering.GarmenixCanvas;
        if (garmenixCanvas != null)
        {
            // Cloning keeps Multiply from altering the transform stored on the node, which later
            // renders would otherwise see already combined.
            transform = garmenixCanvas.akwu() != null ? garmenixCanvas.akwu().Clone() : null;
            if (root != null)
            {
                if (transform == null)
                {
                    transform = root.Clone();
                }
                else
                {
                    transform.Multiply(root, System.Drawing.Drawing2D.MatrixOrder.Append);
                }
            }

            RenderChildren(garmenixCanvas, transform);
            return;
        }

        Aspose.Rendering.GarmenixPath garmenixPath = node as Aspose.Rendering.GarmenixPath;
        if (garmenixPath != null)
        {
            transform = garmenixPath.akwu() != null ? garmenixPath.akwu().Clone() : null;
            if (root != null)
            {
                if (transform == null)
                {
                    transform = root.Clone();
                }
                else
                {
                    transform.Multiply(root, System.Drawing.Drawing2D.MatrixOrder.Append);
                }
            }

            RenderPathNode(garmenixPath, transform);
            return;
        }

        Aspose.Rendering.GarmenixGlyphs glyphs = node as Aspose.Rendering.GarmenixGlyphs;
        if (glyphs != null)
        {
            transform = glyphs.akwu() != null ? glyphs.akwu().Clone() : null;
            if (root != null)
            {
                if (transform == null)
                {
                    transform = root.Clone();
                }
                else
                {
                    transform.Multiply(root, System.Drawing.Drawing2D.MatrixOrder.Append);
                }
            }

            DrawGlyphs(glyphs, transform);
            return;
        }

        RasterImageNode imageNode = node as RasterImageNode;
        if (imageNode != null)
        {
            // No per-node transform is read for images, and the inherited transform is used as it
            // is.
            DrawImageNode(imageNode, root);
        }
    }

    /// <summary>
    /// The origin-and-extent rectangle is transformed, then each component goes through
    /// PointsToPixels. The casts to int truncate toward zero, so a left edge of 10.9 becomes 10.
    /// </summary>
    private void DrawImageNode(RasterImageNode imageNode, Transform2D transform)
    {
        System.Drawing.RectangleF rect = new System.Drawing.RectangleF(imageNode.GetOrigin().X, imageNode.GetOrigin().Y, imageNode.GetExtent().Width, imageNode.GetExtent().Height);
        var rect2 = transform != null ? transform.TransformRectangle(rect) : rect;
        var height = (float)UnitConverter2.PointsToPixels(rect2.Height);
        var width = (float)UnitConverter2.PointsToPixels(rect2.Width);
        var left = (float)UnitConverter2.PointsToPixels(rect2.Left);
        var top = (float)UnitConverter2.PointsToPixels(rect2.Top);
        rect2 = new System.Drawing.RectangleF(left, top, width, height);
        var abounds = new SelneNo.Rectangle((int)rect2.X, (int)rect2.Y, (int)rect2.Width, (int)rect2.Height);
        this.graphics.DrawImage(imageNode.GetSource(), abounds, SelneNo.GraphicsUnit.Pixel);
    }

    private void DrawGlyphs(Aspose.Rendering.GarmenixGlyphs node, Transform2D transform)
    {
        var angle = 0f;
        var scaleMultiplier = 1f;
        if (transform != null)
        {
            // The angle in degrees comes from atan2(ShearX, ScaleX), and the size multiplier from
            // ScaleY and ShearX projected onto that angle. An identity matrix gives angle 0 and
            // multiplier 1, and a uniform scale of 2 gives angle 0 and multiplier 2.
            var theta = System.Math.Atan2(transform.ShearX, transform.ScaleX);
            angle = (float)(theta * 180 / System.Math.PI);
            scaleMultiplier = (float)(transform.ScaleY * System.Math.Cos(theta) + transform.ShearX * System.Math.Sin(theta));
            scaleMultiplier = System.Math.Abs(scaleMultiplier);
        }

        SelneNo.Point anchor = ToPoint(node.dprf(), transform);
        // The size is the run's size times the multiplier times 1.3333334, so size 12 under
        // identity becomes 16, given in Point units.
        var font = new SelneNo.Font(node.dpqv().akeh(), node.dpqv().akei() * scaleMultiplier * 1.3333334f, (SelneNo.FontStyle)node.dpqv().akec(), SelneNo.GraphicsUnit.Point);
        graphics.DrawString(node.qni(), font, DrawingTypeConverter.ToImagingColor(node.dpqw()), anchor.X, anchor.Y, angle);
    }

    private void RenderChildren(Aspose.Rendering.GarmenixCanvas cont, Transform2D transform)
    {
        for (int i = 0; i < cont.ChildCount(); i++)
        {
            RenderNode(cont[i], transform);
        }
    }

    /// <summary>
    /// Paths with an akwy value are rasterized and drawn as an image, and all other paths are drawn
    /// as vectors. Afterwards, every child that is not a GarmenixPathFigure is rendered as a node
    /// with this path's combined transform.
    /// </summary>
    private void RenderPathNode(Aspose.Rendering.GarmenixPath garmenixPath, Transform2D transform)
    {
        if (garmenixPath.akwy() != null)
        {
            RasterImageWrapper emfPlusToRenderSerializer = new RasterImageWrapper(this.rasterContext, null);
            // The scaling is applied to a copy, so the caller's transform is left unchanged. With
            // no transform, it starts from a new Transform2D.
            Transform2D icoAdjustment = transform != null ? transform.Clone() : new Transform2D();
            icoAdjustment.Scale(0.75f, 0.75f, System.Drawing.Drawing2D.MatrixOrder.Append);
            var imageNode = PathImageRenderer.RenderPath(garmenixPath, icoAdjustment, emfPlusToRenderSerializer);
            if (imageNode != null)
            {
                // Passing null makes DrawImageNode place the returned image by its own origin and
                // extent without transforming it again.
                this.DrawImageNode(imageNode, null);
            }
        }
        else
        {
            // The pen stays null when there is no stroke (ayje), and the brush stays null when
            // there is no fill (ayjg).
            SelneNo.Pen privatePen = null;
            if (garmenixPath.ayje() != null)
            {
                float widthMultiplier = 1;
                if (transform != null)
                {
                    // Only the length of the first matrix row adjusts the stroke width, so a transform
                    // with uneven scaling does not scale the stroke uniformly.
                    widthMultiplier = (float)System.Math.Sqrt(transform.ScaleX * transform.ScaleX + transform.ShearY * transform.ShearY);
                }

                privatePen = DrawingTypeConverter.ToImagingPen(garmenixPath.ayje());
                // A transform with ScaleX 2 and ShearY 0 gives a multiplier of 2, which doubles
                // the pen width.
                privatePen.Width = privatePen.Width * widthMultiplier;
            }

            SelneNo.Brush privateBrush = garmenixPath.ayjg() == null ? null : BrushConverter2.ToImagingBrush(garmenixPath.ayjg());
            // The finally block disposes the converted brush even when path conversion or drawing
            // throws.
            try
            {
                var apath = PathConverter3.ConvertPath(garmenixPath);
                if (transform != null)
                {
                    var m = DrawingTypeConverter.ToImagingMatrix(transform);
                    apath.Transform(m);
                }

                // Without a brush the path is only outlined. With a brush, FillPath also receives
                // the pen, which is null when there is no stroke.
                if (privateBrush == null)
                {
                    this.graphics.DrawPath(privatePen, apath);
                }
                else
                {
                    this.graphics.FillPath(privatePen, privateBrush, apath);
                }
            }
            finally
            {
                if (privateBrush != null)
                {
                    privateBrush.Dispose();
                }
            }
        }

        for (int i = 0; i < garmenixPath.ChildCount(); i++)
        {
            if (!(garmenixPath[i] is global::Aspose.Rendering.GarmenixPathFigure))
            {
                RenderNode(garmenixPath[i], transform);
            }
        }
    }

}
