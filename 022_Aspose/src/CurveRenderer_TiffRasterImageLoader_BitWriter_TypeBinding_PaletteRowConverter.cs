/// <summary>
/// Turns outline shapes into pixels, reads TIFF pixel data from a stream, packs bit codes into
/// bytes and maps palette indices to colours. CurveRenderer walks a canvas's shapes with a moving
/// pen position and sets bits in a BitRaster. When auto-fit is on, it first snaps guide ranges to
/// whole pixels and moves shape coordinates with them. TiffRasterImageLoader keeps one decoder
/// chosen by compression and, for each read, builds a fresh loader that copies entry data from that
/// decoder. BitWriter keeps up to seven unwritten bits between calls, and PaletteRowConverter looks
/// each source byte up in a colour palette.
/// </summary>
internal sealed class CurveRenderer {
    private Canvas canvas;
    private int size;
    private double resolution;
    public CurveRenderer(Canvas canvas, int size, double resolution) {
        this.canvas = canvas;
        this.size = size;
        this.resolution = resolution;
    }
    /// <summary>
    /// Offsets and pending value are font-unit metrics scaled by the raster's exact width. The cast
    /// applies to the product before the integer division, so left 100, scale 12.5 and unitsPerEm
    /// 1000 give (int)1250 / 1000 = 1.
    /// </summary>
    public BitRaster Render() {
        BitRaster raster = new BitRaster(size, resolution);
        int unitsPerEm = canvas.GetUnitsPerEm();
        double scale = raster.ExactWidth();
        raster.SetOffsetX((int)(canvas.GetLeft() * scale) / unitsPerEm);
        raster.SetOffsetY((int)(canvas.GetTop() * scale) / unitsPerEm);
        raster.SetPendingValue((int)(canvas.GetHeight() * scale) / unitsPerEm);
        // AlignGuides must run before ApplyGuides, because SnapCoordinate adds the track shift
        // that AlignGuides stores.
        if (EngineSettings.Instance().EnableAutoFit() && canvas.GetGuides().Count > 0) {
            foreach (TypedItemList guides in canvas.GetGuides()) {
                AlignGuides(guides, raster);
            }
            ApplyGuides(canvas.GetLayerSet().Layers());
        }
        // Outlines are drawn only when this setting is on; otherwise the raster comes back with
        // its offsets set and no bits.
        if (EngineSettings.Instance().EnableCaching()) {
            RenderOutlines(canvas.GetLayerSet(), raster, unitsPerEm, scale);
        }
        return raster;
    }
    /// <summary>
    /// Font units to whole pixels at the given point size and resolution. For example, resolution
    /// 96 and size 12 give a factor of 16, so 500 units at unitsPerEm 1000 become 8.
    /// </summary>
    public double ToPixels(double value) {
        double factor = resolution * size / 72d;
        return (int)(value * factor / canvas.GetUnitsPerEm());
    }
    /// <summary>
    /// The pen starts at (0,0) and moves through the shapes in list order. An arc only moves the
    /// pen. Lines and points draw a straight line from the pen to their point. A triangle draws a
    /// cubic curve from the pen, using its first two points as controls and its third as the end.
    /// </summary>
    private void RenderOutlines(LayerSet layerSet, BitRaster raster, int unitsPerEm, double scale) {
        double lastX = 0d;
        double lastY = 0d;
        foreach (IAffineMatrix shape in layerSet.Layers()) {
            ArcSegment arc = shape as ArcSegment;
            if (arc != null) {
                lastX = arc.GetX();
                lastY = arc.GetY();
            }
            LineSegment line = shape as LineSegment;
            if (line != null) {
                RenderLine(raster, scale, unitsPerEm, lastX, lastY, line.GetX(), line.GetY());
                lastX = line.GetX();
                lastY = line.GetY();
            }
            PointShape point = shape as PointShape;
            if (point != null) {
                RenderLine(raster, scale, unitsPerEm, lastX, lastY, point.GetX(), point.GetY());
                lastX = point.GetX();
                lastY = point.GetY();
            }
            TriangleShape triangle = shape as TriangleShape;
            if (triangle != null) {
                RenderBezier(raster, scale, unitsPerEm, lastX, lastY, triangle.GetX1(), triangle.GetY1(), triangle.GetX2(), triangle.GetY2(), triangle.GetX3(), triangle.GetY3());
                lastX = triangle.GetX3();
                lastY = triangle.GetY3();
            }
        }
    }
    /// <summary>
    /// Samples the segment at fixed steps of the Minimum setting along x, or along y when the
    /// segment is vertical. The first two samples are only recorded as the previous point, so from
    /// (0,0) to (10,0) with step 1 the plotted x values are 2 to 10. Equal endpoints give one
    /// sample and plot nothing.
    /// </summary>
    private void RenderLine(BitRaster raster, double scale, int unitsPerEm, double x0, double y0, double x1, double y1) {
        double x, y;
        int count = 0;
        double previousX = 0d;
        double previousY = 0d;
        if (x0 != x1) {
            x = x0;
            while (x1 > x0 ? x <= x1 : x >= x1) {
                // Linear interpolation: from (0,0) to (10,20), x = 5 gives y = 10.
                double pointY = (y1 - y0) * ((x - x0) / (x1 - x0)) + y0;
                // The direction flags compare each sample with the one before it, and they steer
                // PlotLinePoint's pixel choice.
                if (count > 1) {
                    PlotLinePoint(raster, scale, unitsPerEm, x, pointY, x > previousX, pointY > previousY);
                }
                previousX = x;
                previousY = pointY;
                count++;
                x += x1 > x0 ? EngineSettings.Instance().Minimum() : -EngineSettings.Instance().Minimum();
            }
            return;
        }
        y = y0;
        while (y1 > y0 ? y <= y1 : y >= y1) {
            if (count > 1) {
                PlotLinePoint(raster, scale, unitsPerEm, x0, y, x0 > previousX, y > previousY);
            }
            previousX = x0;
            previousY = y;
            count++;
            y += y1 > y0 ? EngineSettings.Instance().Minimum() : -EngineSettings.Instance().Minimum();
        }
    }
    /// <summary>
    /// Evaluates the cubic in power form, a·t³ + b·t² + c·t + P0, with the coefficients built from
    /// the four points. At t = 1 the sum a + b + c + P0 equals P3, so the curve ends exactly on the
    /// last point.
    /// </summary>
    public void RenderBezier(BitRaster raster, double scale, int unitsPerEm, double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3) {
        double t;
        int step;
        double startX = x0;
        double startY = y0;
        double previousX = 0d;
        double previousY = 0d;
        double cx = 3d * (x1 - startX);
        double cy = 3d * (y1 - startY);
        double bx = 3d * (x2 - x1) - cx;
        double by = 3d * (y2 - y1) - cy;
        double ax = x3 - startX - cx - bx;
        double ay = y3 - startY - cy - by;
        // The Maximum setting is the sample count. t runs from 0 to 1 inclusive, so 5 steps give t
        // = 0, 0.25, 0.5, 0.75 and 1.
        int steps = (int)EngineSettings.Instance().Maximum();
        double increment = 1d / (steps - 1d);
        for (step = 0; step < steps; step++) {
            t = step * increment;
            double pointX = ax * System.Math.Pow(t, 3d) + bx * System.Math.Pow(t, 2d) + cx * t + startX;
            double pointY = ay * System.Math.Pow(t, 3d) + by * System.Math.Pow(t, 2d) + cy * t + startY;
            // As in RenderLine, the first two samples only seed the previous point used for the
            // direction flags.
            if (step > 1) {
                PlotCurvePoint(raster, scale, unitsPerEm, pointX, pointY, pointX > previousX, pointY > previousY);
            }
            previousX = pointX;
            previousY = pointY;
        }
    }
    /// <summary>
    /// Sets a pixel only when the point's fractional pixel position falls in a window that depends
    /// on the direction of travel. For example, x = 130 at scale 12.5 and unitsPerEm 1000 is pixel
    /// 1.625, fraction 0.625. Moving forward on both axes with a y fraction of 0.1, that sets bit
    /// (1, y). Debug mode flips both direction flags.
    /// </summary>
    private static void PlotLinePoint(BitRaster raster, double scale, int unitsPerEm, double x, double y, bool forwardX, bool forwardY) {
        if (EngineSettings.Instance().EnableDebugMode()) {
            forwardX = !forwardX;
            forwardY = !forwardY;
        }
        double pixelX = x * scale / unitsPerEm;
        double pixelY = y * scale / unitsPerEm;
        // The cast truncates toward zero and Abs keeps the fraction positive, so negative
        // coordinates also give fractions from 0 to 1.
        double fractionX = System.Math.Abs(pixelX - (int)pixelX);
        double fractionY = System.Math.Abs(pixelY - (int)pixelY);
        if (forwardY && forwardX) {
            if (fractionX > 0.2 && fractionY < 0.5) {
                raster.SetBit((int)pixelX, (int)pixelY);
                return;
            }
        } else if (forwardY && !forwardX) {
            if (fractionX > 0.3 && fractionY > 0.5) {
                raster.SetBit((int)pixelX, (int)pixelY);
                return;
            }
        } else if (!forwardY && forwardX) {
            if (fractionX < 0.7 && fractionY < 0.5) {
                raster.SetBit((int)pixelX, (int)pixelY);
                return;
            }
        } else if (!forwardY && !forwardX && fractionX < 0.9 && fractionY > 0.5) {
            raster.SetBit((int)pixelX, (int)pixelY);
        }
    }
    /// <summary>
    /// Same test as PlotLinePoint, but with the thresholds used for curve samples.
    /// </summary>
    private static void PlotCurvePoint(BitRaster raster, double scale, int unitsPerEm, double x, double y, bool forwardX, bool forwardY) {
        if (EngineSettings.Instance().EnableDebugMode()) {
            forwardX = !forwardX;
            forwardY = !forwardY;
        }
        double pixelX = x * scale / unitsPerEm;
        double pixelY = y * scale / unitsPerEm;
        double fractionX = System.Math.Abs(pixelX - (int)pixelX);
        double fractionY = System.Math.Abs(pixelY - (int)pixelY);
        if (forwardY && forwardX) {
            if (fractionX > 0.2 && fractionY < 0.3) {
                raster.SetBit((int)pixelX, (int)pixelY);
                return;
            }
            // Sets the pixel one row below instead of the current one.
            if (fractionX > 0.5 && fractionY < 0.3) {
                raster.SetBit((int)pixelX, (int)pixelY + 1);
                return;
            }
        } else if (forwardY && !forwardX) {
            if (fractionX > 0.5 && fractionY > 0.5) {
                raster.SetBit((int)pixelX, (int)pixelY);
                return;
            }
        } else if (!forwardY && forwardX) {
            if (fractionX < 0.7 && fractionY < 0.5) {
                raster.SetBit((int)pixelX, (int)pixelY);
                return;
            }
        } else if (!forwardY && !forwardX && fractionX < 0.6 && fractionY > 0.5) {
            raster.SetBit((int)pixelX, (int)pixelY);
        }
    }
    /// <summary>
    /// For each shape that has a guide list (the anchor, or the clip path for triangles), Y is
    /// mapped through intervals before X is snapped. SnapCoordinate compares the mapped Y with
    /// other shapes' Y to find a partner point. Triangles do this for all three of their points.
    /// </summary>
    private void ApplyGuides(ShapeList shapes) {
        TriangleShape triangle;
        ArcSegment arc;
        LineSegment line;
        PointShape point;
        foreach (IAffineMatrix shape in shapes) {
            if ((arc = shape as ArcSegment) != null) {
                if (arc.GetAnchor() != null) {
                    arc.SetY(MapCoordinate(arc, arc.GetAnchor(), arc.GetY()));
                    arc.SetX(SnapCoordinate(arc, arc.GetAnchor(), arc.GetX(), arc.GetY(), canvas.GetLayerSet().Layers()));
                }
            } else if ((line = shape as LineSegment) != null) {
                if (line.GetAnchor() != null) {
                    line.SetY(MapCoordinate(line, line.GetAnchor(), line.GetY()));
                    line.SetX(SnapCoordinate(line, line.GetAnchor(), line.GetX(), line.GetY(), canvas.GetLayerSet().Layers()));
                }
            } else if ((triangle = shape as TriangleShape) != null) {
                if (triangle.GetClipPath() != null) {
                    triangle.SetY1(MapCoordinate(triangle, triangle.GetClipPath(), triangle.GetY1()));
                    triangle.SetX1(SnapCoordinate(triangle, triangle.GetClipPath(), triangle.GetX1(), triangle.GetY1(), canvas.GetLayerSet().Layers()));
                    triangle.SetY2(MapCoordinate(triangle, triangle.GetClipPath(), triangle.GetY2()));
                    triangle.SetX2(SnapCoordinate(triangle, triangle.GetClipPath(), triangle.GetX2(), triangle.GetY2(), canvas.GetLayerSet().Layers()));
                    triangle.SetY3(MapCoordinate(triangle, triangle.GetClipPath(), triangle.GetY3()));
                    triangle.SetX3(SnapCoordinate(triangle, triangle.GetClipPath(), triangle.GetX3(), triangle.GetY3(), canvas.GetLayerSet().Layers()));
                }
            } else {
                point = shape as PointShape;
                if (point != null && point.GetAnchor() != null) {
                    point.SetY(MapCoordinate(point, point.GetAnchor(), point.GetY()));
                    point.SetX(SnapCoordinate(point, point.GetAnchor(), point.GetX(), point.GetY(), canvas.GetLayerSet().Layers()));
                }
            }
        }
    }
    /// <summary>
    /// The first track containing the value transforms it. Otherwise, with snapping on, it looks
    /// for another arc, line or point on the same row, within the Scale tolerance, that sits on the
    /// opposite side of the track at about the same distance. The partner's X and the value both
    /// move by the track shift. If nothing matches, the value is returned unchanged.
    /// </summary>
    private double SnapCoordinate(IAffineMatrix shape, TypedItemList guides, double value, double y, ShapeList shapes) {
        double distance, otherDistance;
        bool before, otherBefore;
        foreach (IRange2 range in guides) {
            SliderTrack track = range as SliderTrack;
            if (track == null) {
                continue;
            }
            if (track.Contains(value)) {
                return track.Transform(value);
            }
            if (!EngineSettings.Instance().EnableSnapping()) {
                continue;
            }
            MeasureDistance(track, value, out distance, out before);
            foreach (IAffineMatrix other in shapes) {
                if (other == shape) {
                    continue;
                }
                ArcSegment arc = other as ArcSegment;
                if (arc != null) {
                    if (!DoubleComparer2.IsWithinTolerance(y, arc.GetY(), EngineSettings.Instance().Scale())) {
                        continue;
                    }
                    // Example: a track starting at 100 with length 50. A value of 90 is 10 before
                    // it, and a partner at 160 is 10 after it. Both lie on opposite sides at equal
                    // distance, so both are shifted.
                    MeasureDistance(track, arc.GetX(), out otherDistance, out otherBefore);
                    if (before == otherBefore || !DoubleComparer2.IsWithinTolerance(System.Math.Abs(distance), System.Math.Abs(otherDistance), EngineSettings.Instance().Scale())) {
                        continue;
                    }
                    arc.SetX(arc.GetX() + track.GetShift());
                    return value + track.GetShift();
                }
                LineSegment line = other as LineSegment;
                if (line != null) {
                    if (!DoubleComparer2.IsWithinTolerance(y, line.GetY(), EngineSettings.Instance().Scale())) {
                        continue;
                    }
                    MeasureDistance(track, line.GetX(), out otherDistance, out otherBefore);
                    if (before == otherBefore || !DoubleComparer2.IsWithinTolerance(System.Math.Abs(distance), System.Math.Abs(otherDistance), EngineSettings.Instance().Scale())) {
                        continue;
                    }
                    line.SetX(line.GetX() + track.GetShift());
                    return value + track.GetShift();
                }
                PointShape point = other as PointShape;
                if (point != null && DoubleComparer2.IsWithinTolerance(y, point.GetY(), EngineSettings.Instance().Scale())) {
                    MeasureDistance(track, point.GetX(), out otherDistance, out otherBefore);
                    if (before != otherBefore && DoubleComparer2.IsWithinTolerance(System.Math.Abs(distance), System.Math.Abs(otherDistance), EngineSettings.Instance().Scale())) {
                        point.SetX(point.GetX() + track.GetShift());
                        return value + track.GetShift();
                    }
                }
            }
        }
        return value;
    }
    /// <summary>
    /// Distance is measured against the track's initial, unaligned range. Before the start,
    /// distance is start minus value and before is true. Otherwise it is value minus end, which is
    /// negative inside the range: start 100, length 50 and value 120 give -30.
    /// </summary>
    private static void MeasureDistance(SliderTrack track, double value, out double distance, out bool before) {
        before = false;
        if (value < track.GetInitialStart()) {
            before = true;
            distance = track.GetInitialStart() - value;
            return;
        }
        distance = value - (track.GetInitialStart() + track.GetInitialLength());
    }
    /// <summary>
    /// Only the first Interval in the list that contains the value transforms it; slider tracks are
    /// passed over.
    /// </summary>
    private static double MapCoordinate(IAffineMatrix shape, TypedItemList guides, double value) {
        foreach (IRange2 range in guides) {
            Interval interval = range as Interval;
            if (interval != null && interval.Contains(value)) {
                return interval.Transform(value);
            }
        }
        return value;
    }
    /// <summary>
    /// Moves each guide range so that the edge lying nearer a whole pixel sits on that pixel.
    /// pixelSize is font units per pixel, for example 1000 / 12.5 = 80.
    /// </summary>
    private void AlignGuides(TypedItemList guides, BitRaster raster) {
        int unitsPerEm = canvas.GetUnitsPerEm();
        double scale = raster.ExactWidth();
        double pixelSize = unitsPerEm / scale;
        double tolerance;
        bool snappedStart;
        int count;
        double start, startRounded, end, endRounded, difference;
        foreach (IRange2 range in guides) {
            Interval interval = range as Interval;
            if (interval != null) {
                start = interval.GetStart() * scale / unitsPerEm;
                startRounded = System.Math.Round(start);
                end = (interval.GetStart() + interval.GetLength()) * scale / unitsPerEm;
                endRounded = System.Math.Round(end);
                tolerance = EngineSettings.Instance().Tolerance();
                // Example: start 100 is pixel 1.25, off by 0.25, and end 250 is pixel 3.125, off
                // by 0.125. The end is nearer, so current = 1000·3/12.5 − 150 = 90, minus the
                // tolerance because the length is positive.
                if (System.Math.Abs(start - startRounded) < System.Math.Abs(end - endRounded)) {
                    if (interval.GetLength() < 0d) {
                        tolerance = -tolerance;
                    }
                    // The tolerance sign follows the length sign, so the nudge points into the
                    // range.
                    interval.SetCurrent(unitsPerEm * startRounded / scale + tolerance);
                    interval.SetDelta(interval.GetCurrent() - interval.GetStart());
                    snappedStart = true;
                } else {
                    if (interval.GetLength() > 0d) {
                        tolerance = -tolerance;
                    }
                    interval.SetCurrent(unitsPerEm * endRounded / scale - interval.GetLength() + tolerance);
                    interval.SetDelta(interval.GetCurrent() - interval.GetStart());
                    snappedStart = false;
                }
                // Snaps the span to a whole number of pixels when the leftover is under half a
                // pixel. With pixel 80, span 170 gives count 2 and leftover 10, so the length
                // becomes 160 minus Scale. Span 150 leaves 70 and stays unchanged.
                if (EngineSettings.Instance().EnableSmoothing() && System.Math.Abs(interval.GetSpan()) > pixelSize) {
                    count = (int)(interval.GetSpan() / pixelSize);
                    if (count > 0 && interval.GetSpan() - count * pixelSize < pixelSize / 2d) {
                        interval.SetLength(count * pixelSize - EngineSettings.Instance().Scale());
                        if (interval.GetSpan() < 0d) {
                            interval.SetLength(-interval.GetLength());
                        }
                        // When the end edge was the one snapped, the start moves by the amount the
                        // length changed.
                        if (!snappedStart) {
                            difference = System.Math.Abs(interval.GetSpan() - interval.GetLength());
                            interval.SetCurrent(interval.GetCurrent() + (interval.GetSpan() > 0d ? difference : -difference));
                        }
                    }
                }
            } else {
                SliderTrack track = range as SliderTrack;
                // Slider tracks follow the same rounding and smoothing, but they start from the
                // initial start and write Start and Shift instead of Current and Delta.
                if (track != null) {
                    start = track.GetInitialStart() * scale / unitsPerEm;
                    startRounded = System.Math.Round(start);
                    end = (track.GetInitialStart() + track.GetLength()) * scale / unitsPerEm;
                    endRounded = System.Math.Round(end);
                    tolerance = EngineSettings.Instance().Tolerance();
                    if (System.Math.Abs(start - startRounded) < System.Math.Abs(end - endRounded)) {
                        if (track.GetLength() < 0d) {
                            tolerance = -tolerance;
                        }
                        track.SetStart(unitsPerEm * startRounded / scale + tolerance);
                        track.SetShift(track.GetStart() - track.GetInitialStart());
                        snappedStart = true;
                    } else {
                        if (track.GetLength() > 0d) {
                            tolerance = -tolerance;
                        }
                        track.SetStart(unitsPerEm * endRounded / scale - track.GetLength() + tolerance);
                        track.SetShift(track.GetStart() - track.GetInitialStart());
                        snappedStart = false;
                    }
                    if (EngineSettings.Instance().EnableSmoothing() && System.Math.Abs(track.GetInitialLength()) > pixelSize) {
                        count = (int)(track.GetInitialLength() / pixelSize);
                        if (count > 0 && track.GetInitialLength() - count * pixelSize < pixelSize / 2d) {
                            track.SetLength(count * pixelSize - EngineSettings.Instance().Scale());
                            if (track.GetInitialLength() < 0d) {
                                track.SetLength(-track.GetLength());
                            }
                            if (!snappedStart) {
                                difference = System.Math.Abs(track.GetInitialLength() - track.GetLength());
                                track.SetStart(track.GetStart() + (track.GetInitialLength() > 0d ? difference : -difference));
                            }
                        }
                    }
                }
            }
        }
    }
}
/// <summary>
/// Serves pixel and raw-data reads for the active TIFF image from one shared stream. Each read
/// creates its own loader, so the long-lived decoder only supplies image and entry data.
/// </summary>
internal sealed class TiffRasterImageLoader : Aspose.PSD.IRasterImageArgb32PixelLoader, Aspose.PSD.IRasterImageRawDataLoader {
    private readonly int width;
    private readonly int height;
    private readonly System.IO.Stream stream;
    private readonly Aspose.PSD.LoadOptions loadOptions;
    private readonly TiffLoaderBase decoder;
    private Aspose.PSD.ImageOptions.TiffOptions options;
    private TiffImage activeImage;
    private Aspose.PSD.RawDataSettings rawDataSettings;
    /// <summary>
    /// The options and stream arguments must not be null. InitializeRawDataSettings and
    /// CreateLoader read the options field, so they follow InitializeOptions. The decoder is
    /// created last because CreateLoader passes the width and height fields, which are still zero
    /// until assigned.
    /// </summary>
    public TiffRasterImageLoader(Aspose.PSD.ImageOptions.TiffOptions options, int width, int height, System.IO.Stream stream, Aspose.PSD.LoadOptions loadOptions) {
        if (options == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109701286));
        }
        if (stream == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109701293));
        }
        InitializeOptions(options);
        InitializeRawDataSettings();
        this.stream = stream;
        this.width = width;
        this.height = height;
        this.loadOptions = loadOptions;
        decoder = CreateLoader(loadOptions);
    }
    internal Aspose.PSD.ImageOptions.TiffOptions GetTiffOptions() {
        return options;
    }
    /// <summary>
    /// Re-applies the options and passes the resulting options field on to the existing decoder,
    /// which later reads merge entry data from.
    /// </summary>
    internal void SetTiffOptions(Aspose.PSD.ImageOptions.TiffOptions options) {
        InitializeOptions(options);
        decoder.SetOptions(this.options);
    }
    /// <summary>
    /// Raw data is available only when InitializeRawDataSettings found a pixel format for the
    /// photometric and bits-per-sample combination.
    /// </summary>
    public bool IsRawDataAvailable {
        get {
            return rawDataSettings.PixelDataFormat != null;
        }
    }
    public Aspose.PSD.RawDataSettings RawDataSettings {
        get {
            return rawDataSettings;
        }
    }
    public TiffImage GetActiveImage() {
        return activeImage;
    }
    /// <summary>
    /// Only a different instance triggers an update. The line size is bytes per row rounded up: 1
    /// bit per pixel with width 10 gives (10 + 7) / 8 = 2.
    /// </summary>
    public void SetActiveImage(TiffImage image) {
        if (!object.ReferenceEquals(activeImage, image)) {
            activeImage = image;
            decoder.SetImage(image);
            rawDataSettings.LineSize = (options.BitsPerPixel * activeImage.Width + 7) / 8;
        }
    }
    internal TiffLoaderBase GetDecoder() {
        return decoder;
    }
    /// <summary>
    /// The lock on the stream's sync root keeps concurrent reads from interleaving seeks. The
    /// stream is rewound every time, and a new loader gets the active image and the decoder's entry
    /// data before reading the rectangle.
    /// </summary>
    public void LoadPartialArgb32Pixels(Aspose.PSD.Rectangle rectangle, Aspose.PSD.IPartialArgb32PixelLoader pixelLoader) {
        lock (SynchronizedStream.GetSyncRoot(stream)) {
            stream.Seek(0L, System.IO.SeekOrigin.Begin);
            using (Aspose.PSD.StreamContainer container = new Aspose.PSD.StreamContainer(stream)) {
                Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader reader = TiffReaderFactory.CreateReader(container, options.ByteOrder);
                TiffLoaderBase loader = CreateLoader(loadOptions);
                loader.SetImage(activeImage);
                MetadataCopier.MergeEntryData(loader, GetDecoder(), null, null);
                loader.ReadPixels(reader, rectangle, pixelLoader);
            }
        }
    }
    /// <summary>
    /// Same sequence as the ARGB read, but the loader also gets this instance's raw-data settings,
    /// while the caller's settings go to ReadRawPixels.
    /// </summary>
    public void LoadRawData(Aspose.PSD.Rectangle rectangle, Aspose.PSD.RawDataSettings settings, Aspose.PSD.IPartialRawDataLoader rawDataLoader) {
        lock (SynchronizedStream.GetSyncRoot(stream)) {
            stream.Seek(0L, System.IO.SeekOrigin.Begin);
            using (Aspose.PSD.StreamContainer container = new Aspose.PSD.StreamContainer(stream)) {
                Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader reader = TiffReaderFactory.CreateReader(container, options.ByteOrder);
                TiffLoaderBase loader = CreateLoader(loadOptions);
                loader.SetImage(activeImage);
                loader.SetRawDataSettings(RawDataSettings);
                MetadataCopier.MergeEntryData(loader, GetDecoder(), null, null);
                loader.ReadRawPixels(reader, rectangle, settings, rawDataLoader);
            }
        }
    }
    /// <summary>
    /// The loader type depends on the compression in the options. LZW, Deflate and PackBits loaders
    /// are also given the predictor, samples per pixel, the first BitsPerSample entry and width
    /// times samples per pixel. Any other compression throws ArgumentOutOfRangeException with the
    /// compression value appended to the message.
    /// </summary>
    private TiffLoaderBase CreateLoader(Aspose.PSD.LoadOptions loadOptions) {
        TiffLoaderBase loader;
        switch (options.Compression) {
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.None:
            loader = new TiffTileLoader2(options, width, height, loadOptions);
            break;
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.CcittRle:
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.CcittFax3:
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.CcittFax4:
            loader = new TiffPixelLoader(options, width, height, loadOptions);
            break;
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.Lzw:
            TiffEncoder lzwLoader = new TiffEncoder(options, width, height, loadOptions);
            lzwLoader.Predictor(options.Predictor);
            lzwLoader.Bands(options.SamplesPerPixel);
            lzwLoader.Rows(options.BitsPerSample[0]);
            lzwLoader.Columns(width * options.SamplesPerPixel);
            lzwLoader.SetPassLimit(8);
            loader = lzwLoader;
            break;
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.AdobeDeflate:
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.Deflate:
            TiffLoadHandler deflateLoader = new TiffLoadHandler(options, width, height, loadOptions, true);
            deflateLoader.Predictor(options.Predictor);
            deflateLoader.Bands(options.SamplesPerPixel);
            deflateLoader.Rows(options.BitsPerSample[0]);
            deflateLoader.Columns(width * options.SamplesPerPixel);
            loader = deflateLoader;
            break;
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.Ojpeg:
            loader = new ITiffMetadata(options, width, height, loadOptions);
            break;
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.Jpeg:
            loader = new IBinaryMetadata(options, width, height, loadOptions);
            break;
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.Packbits:
            PackBitsLoader packBitsLoader = new PackBitsLoader(options, width, height, loadOptions);
            packBitsLoader.Predictor(options.Predictor);
            packBitsLoader.Bands(options.SamplesPerPixel);
            packBitsLoader.Rows(options.BitsPerSample[0]);
            packBitsLoader.Columns(width * options.SamplesPerPixel);
            loader = packBitsLoader;
            break;
        default:
            throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109701336) + options.Compression);
        }
        return loader;
    }
    /// <summary>
    /// Passes this instance and the options to a member invoked by name on the embedded resource
    /// host. Nothing is returned to this method.
    /// </summary>
    private void InitializeOptions(Aspose.PSD.ImageOptions.TiffOptions options) {
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = options;
        EmbeddedResourceHost.GetHostInstance().InvokeMember(EmbeddedResourceHost.GetResourceStream(), "@8^*);c6I=", arguments);
    }
    /// <summary>
    /// Chooses a raw pixel format from the photometric interpretation and the per-sample bit
    /// counts. Unmatched combinations leave PixelDataFormat null. For example, a single 1-bit grey
    /// sample becomes 1-bpp indexed with a monochrome palette that replaces the options palette.
    /// </summary>
    private void InitializeRawDataSettings() {
        Aspose.PSD.RawDataSettings settings = new Aspose.PSD.RawDataSettings();
        settings.ColorPalette = options.Palette;
        Aspose.PSD.FileFormats.Tiff.Enums.TiffPhotometrics photometric = options.Photometric;
        ushort[] bitsPerSample = options.BitsPerSample;
        Aspose.PSD.FileFormats.Tiff.Enums.TiffAlphaStorage alphaStorage = options.AlphaStorage;
        switch (photometric) {
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsWhite:
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsBlack:
            if (bitsPerSample.Length == 2) {
                settings.PixelDataFormat = Aspose.PSD.PixelDataFormat.GetGrayscaleAlpha(bitsPerSample[0], bitsPerSample[1]);
            } else if (bitsPerSample.Length == 1) {
                if (bitsPerSample[0] == 1) {
                    settings.PixelDataFormat = Aspose.PSD.PixelDataFormat.RgbIndexed1Bpp;
                    settings.ColorPalette = Aspose.PSD.ColorPaletteHelper.CreateMonochrome();
                } else {
                    settings.PixelDataFormat = Aspose.PSD.PixelDataFormat.GetGrayscale(bitsPerSample[0]);
                }
            }
            break;
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffPhotometrics.Palette:
            // Indexed output needs a palette from the options; without one, no format is set.
            if (bitsPerSample.Length == 1 && settings.ColorPalette != null) {
                settings.PixelDataFormat = Aspose.PSD.PixelDataFormat.GetRgbIndexed(bitsPerSample[0]);
            }
            break;
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffPhotometrics.Rgb:
            if (bitsPerSample.Length >= 4) {
                settings.PixelDataFormat = Aspose.PSD.PixelDataFormat.GetRgba(bitsPerSample[0], bitsPerSample[1], bitsPerSample[2], bitsPerSample[3]);
            } else if (bitsPerSample.Length == 3) {
                settings.PixelDataFormat = Aspose.PSD.PixelDataFormat.GetRgb(bitsPerSample[0], bitsPerSample[1], bitsPerSample[2]);
            }
            break;
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffPhotometrics.Separated:
            // CMYK formats are chosen only when the options have no ink names. With five or more
            // sample counts the first five are used, otherwise four.
            if (options.InkNames == null) {
                if (bitsPerSample.Length >= 5) {
                    settings.PixelDataFormat = Aspose.PSD.PixelDataFormat.GetCmyka(bitsPerSample[0], bitsPerSample[1], bitsPerSample[2], bitsPerSample[3], bitsPerSample[4]);
                } else if (bitsPerSample.Length == 4) {
                    settings.PixelDataFormat = Aspose.PSD.PixelDataFormat.GetCmyk(bitsPerSample[0], bitsPerSample[1], bitsPerSample[2], bitsPerSample[3]);
                }
            }
            break;
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffPhotometrics.Cielab:
            // CIELab and YCbCr formats are set only when alpha storage is unspecified, and they
            // use the first three sample counts.
            if (bitsPerSample.Length >= 3 && alphaStorage == Aspose.PSD.FileFormats.Tiff.Enums.TiffAlphaStorage.Unspecified) {
                settings.PixelDataFormat = Aspose.PSD.PixelDataFormat.GetCieLab(bitsPerSample[0], bitsPerSample[1], bitsPerSample[2]);
            }
            break;
        case Aspose.PSD.FileFormats.Tiff.Enums.TiffPhotometrics.Ycbcr:
            if (bitsPerSample.Length >= 3 && alphaStorage == Aspose.PSD.FileFormats.Tiff.Enums.TiffAlphaStorage.Unspecified) {
                settings.PixelDataFormat = Aspose.PSD.PixelDataFormat.GetYCbCr(bitsPerSample[0], bitsPerSample[1], bitsPerSample[2]);
            }
            break;
        }
        // Floyd–Steinberg dithering is used whenever a palette is present, including the
        // monochrome one set above; otherwise threshold dithering.
        settings.DitheringMethod = settings.ColorPalette == null
            ? Aspose.PSD.DitheringMethods.ThresholdDithering
            : Aspose.PSD.DitheringMethods.FloydSteinbergDithering;
        rawDataSettings = settings;
    }
}
/// <summary>
/// Writes bit codes most-significant-bit first. Bits that do not yet make a full byte carry over
/// between calls.
/// </summary>
internal sealed class BitWriter {
    private readonly BigEndianStreamContainer stream;
    /// <summary>
    /// Leftover bits, aligned from bit 23 downward; fewer than 8 remain after each call.
    /// </summary>
    private int pendingBits;
    private int pendingCount;
    public BitWriter(BigEndianStreamContainer stream) {
        this.stream = stream;
        pendingCount = 0;
        pendingBits = 0;
    }
    public BigEndianStreamContainer GetStream() {
        return stream;
    }
    /// <summary>
    /// A count of zero throws. pendingCount plus count must not exceed 24 for the shift to place
    /// the bits, so counts up to 17 always fit. Example: WriteBits(5, 3) keeps 101 pending.
    /// WriteBits(255, 8) then writes 0xBF (101 followed by five ones) and keeps 111 pending.
    /// </summary>
    public void WriteBits(int value, int count) {
        if (count == 0) {
            throw new System.Exception(StringTable.DecodeString(2109615377));
        }
        int bits = value;
        int total = pendingCount;
        bits &= (1 << count) - 1;
        total += count;
        bits <<= 24 - total;
        bits |= pendingBits;
        for (; total >= 8; total -= 8) {
            // Only bits 23 to 16 form the byte. The & 255 mask ignores anything shifted above
            // them.
            int current = bits >> 16 & 255;
            stream.WriteByte((byte)current);
            // Every 0xFF byte is followed by an extra zero byte in the output.
            if (current == 255) {
                stream.WriteByte(0);
            }
            bits <<= 8;
        }
        pendingBits = bits;
        pendingCount = total;
    }
    /// <summary>
    /// Writes seven one-bits and then drops any unwritten bits. With one bit pending, that
    /// completes a byte exactly. With three pending, one byte is written and two bits are
    /// discarded.
    /// </summary>
    public void WriteTerminator() {
        WriteBits(127, 7);
        pendingBits = 0;
        pendingCount = 0;
    }
}
/// <summary>
/// Pairs a value type with the TypeDescriptor given alongside it.
/// </summary>
internal sealed class TypeBinding {
    private readonly System.Type valueType;
    private readonly TypeDescriptor resolver;
    public TypeBinding(System.Type valueType, TypeDescriptor resolver) {
        this.valueType = valueType;
        this.resolver = resolver;
    }
    public System.Type GetValueType() {
        return valueType;
    }
    public TypeDescriptor GetResolver() {
        return resolver;
    }
}
/// <summary>
/// Turns rows of 8-bit palette indices into ARGB32 values. A null palette is rejected in the
/// constructor.
/// </summary>
internal sealed class PaletteRowConverter : IRasterBlockWriter {
    private readonly Aspose.PSD.IColorPalette palette;
    internal PaletteRowConverter(Aspose.PSD.IColorPalette palette) {
        if (palette == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109606814));
        }
        this.palette = palette;
    }
    /// <summary>
    /// Reads count bytes from sourceIndex and writes one colour per byte from destinationIndex, so
    /// a source byte of 3 becomes palette colour 3.
    /// </summary>
    public void RenderBlock(int row, int[] destination, long destinationIndex, long count, ChunkedByteArray source, long sourceIndex, long sourceLength) {
        for (int i = 0; i < count; i++) {
            byte index = source[sourceIndex++];
            destination[destinationIndex++] = palette.GetArgb32Color(index);
        }
    }
}
