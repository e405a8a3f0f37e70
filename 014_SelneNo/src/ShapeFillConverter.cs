/*
 * Turns visited shapes into a vector path document and layer effects for one PSD layer. A caller
 * sets the layer with SetContext, and the visit then runs in order. AddClip builds the path
 * document from that layer. AddBrush and RemoveBrush bracket each figure, while ApplyOperation and
 * ApplyFilter append line and curve segments to the current path. RemoveClip maps the shape's
 * brush to a color, pattern overlay or gradient overlay, and its pen to a stroke. TransformPaths
 * and AppendPaths can then adjust the result, and Commit writes it back to the layer.
 */
using SelneNo.FileFormats.Core.VectorPaths;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

/// <summary>
/// Converts visited shapes into layer paths, fills and strokes.
/// </summary>
internal sealed class ShapeFillConverter : ElementVisitor
{
    /// <summary>
    /// Path document being built; it is null until AddClip runs, so figure callbacks must come
    /// after it.
    /// </summary>
    private PathDocument FVectorImage;
    /// <summary>
    /// Path currently receiving segments; it is non-null only between AddBrush and RemoveBrush.
    /// </summary>
    private VectorPathData2 FVectorPath;
    /// <summary>
    /// Target layer from SetContext; its blending options receive the stroke, pattern and gradient
    /// settings.
    /// </summary>
    private PsdLayer FLayer;

    /// <summary>
    /// Gets the converted shape.
    /// </summary>
    /// <returns>The path document.</returns>
    public PathDocument GetShape()
    {
        return FVectorImage;
    }

    /// <summary>
    /// Sets the converted shape.
    /// </summary>
    /// <param name="parsedImage">The path document.</param>
    protected void SetShape(PathDocument parsedImage)
    {
        FVectorImage = parsedImage;
    }

    /// <summary>
    /// Sets the layer the shapes are written to.
    /// </summary>
    /// <param name="layer">The target layer.</param>
    public void SetContext(PsdLayer layer)
    {
        FLayer = layer;
    }

    public override void AddClip(CompositeShape shape)
    {
        // Replaces any earlier document, so paths gathered before this call are dropped.
        FVectorImage = VectorLayerHelper.BuildLayer(FLayer);
    }

    public override void RemoveClip(CompositeShape shape)
    {
        if (shape.GetBrush() != null)
        {
            // Solid fills color the path document, and textures and gradients go to the layer's
            // overlay effects. Any other brush type, like a missing brush, leaves the shape
            // transparent.
            switch (shape.GetBrush().GetBrushType())
            {
                case FillType.Solid:
                    var solidBrush = shape.GetBrush() as SolidFill;
                    FVectorImage.SetColor(SelneNo.Color.FromArgb(solidBrush.GetColor().ToArgb()));
                    break;
                case FillType.Texture:
                    SelectBrushObject((TextureBrushModel)shape.GetBrush());
                    break;
                case FillType.LinearGradient:
                    SetLinearGradientBrush(shape.GetBrush() as LinearGradientFill);
                    break;
                case FillType.PathGradient:
                    SetPathGradientBrush(shape.GetBrush() as PathGradientBrushData);
                    break;
                default:
                    DrawAsTransparent();
                    break;
            }
        }
        else
        {
            DrawAsTransparent();
        }

        if (shape.GetPen() != null)
        {
            // A stroke is added for any pen, but color and width are set only for a solid pen
            // brush. The width is rounded up, so 1.2 gives a 2 pixel stroke.
            var stroke = FLayer.GetBlendingOptions().AddStroke(FillKind.Color);
            stroke.SetPosition(StrokeAlignment.Center);
            var strokeFill = (SolidColorFill)stroke.GetFillSettings();
            var penBrush = shape.GetPen().GetBrush() as SolidFill;
            if (penBrush != null)
            {
                strokeFill.Color = SelneNo.Color.FromArgb(penBrush.GetColor().ToArgb());
                stroke.SetSize((int)Math.Ceiling((double)shape.GetPen().GetWidth()));
                strokeFill.UpdateChannelColors();
            }
        }
    }

    /// <summary>
    /// Writes the converted paths to the layer.
    /// </summary>
    public void Commit()
    {
        // Writes the document as it stands, so TransformPaths and AppendPaths must be called
        // before this.
        VectorLayerHelper.WriteLayer(FLayer, FVectorImage, true);
    }

