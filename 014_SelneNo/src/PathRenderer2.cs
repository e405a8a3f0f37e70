/*
 * Turns a visited vector path into vector shapes and fill settings on a layer. SetSourceDocument
 * must come first, because BeginPath rebuilds the shape state from that layer. BeginFigure and
 * EndFigure open and close one shape at a time. DrawSegment and DrawItem append knots to the open
 * shape. EndPath maps the path's brush to a colour, texture or gradient fill and its pen to a
 * stroke. TransformFigures and AppendShapes can then change the collected shapes. CommitShape
 * writes them back into the layer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;
using Aspose.Rendering;

internal sealed class PathRenderer2 : RenderVisitor
{
    /// <summary>
    /// Shape state rebuilt by each BeginPath and filled by EndFigure; a parent renderer reads it
    /// through GetTargetShape, as SetupPathGradient does.
    /// </summary>
    private VectorFillState _imagex;
    /// <summary>
    /// Figure being built; null between figures, so EndFigure only adds a shape that BeginFigure
    /// opened.
    /// </summary>
    private VectorPathBuilder _currShape;
    /// <summary>
    /// Layer whose vector data, overlays and strokes are read and changed; every brush handler and
    /// BeginPath go through it.
    /// </summary>
    private PsdLayer _sourceDocument;

    public PathRenderer2()
    {
    }

    public VectorFillState GetTargetShape()
    {
        return _imagex;
    }

    protected void SetTargetShape(VectorFillState value)
    {
        _imagex = value;
    }

    public void SetSourceDocument(PsdLayer value)
    {
        _sourceDocument = value;
    }

    /// <summary>
    /// Reassigns _imagex from the layer on every path, so shapes gathered earlier in this visitor
    /// are replaced by whatever BuildVectorDocument returns.
    /// </summary>
    public override void BeginPath(GarmenixPath path)
    {
        _imagex = VectorDocumentHelper.BuildVectorDocument(_sourceDocument);
    }

    /// <summary>
    /// The fill is chosen by brush type, and a missing or unrecognised brush makes the fill
    /// transparent. The stroke is handled separately, so a path can get both a fill and a stroke.
    /// </summary>
    public override void EndPath(GarmenixPath path)
    {
        if (path.GetBrush() != null)
        {
            Aspose.Drawing.DrBrushType type = path.GetBrush().GetBrushType();
            switch (type)
            {
                case Aspose.Drawing.DrBrushType.Solid:
                    SolidBrushHolder garmenixSolidBrush = path.GetBrush() as SolidBrushHolder;
                    _imagex.SetColor(SelneNo.Color.FromArgb(garmenixSolidBrush.GetBrush().ToArgb()));
                    break;
                case Aspose.Drawing.DrBrushType.Texture:
                    // Unlike the `as` casts in the other cases, this direct cast throws if the
                    // brush object is not an ImageTextureBrush.
                    ImageTextureBrush textureBrush = (ImageTextureBrush)path.GetBrush();
                    SetupTextureBrush(textureBrush);
                    break;
                case Aspose.Drawing.DrBrushType.LinearGradient:
                    LinearGradientBrush2 linearBrush = path.GetBrush() as LinearGradientBrush2;
                    SetupLinearGradient(linearBrush);
                    break;
                case Aspose.Drawing.DrBrushType.PathGradient:
                    PathGradientBrush2 pathBrush = path.GetBrush() as PathGradientBrush2;
                    SetupPathGradient(pathBrush);
                    break;
                default:
                    NoneBrushType();
                    break;
            }
        }
        else
            NoneBrushType();

        if (path.GetPen() != null)
        {
            // Adds a centred colour stroke for any pen. Its colour and width are only set when the
            // pen's fill is a solid brush. The width is rounded up, so a 1.2 pen gives width 2.
            StrokeWrapper stroke = _sourceDocument.GetLayerTracker().AddStroke(FillKind.Color);
            stroke.SetColor(ClipMode.Center);
            ColorFillNode strokeFill = (ColorFillNode)stroke.GetCap();
            SolidBrushHolder penBrush = path.GetPen().GetFillBrush() as SolidBrushHolder;
            if (penBrush != null)
            {
                strokeFill.SetColor(SelneNo.Color.FromArgb(penBrush.GetBrush().ToArgb()));
                stroke.SetWidth((int)Math.Ceiling(path.GetPen().GetWidth()));
                strokeFill.ApplyColorToChildren();
            }
        }
    }

    /// <summary>
    /// Call after visiting and after any TransformFigures or AppendShapes, since only this pushes
    /// _imagex into the layer.
    /// </summary>
    public void CommitShape()
    {
        VectorDocumentHelper.UpdateVectorDocument(_sourceDocument, _imagex, true);
    }

    /// <summary>
    /// Reuses the layer's existing gradient overlay. The second swatch's offset is read as the full
    /// scale before the swatch array is replaced, so the old gradient needs at least two swatches.
    /// Each stop's offset is that scale times its position: a scale of 4096 and position 0.25 give
    /// 1024.
    /// </summary>
    private void SetupLinearGradient(LinearGradientBrush2 garmenixBrushType)
    {
        GradientBrush3 brush = _sourceDocument.GetLayerTracker().GetGradientOverlay().GetGradient();
        int length = brush.GetSwatches()[1].GetOffset();
        brush.SetSwatches(new IColorStop[garmenixBrushType.GetGradientStops().Length]);

        for (int i = 0; i < garmenixBrushType.GetGradientStops().Length; i++)
        {
            ShadowEffect stop = new ShadowEffect();
            stop.SetColor(SelneNo.Color.FromArgb(garmenixBrushType.GetGradientStops()[i].GetColor().ToArgb()));
            stop.SetOffset((int)(length * garmenixBrushType.GetGradientStops()[i].GetPosition()));
            // Every stop gets index 50, and only the first is then reset to 0.
            stop.SetIndex(50);
            brush.GetSwatches()[i] = stop;
        }
        brush.GetSwatches()[0].SetIndex(0);
        brush.SetPalette(GradientShape.Linear);
        // Both layer opacities are set, which needs the gradient to have at least two layers.
        brush.GetLayers()[0].SetOpacity(100d);
        brush.GetLayers()[1].SetOpacity(100d);
        brush.SetFlag1(true);
        brush.SetWeight(garmenixBrushType.GetAngle());
    }

    /// <summary>
    /// Starts as radial. If the brush has a boundary path, a nested renderer on the same layer
    /// traces it. Then only the first traced shape is checked: more than four knots keeps the
    /// gradient radial, and four or fewer switches it to diamond.
    /// </summary>
    private void SetupPathGradient(PathGradientBrush2 bPath)
    {
        GradientBrush3 brush = _sourceDocument.GetLayerTracker().GetGradientOverlay().GetGradient();
        brush.SetPalette(GradientShape.Radial);

        // Read before SetSwatches replaces the array; stop offsets scale from it as in the linear
        // case.
        int length = brush.GetSwatches()[1].GetOffset();

        if (bPath.Path != null)
        {
            PathRenderer2 renderer = new PathRenderer2();
            renderer.SetSourceDocument(_sourceDocument);
            bPath.Path.Visit(renderer);
            if (renderer.GetTargetShape().GetShapes() != null)
            {
                if (renderer.GetTargetShape().GetShapes()[0].GetKnots().Count > 4)
                {
                    brush.SetPalette(GradientShape.Radial);
                }
                else
                {
                    brush.SetPalette(GradientShape.Diamond);
                }
            }
        }

        brush.SetSwatches(new IColorStop[bPath.GetGradientStops().Length]);

        for (int i = 0; i < bPath.GetGradientStops().Length; i++)
        {
            ShadowEffect stop = new ShadowEffect();
            stop.SetColor(SelneNo.Color.FromArgb(bPath.GetGradientStops()[i].GetColor().ToArgb()));
            stop.SetOffset((int)(length * bPath.GetGradientStops()[i].GetPosition()));
            stop.SetIndex(50);
            brush.GetSwatches()[i] = stop;
        }
        brush.GetSwatches()[0].SetIndex(0);
        brush.GetLayers()[0].SetOpacity(100d);
        brush.GetLayers()[1].SetOpacity(100d);
        brush.SetFlag1(true);
        // The focus scales' X and Y go to the min and max size; the weight is fixed at 45 rather
        // than taken from the brush.
        brush.SetMinSize(bPath.FocusScales.X);
        brush.SetMaxSize(bPath.FocusScales.Y);
        brush.SetWeight(45d);
        brush.SetFlag3(true);
    }

    /// <summary>
    /// Clears the shape colour to transparent. If the layer is a FillBrush with a colour fill node,
    /// that fill is cleared too.
    /// </summary>
    private void NoneBrushType()
    {
        _imagex.SetColor(SelneNo.Color.Transparent);
        FillBrush fillBrush = _sourceDocument as FillBrush;
        if (fillBrush != null)
        {
            ColorFillNode whiteBrush = fillBrush.Fill as ColorFillNode;
            if (whiteBrush != null)
            {
                whiteBrush.SetColor(SelneNo.Color.Transparent);
            }
        }
    }

    /// <summary>
    /// Decodes the texture bytes and remaps colours through pairs taken from GetColors. The pairs
    /// are laid out as [from0, to0, from1, to1, …], and a repeated "from" colour keeps its last
    /// target. The pixels then go into the layer's pattern overlay. An exception from Image.Load
    /// itself is not caught here.
    /// </summary>
    private void SetupTextureBrush(ImageTextureBrush textureBrush)
    {
        PatternOverlayEffect patternOverlay = _sourceDocument.GetLayerTracker().GetPatternOverlay();
        byte[] textureBytes = textureBrush.GetImageData();
        using (MemoryStream imageStream = new MemoryStream(textureBytes))
        {
            RasterImage image = null;
            try
            {
                image = (RasterImage)Image.Load(imageStream);
                Dictionary<int, int> colorMap = new Dictionary<int, int>();
                ArgbColor[] recolorArray = textureBrush.GetColors();
                if (recolorArray != null)
                {
                    for (int i = 0; i < recolorArray.Length; i += 2)
                    {
                        colorMap[recolorArray[i].ToArgb()] = recolorArray[i + 1].ToArgb();
                    }
                }

                Rectangle rc = image.Bounds;
                int[] imagePx;
                // If reading pixels fails, a supported DIB is decoded by BmpCodec with the same
                // colour map, and its size replaces the bounds. Otherwise the method returns
                // without touching the pattern and without resizing the layer. The finally block
                // and the using block still dispose the image and the stream.
                try
                {
                    imagePx = image.LoadArgb32Pixels(rc);
                    // Remapping needs at least one complete pair; an unmapped pixel keeps its
                    // colour.
                    if (recolorArray != null && recolorArray.Length > 1)
                    {
                        for (int i = 0; i < imagePx.Length; i++)
                        {
                            int newColor;
                            if (colorMap.TryGetValue(imagePx[i], out newColor))
                            {
                                imagePx[i] = newColor;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    if (!BmpCodec.IsSupportedDib(textureBytes))
                    {
                        return;
                    }
                    int imageWidth, imageHeight;
                    imagePx = BmpCodec.ReadBitmapPixels(textureBytes, colorMap, out imageWidth, out imageHeight);
                    if (imagePx == null)
                    {
                        return;
                    }
                    rc.Width = imageWidth;
                    rc.Height = imageHeight;
                }
                PatternFill pattern = patternOverlay.GetPattern();
                pattern.SetVisible(true);
                // The setters receive the pixels, then the bounds' width, height, X and Y in that
                // order. After the DIB fallback, the width and height come from the decoder while
                // X and Y stay from image.Bounds.
                pattern.SetSizes(imagePx);
                pattern.SetMinHeight(rc.Width);
                pattern.SetMaxHeight(rc.Height);
                pattern.SetMinWidth(rc.X);
                pattern.SetMaxWidth(rc.Y);
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }
        }
        // Reached only when the pattern was set, since both early returns leave the method first.
        FillBrush fillBrush = _sourceDocument as FillBrush;
        if (fillBrush != null)
        {
            fillBrush.ResizeToContainer();
        }
    }

    /// <summary>
    /// A figure that was never ended is added here before a new one starts, so it is not lost. Each
    /// new shape uses ExcludeOverlappingShapes.
    /// </summary>
    public override void BeginFigure(GarmenixPathFigure figure)
    {
        if (_currShape != null)
            _imagex.GetShapes().Add(_currShape);
        _currShape = new VectorPathBuilder();
        _currShape.SetPathOperations(PathOperations.ExcludeOverlappingShapes);
        if (figure.IsClosed())
        {
            _currShape.SetIsClosed(true);
        }
    }

    /// <summary>
    /// Adds the figure and clears _currShape, so the next BeginFigure does not add the same shape a
    /// second time.
    /// </summary>
    public override void EndFigure(GarmenixPathFigure figure)
    {
        if (_currShape != null)
        {
            if (figure.IsClosed())
                _currShape.SetIsClosed(true);
            _imagex.GetShapes().Add(_currShape);
            _currShape = null;
        }
    }

    /// <summary>
    /// Each polyline point becomes one knot. If every point is identical, the last one is moved 0.5
    /// along X, so [(3,4),(3,4)] becomes [(3,4),(3.5,4)] and the points are no longer all equal.
    /// </summary>
    public override void DrawSegment(GarmenixPolyLineSegment polyLineSegment)
    {
        System.Drawing.PointF[] points = polyLineSegment.GetPoints().ToArray();
        if (points != null && points.Length > 1)
        {
            bool isConst = true;
            System.Drawing.PointF p = points[0];
            for (int i = 1; i < points.Length; i++)
            {
                if (p != points[i])
                {
                    isConst = false;
                    break;
                }
            }
            if (isConst)
            {
                points[points.Length - 1] = new System.Drawing.PointF(p.X + 0.5f, p.Y);
            }
        }
        // One point gives a single knot and an empty list gives none, since the nudge needs at
        // least two points.
        BezierSegment2[] knots = new BezierSegment2[points.Length];

        for (int i = 0; i < points.Length; i++)
        {
            knots[i] = new BezierSegment2(new SelneNo.PointF(points[i].X, points[i].Y), true);
        }

        _currShape.GetKnots().AddRange(knots);
    }

    /// <summary>
    /// If all four curve points agree after rounding to two decimals, the curve is stored as two
    /// plain knots at its start and end. For example, (1.001,2) and (1.004,2.002) both round to
    /// (1.00,2.00). Otherwise the start knot is built from (start, start, first control) and the
    /// end knot from (end, second control, end).
    /// </summary>
    public override void DrawItem(BezierNode bezierSegment)
    {
        var curve = bezierSegment.GetCurve();
        if (Math.Round(curve.GetStartPoint().X, 2) == Math.Round(curve.GetFirstBezierPoint().X, 2))
        {
            if (Math.Round(curve.GetStartPoint().Y, 2) == Math.Round(curve.GetFirstBezierPoint().Y, 2))
            {
                if (Math.Round(curve.GetFirstBezierPoint().X, 2) == Math.Round(curve.GetSecondBezierPoint().X, 2))
                {
                    if (Math.Round(curve.GetFirstBezierPoint().Y, 2) == Math.Round(curve.GetSecondBezierPoint().Y, 2))
                    {
                        if (Math.Round(curve.GetSecondBezierPoint().X, 2) == Math.Round(curve.GetEndPoint().X, 2))
                        {
                            if (Math.Round(curve.GetSecondBezierPoint().Y, 2) == Math.Round(curve.GetEndPoint().Y, 2))
                            {
                                _currShape.GetKnots().Add(new BezierSegment2(new SelneNo.PointF(curve.GetStartPoint().X, curve.GetStartPoint().Y), true));
                                _currShape.GetKnots().Add(new BezierSegment2(new SelneNo.PointF(curve.GetEndPoint().X, curve.GetEndPoint().Y), true));
                                return;
                            }
                        }
                    }
                }
            }
        }
        _currShape.GetKnots().Add(new BezierSegment2(new SelneNo.PointF(curve.GetStartPoint().X, curve.GetStartPoint().Y),
                                                     new SelneNo.PointF(curve.GetStartPoint().X, curve.GetStartPoint().Y),
                                                     new SelneNo.PointF(curve.GetFirstBezierPoint().X, curve.GetFirstBezierPoint().Y), true));
        _currShape.GetKnots().Add(new BezierSegment2(new SelneNo.PointF(curve.GetEndPoint().X, curve.GetEndPoint().Y),
                                                     new SelneNo.PointF(curve.GetSecondBezierPoint().X, curve.GetSecondBezierPoint().Y),
                                                     new SelneNo.PointF(curve.GetEndPoint().X, curve.GetEndPoint().Y), true));
    }

    /// <summary>
    /// Matrices are applied in the order given, each to every knot of every shape, so a translate
    /// then a scale gives a different result from the reverse order.
    /// </summary>
    public void TransformFigures(IEnumerable<Transform2D> matrices)
    {
        foreach (Transform2D matrix in matrices)
        {
            foreach (VectorPathBuilder shape in _imagex.GetShapes())
            {
                this.TransformShape(shape, matrix);
            }
        }
    }

    /// <summary>
    /// All three points of each knot are transformed in place, so anchors and their handles move
    /// together.
    /// </summary>
    private void TransformShape(VectorPathBuilder shape, Transform2D matrix)
    {
        foreach (BezierSegment2 knot in shape.GetKnots())
        {
            System.Drawing.PointF point = matrix.TransformPoint(new System.Drawing.PointF(knot.GetSecondPoint().X, knot.GetSecondPoint().Y));
            knot.SetSecondPoint(new SelneNo.PointF(point.X, point.Y));
            point = matrix.TransformPoint(new System.Drawing.PointF(knot.GetFirstPoint().X, knot.GetFirstPoint().Y));
            knot.SetFirstPoint(new SelneNo.PointF(point.X, point.Y));
            point = matrix.TransformPoint(new System.Drawing.PointF(knot.GetThirdPoint().X, knot.GetThirdPoint().Y));
            knot.SetThirdPoint(new SelneNo.PointF(point.X, point.Y));
        }
    }

    /// <summary>
    /// A null argument is ignored. Merging is left to AppendIntersectedPaths, which receives the
    /// incoming shapes first and the current shapes second.
    /// </summary>
    public void AppendShapes(VectorFillState figures)
    {
        if (figures != null)
        {
            List<VectorPathBuilder> list = figures.GetShapes();
            List<VectorPathBuilder> shapesList = _imagex.GetShapes();
            VectorDocumentHelper.AppendIntersectedPaths(list, shapesList);
        }
    }
}
