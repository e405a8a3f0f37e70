/*
 * Draws a vector path's stroke and combines it with the layer fill in a target image.
 * ComputeBounds must run first: it sets the scale factors from the canvas size, turns each shape's
 * knots into eight-value segments, unions their bounds, widens them by the stroke size and records
 * the offsets that SetRegion, CreateFillSource and ApplyVectorMask read. SetRegion then draws
 * every segment into a pixel buffer and renders the fill with the vector mask into a canvas. It
 * blends the two in Normal mode at opacity 255 and writes the result into the image given to
 * SetTargetImage.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources;
internal sealed class VectorStrokeRenderer : IRegionSetter
{
    private readonly IPath path;
    private readonly IStrokeSettings strokeSettings;
    private readonly IFillSettings fillSettings;
    private readonly ResourceFactory resourceFactory;
    /// <summary>
    /// Each shape is mapped to its segment list and its own bounds; every ComputeBounds call
    /// rebuilds the map.
    /// </summary>
    private Dictionary<IPathShape, Pair<List<float[]>, Rectangle>> shapeSegments = new Dictionary<IPathShape, Pair<List<float[]>, Rectangle>
                                                                                >();
    private int heightScale = 1;
    private int widthScale = 1;
    private TransformedRasterImage targetImage;
    private Size canvasSize;
    private Rectangle shapeBounds;
    /// <summary>
    /// Left and top of the widened shape bounds. They are subtracted from segment coordinates so
    /// drawing starts at the region origin.
    /// </summary>
    private int offsetY;
    private int offsetX;

    internal VectorStrokeRenderer(IPath path, IStrokeSettings strokeSettings, IFillSettings fillSettings, ResourceFactory 
       loader)
    {
        this.path = path;
        this.strokeSettings = strokeSettings;
        this.fillSettings = fillSettings;
        this.resourceFactory = loader;
    }

    public TransformedRasterImage GetTargetImage()
    {
        return this.targetImage;
    }

    public void SetTargetImage(TransformedRasterImage value)
    {
        this.targetImage = value;
    }

    internal Size GetSize()
    {
        return this.canvasSize;
    }

    public void SetRegion(Rectangle bounds)
    {
        // The stroke's own fill becomes the combiner of a StrokeEffectSettings, while the layer
        // fill is built separately. Both come from CreateFillSource, which reads the offsets left
        // by ComputeBounds.
        var fillProvider = this.CreateFillSource(bounds, this.strokeSettings.Fill);
        var provider = new StrokeEffectSettings(this.strokeSettings);
        provider.ApplyCombiner(fillProvider);
        IEffectSettings fillProvider1 = provider;
        ICombiner provider1 = this.CreateFillSource(bounds, this.fillSettings);
        IPixelAccessor stroker = new PixelBuffer(bounds);
        AiShapeRenderer shaper = new AiShapeRenderer((RectangleF)bounds, stroker, provider1, fillProvider1, Aspose.PSD.FileFormats.Core.Blending.BlendMode.Normal, this.strokeSettings.LineDashSet);
        // With the stroke disabled, DrawSegments returns at once and the buffer is read back as
        // created.
        foreach (KeyValuePair<IPathShape, Pair<List<float[]>, Rectangle>> item in this.shapeSegments)
        {
            // Each shape is drawn open or closed according to its own flag.
            bool isClosed = item.Key.IsClosed;
            this.DrawSegments(item.Value.First(), shaper, isClosed);
        }

        var strokeArgbPixels = stroker.GetRegionPixels(bounds);
        // Both temporary images are disposed when blending ends. targetImage must be set
        // beforehand, since its pixels over bounds are overwritten.
        using (var canvas = this.CreateFillCanvas(bounds))
        using (var strokeRaster = new TransformedRasterImage(null, bounds.Size))
        {
            strokeRaster.SaveArgb32Pixels(bounds, strokeArgbPixels);
            this.BlendImages(strokeRaster, canvas, bounds, Aspose.PSD.FileFormats.Core.Blending.BlendMode.Normal, 255);
            this.targetImage.SaveArgb32Pixels(bounds, canvas.LoadArgb32Pixels(bounds));
        }
    }

    public Rectangle ComputeBounds(Size size)
    {
        this.SetCanvasSize(size);
        // Clearing the segments and resetting shapeBounds to Empty keeps shapes from an earlier
        // call out of the result.
        this.shapeSegments.Clear();
        this.shapeBounds = Rectangle.Empty;
        var pathes = this.path.GetItems();
        foreach (IPathShape pathShape in pathes)
        {
            this.AddPathShape(pathShape);
        }

        // The offsets are the shape bounds' top-left less the stroke size, truncated to int. For
        // bounds at (10, 20) and a size of 3 they become 7 and 17, so a point at x 10 is drawn at
        // 3.
        this.offsetY = this.shapeBounds.Y - (int)this.strokeSettings.Size;
        this.offsetX = this.shapeBounds.X - (int)this.strokeSettings.Size;
        this.shapeBounds.Width += (int)this.strokeSettings.Size;
        this.shapeBounds.Height += (int)this.strokeSettings.Size;
        this.shapeBounds.Left -= (int)this.strokeSettings.Size;
        this.shapeBounds.Top -= (int)this.strokeSettings.Size;
        return this.shapeBounds;
    }

    private void BlendImages(RasterImage destRaster, RasterImage srcRaster, Rectangle bounds, 
        Aspose.PSD.FileFormats.Core.Blending.BlendMode blendingMode, byte opacity)
    {
        // srcRaster is read by the adapter and also written by OffsetPixelWriter, so its pixels
        // over bounds are replaced by the blend with destRaster.
        var loaders = new IPartialArgb32PixelLoader[]
        {
            new BlendingEngine(destRaster, bounds, blendingMode, opacity, new Point(), true, true),
            new OffsetPixelWriter((IArgbPixelSaver)srcRaster)
        };
        var mergedLoader = new PixelLoaderChain(loaders);
        var iterator = new Argb32LoaderAdapter(srcRaster, mergedLoader);
        PixelPipeline.gry(bounds, iterator, null);
    }

    private void SetCanvasSize(Size size)
    {
        this.canvasSize = size;
        // Integer division: a 500 by 1000 canvas gives widthScale 16776960 / 500 = 33553 and
        // heightScale 16776960 / 1000 = 16776. A zero width or height throws
        // DivideByZeroException.
        this.heightScale = 16776960 / this.canvasSize.Height;
        this.widthScale = 16776960 / this.canvasSize.Width;
    }

    private void DrawSegments(List<float[]> segments, AiShapeRenderer shaper, bool isClosed)
    {
        if (!this.strokeSettings.Enabled)
        {
            return;
        }

        // Open shapes skip the last segment, which AddPathShape builds from repeated points. Three
        // knots give three segments: all three are drawn when the shape is closed, and the first
        // two when it is open.
        for (int skip = isClosed ? 0 : 1, i = 0; i < segments.Count - skip; i++)
        {
            // The eight values are four x,y pairs; each is truncated to int and then shifted by
            // the offsets.
            shaper.ulp((int)segments[i][0] - this.offsetX, (int)segments[i][1] - this.offsetY, (int)segments[i][2] - this.offsetX, (int)segments[i][3] - this.offsetY, (int)segments[i][4] - this.offsetX, (int)segments[i][5] - this.offsetY, (int)segments[i][6] - this.offsetX, (int)segments[i][7] - this.offsetY);
        }
    }

    private TransformedRasterImage CreateFillCanvas(Rectangle bounds)
    {
        var canvas = new TransformedRasterImage(null, bounds.Size);
        var layerProvider = BlendModeDecoder.kgy(canvas, bounds, this.fillSettings, this.resourceFactory);
        PixelPipeline.gry(canvas.Bounds, layerProvider, null);
        this.ApplyVectorMask(canvas, bounds);
        return canvas;
    }

    private void ApplyVectorMask(TransformedRasterImage strokeRaster, Rectangle bounds)
    {
        var vectorData = (VectorPathDataResource)this.resourceFactory(typeof(VectorPathDataResource));
        // Without a VectorPathDataResource the canvas is left unmasked.
        if (vectorData == null)
        {
            return;
        }

        var renderer = new PathRasterizer(vectorData, this.canvasSize.Width, this.canvasSize.Height);
        var graphicsPath = renderer.RenderMask(true);

        var fillBounds = renderer.GetBounds();
        // The mask is placed relative to shapeBounds, so fill bounds at x 12 with shapeBounds at x
        // 7 put it at x 5.
        var drawRectangle = new Point(fillBounds.X - this.shapeBounds.X, fillBounds.Y - this.shapeBounds.Y);
        var loaders = new IPartialArgb32PixelLoader[]
        {
            new MaskLoader(graphicsPath, new Rectangle(drawRectangle, fillBounds.Size)),
            new OffsetPixelWriter((IArgbPixelSaver)strokeRaster),
        };
        var mergedLoader = new PixelLoaderChain(loaders);
        var iterator = new Argb32LoaderAdapter(strokeRaster, mergedLoader);
        PixelPipeline.gry(bounds, iterator, null);
    }

    private void AddPathShape(IPathShape pathShape)
    {
        var knots = pathShape.GetItems();
        var path = new List<float[]>();
        Rectangle segmentBounds = new Rectangle() { Left = int.MaxValue, Top = int.MaxValue, Right = int.MinValue, Bottom = int.MinValue };
        // Shapes with fewer than two knots add no segments and no bounds.
        if (knots.Length > 1)
        {
            for (var i = 0; i < knots.Length - 1; i++)
            {
                var beforeKnot = knots[i];
                var afterKnot = knots[i + 1];
                // Each segment holds points 1 and 2 of one knot and points 0 and 1 of the next. Y
                // is divided by widthScale and becomes the first coordinate of a pair, and X is
                // divided by heightScale and becomes the second. With widthScale 33553, a Y of
                // 8388480 gives about 250 - 0.5 = 249.5; with heightScale 16776, an X of 8388480
                // gives about 500 + 1.5 = 501.5.
                path.Add(new[]
                             {
                                 beforeKnot.Points[1].Y / this.widthScale + -0.5f, beforeKnot.Points[1].X / this.heightScale +
                                                                             1.5f, beforeKnot.Points[2].Y / this.widthScale + -0.5f, beforeKnot.Points[2].X / this.heightScale + 1.5f,
                                 afterKnot.Points[0].Y / this.widthScale + -0.5f, afterKnot.Points[0].X / this.heightScale + 1.5f, afterKnot.Points[1].Y / this.widthScale + -0.5f, afterKnot.Points[1].X / this.heightScale + 1.5f
                             });
                // Only the earlier knot of each pair is added here, and the last knot is added
                // after the loop, so every knot counts.
                segmentBounds = this.ExpandBounds(segmentBounds, beforeKnot);
            }

            segmentBounds = this.ExpandBounds(segmentBounds, knots[knots.Length - 1]);

            var beforeLastKnot = knots[knots.Length - 1];
            var lastKnot = knots[0];
            // A closed shape gets a segment from the last knot back to the first; an open one gets
            // a placeholder of repeated points that DrawSegments skips.
            if (pathShape.IsClosed)
            {
                path.Add(new[]
                             {
                                 beforeLastKnot.Points[1].Y / this.widthScale + -0.5f, beforeLastKnot.Points[1].X / this.heightScale +
                                                                             1.5f, beforeLastKnot.Points[2].Y / this.widthScale + -0.5f, beforeLastKnot.Points[2].X / this.heightScale + 1.5f,
                                 lastKnot.Points[0].Y / this.widthScale + -0.5f, lastKnot.Points[0].X / this.heightScale + 1.5f,
                                 lastKnot.Points[1].Y / this.widthScale + -0.5f, lastKnot.Points[1].X / this.heightScale + 1.5f
                             });
            }
            else
            {
                path.Add(new[]
                             {
                                 beforeLastKnot.Points[1].Y / this.widthScale + -0.5f, beforeLastKnot.Points[1].X / this.heightScale +
                                                                             1.5f, beforeLastKnot.Points[1].Y / this.widthScale + -0.5f, beforeLastKnot.Points[1].X / this.heightScale + 1.5f,
                                 lastKnot.Points[1].Y / this.widthScale + -0.5f, lastKnot.Points[1].X / this.heightScale + 1.5f,
                                 lastKnot.Points[1].Y / this.widthScale + -0.5f, lastKnot.Points[1].X / this.heightScale + 1.5f
                             });
            }

            // The first shape's bounds are taken as they are, so the empty starting rectangle at
            // the origin is not unioned in.
            if (this.shapeBounds != Rectangle.Empty)
            {
                this.shapeBounds = Rectangle.Union(this.shapeBounds, segmentBounds);
            }
            else
            {
                this.shapeBounds = segmentBounds;
            }

            this.shapeSegments.Add(pathShape, new Pair<List<float[]>, Rectangle>(path, segmentBounds));
        }
    }

    private Rectangle ExpandBounds(Rectangle bounds, Aspose.PSD.FileFormats.Core.VectorPaths.BezierKnotRecord knot)
    {
        Rectangle rectangle = default(Rectangle);
        var left = bounds.Left;
        var top = bounds.Top;
        var right = bounds.Right;
        var bottom = bounds.Bottom;
        for (var j = 0; j < knot.Points.Length; j++)
        {
            // Uses the same mapping as the segments, truncated to int, so Y feeds left and right
            // and X feeds top and bottom.
            var y = (int)(knot.Points[j].Y / this.widthScale + -0.5f);
            var x = (int)(knot.Points[j].X / this.heightScale + 1.5f);
            left = Math.Min(y, left);
            top = Math.Min(x, top);
            right = Math.Max(y, right);
            bottom = Math.Max(x, bottom);
            rectangle.X = left;
            rectangle.Y = top;
            rectangle.Width = right - left;
            rectangle.Height = bottom - top;
        }
        return rectangle;
    }

    private ICombiner CreateFillSource(Rectangle bounds, IFillSettings fill)
    {
        ICombiner destRasterProvider = null;
        if (fill != null)
        {
            switch (fill.FillType)
            {
                case FillType.Color:
                    var colorFill = new ColorFillSettings();
                    colorFill.Color = ((ColorFillSettings)fill).Color;
                    destRasterProvider = new SolidColorFill(colorFill);
                    break;

                case FillType.Gradient:
                    // Gradient fills use a rectangle at the origin with the size of bounds, plus
                    // the offsets and canvas size from ComputeBounds.
                    destRasterProvider = new GradientFillRenderer(new Rectangle(0, 0, bounds.Width, bounds.Height), (IGradientFillSettings)fill, this.offsetY, this.offsetX, this.canvasSize);
                    break;

                case FillType.Pattern:
                    destRasterProvider = new PatternFillSource(bounds, (PatternFillSettings)fill);
                    break;

                default:
                    // Any other fill type throws, while a null fill skips the switch and returns
                    // null.
                    throw new ArgumentOutOfRangeException("fillSettings");
            }
        }
        return destRasterProvider;
    }
}