    private void SetLinearGradientBrush(LinearGradientFill brush)
    {
        GradientFill gradientFillStyle = FLayer.GetBlendingOptions().GetGradientOverlay().GetSettings();
        // The existing second stop's location is read before the stops are replaced and serves as
        // the full scale, so at least two stops must exist. With a scale of 4096, a color at
        // position 0.25 lands at 1024.
        int patternScale = gradientFillStyle.ColorPoints[1].Location;

        gradientFillStyle.ColorPoints = new IGradientStop[brush.GetColors().Length];
        for (int i = 0; i < brush.GetColors().Length; i++)
        {
            gradientFillStyle.ColorPoints[i] = new ShapeStyle
            {
                Color = SelneNo.Color.FromArgb(brush.GetColors()[i].GetColor().ToArgb()),
                Location = (int)(patternScale * brush.GetColors()[i].GetPosition()),
                MedianPointLocation = 50
            };
        }

        // Every stop gets a midpoint of 50 except the first, which gets 0.
        gradientFillStyle.ColorPoints[0].MedianPointLocation = 0;

        gradientFillStyle.GradientType = GradientKind.Linear;

        // Assumes at least two transparency stops and makes both fully opaque.
        gradientFillStyle.TransparencyPoints[0].Opacity = 100;
        gradientFillStyle.TransparencyPoints[1].Opacity = 100;

        gradientFillStyle.AlignWithLayer = true;
        gradientFillStyle.Angle = brush.GetAngle();
    }

    private void SetPathGradientBrush(PathGradientBrushData brush)
    {
        GradientFill gradientFillStyle = FLayer.GetBlendingOptions().GetGradientOverlay().GetSettings();
        // Radial is kept when the brush has no path.
        gradientFillStyle.GradientType = GradientKind.Radial;
        int patternScale = gradientFillStyle.ColorPoints[1].Location;

        var path = brush.Path;
        if (path != null)
        {
            // A nested converter targeting the same layer visits the brush's boundary path. A
            // first path of more than four segments keeps Radial; four or fewer switch to Diamond.
            var pathManager = new ShapeFillConverter();
            pathManager.SetContext(FLayer);

            path.Accept(pathManager);

            var paths = pathManager.GetShape().GetPaths();
            if (paths != null)
            {
                if (paths[0].GetSegments().Count > 4)
                {
                    gradientFillStyle.GradientType = GradientKind.Radial;
                }
                else
                {
                    gradientFillStyle.GradientType = GradientKind.Diamond;
                }
            }
        }

        gradientFillStyle.ColorPoints = new IGradientStop[brush.GetColors().Length];
        for (int i = 0; i < brush.GetColors().Length; i++)
        {
            gradientFillStyle.ColorPoints[i] = new ShapeStyle
            {
                Color = SelneNo.Color.FromArgb(brush.GetColors()[i].GetColor().ToArgb()),
                Location = (int)(patternScale * brush.GetColors()[i].GetPosition()),
                MedianPointLocation = 50
            };
        }

        gradientFillStyle.ColorPoints[0].MedianPointLocation = 0;

        gradientFillStyle.TransparencyPoints[0].Opacity = 100;
        gradientFillStyle.TransparencyPoints[1].Opacity = 100;

        gradientFillStyle.AlignWithLayer = true;
        // The brush center becomes the overlay offsets, with a fixed 45 degree angle and reversed
        // order.
        gradientFillStyle.HorizontalOffset = brush.CenterPoint.X;
        gradientFillStyle.VerticalOffset = brush.CenterPoint.Y;
        gradientFillStyle.Angle = 45;
        gradientFillStyle.Reverse = true;
    }

    private void DrawAsTransparent()
    {
        // Clears the document color and, for a fill layer with a solid fill, that fill's color
        // too.
        FVectorImage.SetColor(SelneNo.Color.Transparent);
        if (FLayer is FillLayer fillLayer &&
            fillLayer.FillSettings is SolidColorFill solidFill)
        {
            solidFill.Color = SelneNo.Color.Transparent;
        }
    }

    private void SelectBrushObject(TextureBrushModel brush)
    {
        var patternOverlay = FLayer.GetBlendingOptions().GetPatternOverlay();
        byte[] imageBytes = brush.GetImageBytes();
        // Only a failure while reading pixels falls back to the bitmap reader below; an exception
        // from Load itself propagates.
        using (var stream = new MemoryStream(imageBytes))
        using (var raster = (SelneNo.RasterImage)SelneNo.Image.Load(stream))
        {
            var colorsMatching = new Dictionary<int, int>();

            var colorMatching = brush.GetColorMap();
            if (colorMatching != null)
            {
                // The color map holds pairs, source then replacement, keyed by ARGB value; a
                // repeated source keeps its last replacement.
                for (var i = 0; i < colorMatching.Length; i += 2)
                {
                    colorsMatching[colorMatching[i].ToArgb()] = colorMatching[i + 1].ToArgb();
                }
            }

            var bounds = raster.Bounds;

            int[] pixels;
            try
            {
                pixels = raster.LoadArgb32Pixels(bounds);
                // Pixels with no entry in the map keep their color.
                if (colorMatching != null && colorMatching.Length > 1)
                {
                    // convert colors
                    for (var i = 0; i < pixels.Length; i++)
                    {
                        if (colorsMatching.TryGetValue(pixels[i], out var newColorARGB))
                        {
                            pixels[i] = newColorARGB;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // In the fallback, the bytes are read as a bitmap, passing the color map along,
                // and its size replaces the bounds. On invalid or empty data, the method returns
                // with no pattern set and skips ApplyFillBounds.
                if (!BmpFormat.IsValidBitmap(imageBytes))
                {
                    return;
                }

                pixels = BmpFormat.ReadBitmap(imageBytes, colorsMatching, out var width, out var height);
                if (pixels == null)
                {
                    return;
                }

                bounds.Width = width;
                bounds.Height = height;
            }

            patternOverlay.GetSettings().AlignWithLayer = true;
            patternOverlay.GetSettings().PatternData = pixels;
            patternOverlay.GetSettings().PatternWidth = bounds.Width;
            patternOverlay.GetSettings().PatternHeight = bounds.Height;
            patternOverlay.GetSettings().HorizontalOffset = raster.Bounds.X;
            patternOverlay.GetSettings().VerticalOffset = raster.Bounds.Y;
        }
        // Runs after the raster is disposed, and only when a pattern was set.
        if (FLayer is FillLayer fillLayer)
        {
            fillLayer.ApplyFillBounds();
        }
    }

    public override void AddBrush(ClosedShape shape)
    {
        // A path left unfinished without RemoveBrush is flushed into the document before the new
        // one starts.
        if (FVectorPath != null)
        {
            FVectorImage.GetPaths().Add(FVectorPath);
        }

        FVectorPath = new VectorPathData2();
        FVectorPath.SetPathOperations(PathOperations.ExcludeOverlappingShapes);
        if (shape.GetIsClosed())
        {
            FVectorPath.SetClosed(true);
        }
    }

    public override void RemoveBrush(ClosedShape shape)
    {
        if (FVectorPath != null)
        {
            if (shape.GetIsClosed())
            {
                FVectorPath.SetClosed(true);
            }

            // add it to image paths
            FVectorImage.GetPaths().Add(FVectorPath);
            // Cleared so a later AddBrush does not add this path a second time.
            FVectorPath = null;
        }
    }

    public override void ApplyOperation(PolylineShape polyline)
    {
        var pts = polyline.Points.ToArray();

        // When all points coincide, as in the two-point line AddArcSegments emits for equal end
        // points, the last point moves 0.5 along X. This gives the path length; for example,
        // (3,4),(3,4) becomes (3,4),(3.5,4).
        if (pts != null && pts.Length > 1)
        {
            bool allSame = true;

            PointF firstPoint = pts[0];
            for (int i = 1; i < pts.Length; i++)
            {
                if (firstPoint != pts[i])
                {
                    allSame = false;
                    break;
                }
            }

            if (allSame)
                pts[pts.Length - 1] = new PointF(firstPoint.X + 0.5f, firstPoint.Y);
        }

        // Each point becomes a plain segment on the current path, so AddBrush must have run first.
        var paths = new PathSegment[pts.Length];
        for (int i = 0; i < pts.Length; i++)
        {
            paths[i] = new PathSegment(new SelneNo.PointF(pts[i].X, pts[i].Y), true);
        }

        FVectorPath.GetSegments().AddRange(paths);
    }

    public override void ApplyFilter(BezierCurve2 bezier)
    {
        var curve = bezier.Curve;
        PointF startPoint = curve.StartPoint;
        // Points are compared after rounding to two decimals, so 1.004 and 1.001 both count as
        // 1.00. When start, both control points and end all match, the curve has no extent and is
        // stored as two plain points.
        double startPointX = Math.Round(startPoint.X, 2);

        if (startPointX == Math.Round(curve.ControlPoint1.X, 2))
        {
            startPoint = curve.StartPoint;
            double startPointY = Math.Round(startPoint.Y, 2);
            if (startPointY == Math.Round(curve.ControlPoint1.Y, 2))
            {
                double controlPoint1X = Math.Round(curve.ControlPoint1.X, 2);
                if (controlPoint1X == Math.Round(curve.ControlPoint2.X, 2))
                {
                    double controlPoint1Y = Math.Round(curve.ControlPoint1.Y, 2);
                    if (controlPoint1Y == Math.Round(curve.ControlPoint2.Y, 2))
                    {
                        double controlPoint2X = Math.Round(curve.ControlPoint2.X, 2);
                        if (controlPoint2X == Math.Round(curve.EndPoint.X, 2))
                        {
                            double controlPoint2Y = Math.Round(curve.ControlPoint2.Y, 2);
                            if (controlPoint2Y == Math.Round(curve.EndPoint.Y, 2))
                            {
                                FVectorPath.GetSegments().Add(new PathSegment(new SelneNo.PointF(curve.StartPoint.X, curve.StartPoint.Y), true));
                                FVectorPath.GetSegments().Add(new PathSegment(new SelneNo.PointF(curve.EndPoint.X, curve.EndPoint.Y), true));
                                return;
                            }
                        }
                    }
                }
            }
        }

        // A real curve becomes two segments: the start anchor with the start point and first
        // control point as handles, then the end anchor with the second control point and the end
        // point.
        FVectorPath.GetSegments().Add(new PathSegment(new SelneNo.PointF(curve.StartPoint.X, curve.StartPoint.Y), new SelneNo.PointF(curve.StartPoint.X, curve.StartPoint.Y), new SelneNo.PointF(curve.ControlPoint1.X, curve.ControlPoint1.Y), true));
        FVectorPath.GetSegments().Add(new PathSegment(new SelneNo.PointF(curve.EndPoint.X, curve.EndPoint.Y), new SelneNo.PointF(curve.ControlPoint2.X, curve.ControlPoint2.Y), new SelneNo.PointF(curve.EndPoint.X, curve.EndPoint.Y), true));
    }

    public void TransformPaths(IEnumerable<TransformMatrix> pathActions)
    {
        // Matrices are applied one after another to every path, so their sequence is the order of
        // composition.
        foreach (var state in pathActions)
        {
            FVectorImage.GetPaths().ForEach((z) => TranformSinglePath(z, state));
        }
    }

    private void TranformSinglePath(VectorPathData2 path, TransformMatrix state)
    {
        // The anchor and both handle points of every segment go through the same matrix.
        foreach (var p in path.GetSegments())
        {
            var pt = state.TransformPoint(new PointF(p.GetPoint().X, p.GetPoint().Y));
            p.SetPoint(new SelneNo.PointF(pt.X, pt.Y));
            pt = state.TransformPoint(new PointF(p.GetStartPoint().X, p.GetStartPoint().Y));
            p.SetStartPoint(new SelneNo.PointF(pt.X, pt.Y));
            pt = state.TransformPoint(new PointF(p.GetEndPoint().X, p.GetEndPoint().Y));
            p.SetEndPoint(new SelneNo.PointF(pt.X, pt.Y));
        }
    }

    public void AppendPaths(PathDocument visualImage)
    {
        // A null document adds nothing.
        if (visualImage != null)
        {
            List<VectorPathData2> source = visualImage.GetPaths();
            List<VectorPathData2> destination = this.FVectorImage.GetPaths();
            VectorLayerHelper.AppendIntersectedPaths(source, destination);
        }
    }
}
