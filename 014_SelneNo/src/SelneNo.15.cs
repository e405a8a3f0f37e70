using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal static class MaskingHelper3
{
    /// <summary>
    /// Makes an edge map of the image and collects three point sets from it into the caller's
    /// lists: threshold points over the given regions, split points, and result points (guide
    /// points followed by extra points from the region split). The source image is only read; all
    /// filtering happens on a working copy that is disposed before returning.
    /// </summary>
    public static void ApplyGraphCutMask(global::SelneNo.RasterImage image, global::SelneNo.Masking.Options.AutoMaskingGraphCutOptions options, global::System.Collections.Generic.List<global::SelneNo.Rectangle> regions, int threshold, int regionStep, global::System.Collections.Generic.List<global::SelneNo.Point> thresholdPoints, global::System.Collections.Generic.List<global::SelneNo.Point> splitPoints, global::System.Collections.Generic.List<global::SelneNo.Point> resultPoints, global::SelneNo.ProgressManagement.ProgressEventHandlerInfo progressInfo)
    {
        // Extends the progress range by 5 to match the five RelativeProgress events raised below;
        // adding or removing a stage means changing this count too.
        ProgressTracker.TryExtendProgressRange(progressInfo, 5);
        // The working copy has the same width and height as image, so image.Bounds is valid for
        // both when pixels are copied across; the using block disposes it once all points are
        // collected.
        using (global::SelneNo.RasterImage grayImage = (global::SelneNo.RasterImage)global::SelneNo.Image.Create(new global::SelneNo.ImageOptions.PngOptions
        {
            Source = new global::SelneNo.Sources.StreamSource(new global::System.IO.MemoryStream())
        }, image.Width, image.Height))
        {
            ProgressTracker.TryRaiseProgressEvent(progressInfo, global::SelneNo.ProgressManagement.EventType.RelativeProgress);
            // Copies every ARGB pixel of the source into the copy, so the grayscale and edge steps
            // that follow work on the copy's pixels and not on image.
            grayImage.SaveArgb32Pixels(image.Bounds, image.LoadArgb32Pixels(image.Bounds));
            grayImage.Grayscale();
            // Source and destination are the same raster, so edge detection overwrites the
            // grayscale pixels in place, limited to the options' default masking area.
            EdgeFilter.ApplyEdgeDetection(grayImage, grayImage, options.GetDefaultMaskingArea());
            ProgressTracker.TryRaiseProgressEvent(progressInfo, global::SelneNo.ProgressManagement.EventType.RelativeProgress);
            // Threshold points are read from the edge map, so this call must follow the edge step.
            ImageProfileAnalyzer.CollectThresholdPoints(grayImage, regions, threshold, thresholdPoints);
            ProgressTracker.TryRaiseProgressEvent(progressInfo, global::SelneNo.ProgressManagement.EventType.RelativeProgress);
            global::System.Collections.Generic.List<global::SelneNo.Rectangle> sourceBounds = new global::System.Collections.Generic.List<global::SelneNo.Rectangle>();
            global::System.Collections.Generic.List<global::SelneNo.Point> extraPoints = new global::System.Collections.Generic.List<global::SelneNo.Point>();
            // Only assumed objects whose Type equals that enum's default value give bounds here;
            // objects with any other type are left out of both the split and the guide-point scan.
            foreach (global::SelneNo.Masking.Options.AssumedObjectData assumedObject in options.AssumedObjects)
            {
                if (assumedObject.Type == default)
                {
                    sourceBounds.Add(assumedObject.Bounds);
                }
            }
            // extraPoints is local to this call; whatever SplitRegions adds to it reaches the
            // caller only through the AddRange at the end.
            RegionScanner.SplitRegions(sourceBounds.ToArray(), grayImage, regions, splitPoints, extraPoints, regionStep);
            ProgressTracker.TryRaiseProgressEvent(progressInfo, global::SelneNo.ProgressManagement.EventType.RelativeProgress);
            // The same filtered bounds array used for splitting is scanned again here to add guide
            // points to resultPoints.
            RegionScanner.CollectGuidePoints(grayImage, sourceBounds.ToArray(), resultPoints);
            ProgressTracker.TryRaiseProgressEvent(progressInfo, global::SelneNo.ProgressManagement.EventType.RelativeProgress);
            // Appended after the guide points, so in resultPoints the guide points come first and
            // the points from the region split follow.
            resultPoints.AddRange(extraPoints);
        }
    }

    /// <summary>
    /// Unlike ApplyGraphCutMask, this adds the bounds of every assumed object, whatever its type,
    /// to the caller's list. Entries already in bounds are kept and passed to qwk together with the
    /// new ones.
    /// </summary>
    public static void CollectAssumedBounds(global::SelneNo.RasterImage image, global::SelneNo.Masking.Options.AutoMaskingGraphCutOptions options, global::System.Collections.Generic.List<global::SelneNo.Rectangle> bounds, out global::SelneNo.Point[] points)
    {
        foreach (global::SelneNo.Masking.Options.AssumedObjectData assumedObject in options.AssumedObjects)
        {
            bounds.Add(assumedObject.Bounds);
        }
        points = GeometryHelpers3.qwk(image.Bounds, bounds.ToArray());
    }

    /// <summary>
    /// Returns Rectangle.Empty when the list is null or empty; otherwise returns the result of qwq
    /// over the bounds of all assumed objects.
    /// </summary>
    public static global::SelneNo.Rectangle GetObjectBounds(global::System.Collections.Generic.List<global::SelneNo.Masking.Options.AssumedObjectData> assumedObjects)
    {
        global::SelneNo.Rectangle result = global::SelneNo.Rectangle.Empty;
        global::System.Collections.Generic.List<global::SelneNo.Rectangle> bounds = new global::System.Collections.Generic.List<global::SelneNo.Rectangle>();
        if (assumedObjects != null)
        {
            if (assumedObjects.Count > 0)
            {
                foreach (global::SelneNo.Masking.Options.AssumedObjectData assumedObject in assumedObjects)
                {
                    bounds.Add(assumedObject.Bounds);
                }
            }
        }

        if (bounds.Count > 0)
        {
            result = GeometryHelpers3.qwq(bounds.ToArray());
        }

        return result;
    }
}

/// <summary>
/// Holds four double values, which start at zero unless given to the constructor; only code in the
/// same assembly can change them.
/// </summary>
internal sealed class Quad
{
    private double firstValue;
    private double secondValue;
    private double thirdValue;
    private double fourthValue;

    internal Quad()
    {
        firstValue = 0d;
        secondValue = 0d;
        thirdValue = 0d;
        fourthValue = 0d;
    }

    internal Quad(double first, double second, double third, double fourth)
    {
        firstValue = first;
        secondValue = second;
        thirdValue = third;
        fourthValue = fourth;
    }

    public double GetFirstValue()
    {
        return firstValue;
    }

    internal void SetFirstValue(double value)
    {
        firstValue = value;
    }

    public double GetSecondValue()
    {
        return secondValue;
    }

    internal void SetSecondValue(double value)
    {
        secondValue = value;
    }

    public double GetThirdValue()
    {
        return thirdValue;
    }

    internal void SetThirdValue(double value)
    {
        thirdValue = value;
    }

    public double GetFourthValue()
    {
        return fourthValue;
    }

    internal void SetFourthValue(double value)
    {
        fourthValue = value;
    }

    /// <summary>
    /// The four values are compared with exact double equality, so NaN in any slot never matches,
    /// not even the same instance. The order of the checks does not change the result. other must
    /// not be null.
    /// </summary>
    internal bool IsSameAs(Quad other)
    {
        if (firstValue == other.firstValue)
        {
            if (thirdValue == other.thirdValue)
            {
                if (secondValue == other.secondValue)
                {
                    return fourthValue == other.fourthValue;
                }
            }
        }

        return false;
    }
}

internal sealed class RectangleSplitter
{
    /// <summary>
    /// Tiles area in row-major order with pieces of tile's size, clipping the last column and row
    /// to the area's edges. For example, a 10x5 area at (2,3) with 4x3 tiles gives x offsets 0, 4,
    /// 8 (the last piece 2 wide) and y offsets 0, 3 (the last row 2 high), so nine rectangles that
    /// together cover all 50 pixels. An area of zero width or height gives an empty list. Tile
    /// width and height must be positive, or the offsets do not advance.
    /// </summary>
    public static global::System.Collections.Generic.List<global::SelneNo.Rectangle> TileRectangles(global::SelneNo.Rectangle area, global::SelneNo.Rectangle tile)
    {
        int offsetX;
        int offsetY;
        int tileWidth;
        int tileHeight;
        global::System.Collections.Generic.List<global::SelneNo.Rectangle> result = new global::System.Collections.Generic.List<global::SelneNo.Rectangle>();

        {
            int covered = 0;
            int width = area.Width;
            int height = area.Height;

            {
                // The loop stops when the summed areas of the emitted tiles reach the area's
                // total. This happens right after the bottom-right tile, because the tiles neither
                // overlap nor leave gaps.
                var totalArea = (width * height);
                offsetX = 0;
                offsetY = 0;
                while (covered < totalArea)
                {
                    // Clamping to the area size means a tile larger than the area gives one
                    // rectangle equal to the area.
                    tileWidth = global::System.Math.Min(area.Width, tile.Width);
                    tileHeight = global::System.Math.Min(area.Height, tile.Height);
                    if (offsetX + tileWidth > width)
                    {
                        tileWidth = width - offsetX;
                    }

                    if (offsetY + tileHeight > height)
                    {
                        tileHeight = height - offsetY;
                    }

                    // Offsets are relative to the area, so the area's origin is added back to
                    // place the tile in absolute coordinates.
                    result.Add(new global::SelneNo.Rectangle(offsetX + area.X, offsetY + area.Y, tileWidth, tileHeight));
                    {
                        var rowDone = false;
                        // When a tile reaches the right edge, the next tile starts a new row at x
                        // offset 0, and y moves down by this row's height. Otherwise only x moves
                        // on.
                        if (offsetX + tileWidth >= width)
                        {
                            tileWidth = (width - offsetX);
                            offsetX = 0;
                            rowDone = true;
                        }
                        else
                        {
                            offsetX += tileWidth;
                        }

                        if (rowDone)
                        {
                            if (offsetY + tileHeight >= height)
                            {
                                tileHeight = (height - offsetY);
                            }

                            offsetY += tileHeight;
                        }
                    }
                    // Adds the area of the tile just emitted. In the clipped cases, tileWidth and
                    // tileHeight were reset above to the same clipped values, so the sum stays
                    // exact.
                    covered += (tileWidth * tileHeight);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the parts of source that cut does not cover, as rectangles that do not overlap,
    /// chosen by how many corners of each rectangle lie inside the other. The list is empty when
    /// either rectangle is empty, when they do not intersect (source itself is not returned then),
    /// or when cut covers source.
    /// </summary>
    public static global::System.Collections.Generic.List<global::SelneNo.Rectangle> SubtractRectangle(global::SelneNo.Rectangle source, global::SelneNo.Rectangle cut)
    {
        global::SelneNo.Point[] cutCorners;
        global::SelneNo.Point[] sourceCorners;
        int sourceCornersInside;
        RectangleSplitter.RectangleCollector collector = new RectangleSplitter.RectangleCollector();
        if ((((source.IsEmpty || cut.IsEmpty) || !source.IntersectsWith(cut)) || cut.Contains(source)))
        {
            return collector.GetRectangles();
        }

        // Corner order from GetCorners is top-left, top-right, bottom-right, bottom-left, and the
        // index checks below rely on it.
        cutCorners = RectangleSplitter.GetCorners(cut);
        int cutCornersInside = 0;
        foreach (global::SelneNo.Point corner in cutCorners)
        {
            if (source.Contains(corner))
            {
                cutCornersInside++;
            }
        }

        switch (cutCornersInside)
        {
            // No cut corner lies in source, so cut crosses it as a band or covers whole sides of
            // it; source's own corners decide which.
            case 0:
                sourceCorners = RectangleSplitter.GetCorners(source);
                sourceCornersInside = 0;
                // This is one unit wider and taller than cut, so a source corner whose coordinate
                // equals cut's Right or Bottom can still count as covered.
                global::SelneNo.Rectangle inclusiveCut = new global::SelneNo.Rectangle(cut.Left, cut.Top, (cut.Width + 1), (cut.Height + 1));
                foreach (global::SelneNo.Point corner in sourceCorners)
                {
                    if (inclusiveCut.Contains(corner))
                    {
                        sourceCornersInside++;
                    }
                }

                switch (sourceCornersInside)
                {
                    // Cut is a band through source. If its left edge lies inside source, the band
                    // is vertical and the strips left and right of it remain; otherwise the band
                    // is horizontal and the strips above and below remain. For example, source
                    // (0,0,10,10) and cut (3,-2,4,14) leave (0,0,3,10) and (7,0,3,10).
                    case 0:
                        if (cut.Left > source.Left)
                        {
                            collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, source.Top, (cut.Left - source.Left), source.Height));
                            collector.AddRectangle(new global::SelneNo.Rectangle(cut.Right, source.Top, (source.Right - cut.Right), source.Height));
                        }
                        else
                        {
                            collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, source.Top, source.Width, (cut.Top - source.Top)));
                            collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, cut.Bottom, source.Width, (source.Bottom - cut.Bottom)));
                        }

                        break;
                    // Two source corners are covered, so cut covers one whole side. If both top
                    // corners are covered, the part below cut remains; the left pair leaves the
                    // part right of cut; the right pair leaves the part left of cut; the bottom
                    // pair leaves the part above cut.
                    case 2:
                        if (inclusiveCut.Contains(sourceCorners[0]))
                        {
                            if (inclusiveCut.Contains(sourceCorners[1]))
                            {
                                collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, cut.Bottom, source.Width, (source.Bottom - cut.Bottom)));
                            }
                            else
                            {
                                collector.AddRectangle(new global::SelneNo.Rectangle(cut.Right, source.Top, (source.Right - cut.Right), source.Height));
                            }
                        }
                        else
                        {
                            if (inclusiveCut.Contains(sourceCorners[1]))
                            {
                                collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, source.Top, (cut.Left - source.Left), source.Height));
                            }
                            else
                            {
                                collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, source.Top, source.Width, (cut.Top - source.Top)));
                            }
                        }

                        break;
                    // Any other number of covered source corners is treated as an error and
                    // throws.
                    default:
                        throw new global::System.Exception(StringDecoder.DecodeString(312917238));
                }

                break;
            // One cut corner lies in source, so cut overlaps one of source's corners. The kept
            // pieces are a full-width strip on the side away from cut, plus the strip beside cut.
            // For example, with only cut's top-left corner inside, the strip above cut.Top and the
            // strip left of cut.Left below it remain.
            case 1:
                if (source.Contains(cutCorners[0]))
                {
                    collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, source.Top, source.Width, (cut.Top - source.Top)));
                    collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, cut.Top, (cut.Left - source.Left), (source.Bottom - cut.Top)));
                }
                else
                {
                    if (source.Contains(cutCorners[1]))
                    {
                        collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, source.Top, source.Width, (cut.Top - source.Top)));
                        collector.AddRectangle(new global::SelneNo.Rectangle(cut.Right, cut.Top, (source.Right - cut.Right), (source.Bottom - cut.Top)));
                    }
                    else
                    {
                        if (source.Contains(cutCorners[2]))
                        {
                            collector.AddRectangle(new global::SelneNo.Rectangle(cut.Right, source.Top, (source.Right - cut.Right), (cut.Bottom - source.Top)));
                            collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, cut.Bottom, source.Width, (source.Bottom - cut.Bottom)));
                        }
                        else
                        {
                            collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, source.Top, (cut.Left - source.Left), (cut.Bottom - source.Top)));
                            collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, cut.Bottom, source.Width, (source.Bottom - cut.Bottom)));
                        }
                    }
                }

                break;
            // Two cut corners lie in source, so cut reaches in from one side and leaves three
            // pieces. The tested pair decides which side cut extends past: a top pair means it
            // runs out the bottom, and so on. The full-width strips are on the sides away from
            // that opening, and the remaining piece or pieces fill the space beside cut.
            case 2:
                if (source.Contains(cutCorners[0]))
                {
                    if (source.Contains(cutCorners[1]))
                    {
                        collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, source.Top, source.Width, (cut.Top - source.Top)));
                        collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, cut.Top, (cut.Left - source.Left), (source.Bottom - cut.Top)));
                        collector.AddRectangle(new global::SelneNo.Rectangle(cut.Right, cut.Top, (source.Right - cut.Right), (source.Bottom - cut.Top)));
                    }
                    else
                    {
                        collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, source.Top, source.Width, (cut.Top - source.Top)));
                        collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, cut.Top, (cut.Left - source.Left), cut.Height));
                        collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, cut.Bottom, source.Width, (source.Bottom - cut.Bottom)));
                    }
                }
                else
                {
                    if (source.Contains(cutCorners[1]))
                    {
                        collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, source.Top, source.Width, (cut.Top - source.Top)));
                        collector.AddRectangle(new global::SelneNo.Rectangle(cut.Right, cut.Top, (source.Right - cut.Right), cut.Height));
                        collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, cut.Bottom, source.Width, (source.Bottom - cut.Bottom)));
                    }
                    else
                    {
                        collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, source.Top, (cut.Left - source.Left), (cut.Bottom - source.Top)));
                        collector.AddRectangle(new global::SelneNo.Rectangle(cut.Right, source.Top, (source.Right - cut.Right), (cut.Bottom - source.Top)));
                        collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, cut.Bottom, source.Width, (source.Bottom - cut.Bottom)));
                    }
                }

                break;
            // Cut lies fully inside source, leaving a full-width strip above, strips left and
            // right beside cut, and a full-width strip below. For example, source (0,0,10,10) and
            // cut (3,3,4,4) give (0,0,10,3), (0,3,3,4), (7,3,3,4), (0,7,10,3).
            case 4:

                collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, source.Top, source.Width, (cut.Top - source.Top)));
                collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, cut.Top, (cut.Left - source.Left), cut.Height));
                collector.AddRectangle(new global::SelneNo.Rectangle(cut.Right, cut.Top, (source.Right - cut.Right), cut.Height));
                collector.AddRectangle(new global::SelneNo.Rectangle(source.Left, cut.Bottom, source.Width, (source.Bottom - cut.Bottom)));
                break;
            // Three contained cut corners, or any other count, ends here with an exception.
            default:
                throw new global::System.Exception(StringDecoder.DecodeString(312917238));
        }

        return collector.GetRectangles();
    }

    private static global::SelneNo.Point[] GetCorners(global::SelneNo.Rectangle rectangle)
    {
        return new global::SelneNo.Point[]
        {
            new global::SelneNo.Point(rectangle.Left, rectangle.Top),
            new global::SelneNo.Point(rectangle.Right, rectangle.Top),
            new global::SelneNo.Point(rectangle.Right, rectangle.Bottom),
            new global::SelneNo.Point(rectangle.Left, rectangle.Bottom)
        };
    }

    /// <summary>
    /// Collects the result pieces and drops degenerate ones. For example, when cut.Top equals
    /// source.Top, the top strip has height 0 and is never added. GetRectangles returns the list
    /// itself, not a copy.
    /// </summary>
    private sealed class RectangleCollector
    {
        private readonly global::System.Collections.Generic.List<global::SelneNo.Rectangle> rectangles = new global::System.Collections.Generic.List<global::SelneNo.Rectangle>();

        public RectangleCollector()
        {
        }

        public global::System.Collections.Generic.List<global::SelneNo.Rectangle> GetRectangles()
        {
            return rectangles;
        }

        public void AddRectangle(global::SelneNo.Rectangle rectangle)
        {
            if (rectangle.Width > 0)
            {
                if (rectangle.Height > 0)
                {
                    rectangles.Add(rectangle);
                }
            }
        }
    }
}

internal static class TiffCodecFactory2
{
    /// <summary>
    /// Chooses the CCITT reader for the loader's compression and passes it the decoder, cursor,
    /// load options and bounds. The row width given to the reader is the tile width for tiled
    /// images and the image width otherwise.
    /// </summary>
    public static TileReader CreateCodec(TiffTiledLoader loader, TiffStripDecoder decoder, global::SelneNo.Rectangle bounds, ChangeCursor cursor)
    {
        int width = loader.IsTiled ? loader.TileWidth : loader.Width;
        global::SelneNo.FileFormats.Tiff.Enums.Group3Options faxOptions = loader.Options.FaxT4Options;
        TileReader reader;
        switch (loader.Compression)
        {
            case global::SelneNo.FileFormats.Tiff.Enums.TiffCompressions.CcittRle:
                reader = new QueueProcessor(width, decoder, cursor, loader.GetLoadOptions(), bounds);
                break;
            case global::SelneNo.FileFormats.Tiff.Enums.TiffCompressions.CcittFax3:
            {
                // Group 3 data with the Uncompressed option set is rejected with an exception
                // before any reader is built.
                if ((faxOptions & global::SelneNo.FileFormats.Tiff.Enums.Group3Options.Uncompressed) == global::SelneNo.FileFormats.Tiff.Enums.Group3Options.Uncompressed)
                {
                    throw new global::SelneNo.CoreExceptions.ImageFormats.TiffImageException(StringDecoder.DecodeString(312639727));
                }

                // The Encoding2D flag chooses between the two Group 3 readers.
                if ((faxOptions & global::SelneNo.FileFormats.Tiff.Enums.Group3Options.Encoding2D) == global::SelneNo.FileFormats.Tiff.Enums.Group3Options.Encoding2D)
                {
                    reader = new IncrementalDecoder(width, decoder, cursor, loader.GetLoadOptions(), bounds);
                }
                else
                {
                    reader = new PendingOperationProcessor(width, decoder, cursor, loader.GetLoadOptions(), bounds);
                }

                // SetIsIfdLoaded receives true exactly when cwot returns no value; only Group 3
                // readers get this call.
                TiffPaddingOption? padding = loader.Options.cwot();
                reader.SetIsIfdLoaded(!padding.HasValue);
                break;
            }
            case global::SelneNo.FileFormats.Tiff.Enums.TiffCompressions.CcittFax4:
                reader = new TiffChangeTracker(width, decoder, cursor, loader.GetLoadOptions(), bounds);
                break;
            default:
                // Any compression other than the three CCITT kinds throws, and the message
                // includes the compression's name.
                throw new global::SelneNo.CoreExceptions.ImageFormats.TiffImageException(StringDecoder.DecodeString(312639639) + loader.Compression.ToString() + StringDecoder.DecodeString(312639678));
        }

        // Every reader built above gets the Group 3 options, including the RLE and Group 4
        // readers.
        reader.SetGroup3Options(faxOptions);
        return reader;
    }
}

/// <summary>
/// Cubic B-spline weights with support radius 2. The curve is symmetric and zero for |x| of 2 or
/// more.
/// </summary>
internal sealed class CubicBSplineKernel : ResampleFilter2
{
    public CubicBSplineKernel()
    {
        SetRadius(2d);
    }

    /// <summary>
    /// For |x| &lt; 1 the weight is 0.5|x|^3 - |x|^2 plus 2/3 at single precision, and for 1 &lt;=
    /// |x| &lt; 2 it is (2-|x|)^3/6. Both pieces give 1/6 at |x| = 1, so the curve is continuous.
    /// The weights at offsets -1, 0 and 1 sum to 1 (1/6 + 2/3 + 1/6), and x = 1.5 gives 0.5^3/6,
    /// about 0.0208.
    /// </summary>
    public override double Apply(double x)
    {
        if (x < 0d)
        {
            x = -x;
        }

        if (x < 1d)
        {
            double squared = (x * x);
            return (0.5 * squared * x) - squared + 0.6666666865348816;
        }
        else
        {
            if (x < 2d)
            {
                x = (2d - x);
                return (global::System.Math.Pow(x, 3) / 6d);
            }
        }

        return 0d;
    }
}

/// <summary>
/// Base for keyed components: priority and version are both the fixed value 10, and the label is a
/// decoded prefix followed by the key.
/// </summary>
internal abstract class LabeledValue : HostedComponent, IKeyedSource, IPriorityMatcher
{
    private string key;

    protected LabeledValue(string key)
    {
        this.key = key;
    }

    public override int GetPriority()
    {
        return 0xa;
    }

    public override short GetVersion()
    {
        return 0xa;
    }

    /// <summary>
    /// A null key adds nothing after the prefix, because string concatenation treats null as empty.
    /// </summary>
    public override string GetLabel()
    {
        return (StringDecoder.DecodeString(312691267) + key);
    }

    public string GetKey()
    {
        return key;
    }
}

internal sealed class ByteGaussianBlurOptions : global::SelneNo.ImageFilters.FilterOptions.GaussianBlurFilterOptions
{
    private byte widthParameter;
    private byte heightParameter;

    /// <summary>
    /// size and sigma go to the base Gaussian blur options; the two byte parameters are only stored
    /// here and exposed through the accessors.
    /// </summary>
    public ByteGaussianBlurOptions(byte width, byte height, int size, double sigma) : base(size, sigma)
    {
        SetWidthParameter(width);
        SetHeightParameter(height);
    }

    public byte GetWidthParameter()
    {
        return widthParameter;
    }

    public void SetWidthParameter(byte value)
    {
        widthParameter = value;
    }

    public byte GetHeightParameter()
    {
        return heightParameter;
    }

    public void SetHeightParameter(byte value)
    {
        heightParameter = value;
    }
}

internal sealed class WidthFitCondition : SizeFilter
{
    /// <summary>
    /// Matches when the node cache's asaf() value is at least the window width, so an equal value
    /// counts as a match.
    /// </summary>
    public override bool MatchesWidth(DisplaySettings settings)
    {
        return GetNodeCache().asaf() >= settings.GetWindowSize().Width;
    }
}

[Api]
internal static class PixelLoaderHelper
{
    /// <summary>
    /// Sends row-major ARGB data to the loader one row at a time, narrowing each long into an int
    /// buffer of bounds.Width entries. For example, bounds (5,10,4,3) with 12 values gives rows at
    /// y 10, 11 and 12, read from offsets 0, 4 and 8. bounds.Width must be positive when pixels is
    /// not empty.
    /// </summary>
    [Api]
    public static void ProcessRowsArgb32(global::SelneNo.IPartialArgb32PixelLoader loader, global::SelneNo.Rectangle bounds, long[] pixels, global::SelneNo.Point start, global::SelneNo.Point end)
    {
        // One row buffer is reused for every row, so a loader that keeps the array sees it
        // overwritten by the next row.
        int[] row = new int[bounds.Width];
        global::SelneNo.Rectangle rowRect = bounds;
        // The rectangle keeps bounds' X and width but is one row high, and its Y moves down by one
        // after each row is processed.
        rowRect.Height = 1;
        int offset = 0;
        while (offset < pixels.Length)
        {
            ArrayConverter.bfch(pixels, offset, row, 0, bounds.Width);
            loader.Process(rowRect, row, rowRect.Location, rowRect.GetEndPoint());
            offset += bounds.Width;
            rowRect.Y += 1;
        }
    }

    /// <summary>
    /// Succeeds only when the same loader object also implements the 64-bit interface; otherwise
    /// argb64Loader is null and the result is false.
    /// </summary>
    [Api]
    public static bool TryGetArgb64Loader(global::SelneNo.IPartialArgb32PixelLoader loader, out global::SelneNo.IPartialArgb64PixelLoader argb64Loader)
    {
        return (argb64Loader = loader as global::SelneNo.IPartialArgb64PixelLoader) != null;
    }
}

/// <summary>
/// Routes trace calls to a single static listener shared by all callers. While no listener is set,
/// the trace methods do nothing and IsTraceEnabled returns false.
/// </summary>
internal static class TraceHub
{
    private static ILogListener listener;
    static TraceHub()
    {
    }

    public static ILogListener GetListener()
    {
        return listener;
    }

    public static void SetListener(ILogListener value)
    {
        listener = value;
    }

    public static void TraceInfo(string message, LogLevel level)
    {
        if (GetListener() == null)
        {
            return;
        }

        // The listener is read again for the call itself, so the listener that gets the message is
        // whichever one is set at that moment.
        GetListener().__na04d5e5a5dee531e0976757f(message, level);
    }

    public static void TraceWarning(string message, LogLevel level)
    {
        if (GetListener() == null)
        {
            return;
        }

        GetListener().__n40b035551112b6db70471067(message, level);
    }

    public static void TraceFormat(string format, LogLevel level, object[] args)
    {
        if (GetListener() == null)
        {
            return;
        }

        GetListener().__n10cfc9cdb044f54ec8c47c65(format, level, args);
    }

    public static bool IsTraceEnabled(LogLevel level)
    {
        if (GetListener() == null)
        {
            return false;
        }

        return GetListener().__n251256ca1e2d0c0351d1db25(level);
    }
}

/// <summary>
/// Plain storage for six doubles, all zero until set.
/// </summary>
internal sealed class SixValueSettings : ValueHolder9
{
    private double valueOne;
    private double valueTwo;
    private double valueThree;
    private double valueFour;
    private double valueFive;
    private double valueSix;

    public double GetValueOne()
    {
        return valueOne;
    }

    public void SetValueOne(double value)
    {
        valueOne = value;
    }

    public double GetValueTwo()
    {
        return valueTwo;
    }

    public void SetValueTwo(double value)
    {
        valueTwo = value;
    }

    public double GetValueThree()
    {
        return valueThree;
    }

    public void SetValueThree(double value)
    {
        valueThree = value;
    }

    public double GetValueFour()
    {
        return valueFour;
    }

    public void SetValueFour(double value)
    {
        valueFour = value;
    }

    public double GetValueFive()
    {
        return valueFive;
    }

    public void SetValueFive(double value)
    {
        valueFive = value;
    }

    public double GetValueSix()
    {
        return valueSix;
    }

    public void SetValueSix(double value)
    {
        valueSix = value;
    }
}

/// <summary>
/// Base for palette quantizers that take part in partial ARGB pixel loading: each chunk of pixels
/// passed to Process is remapped in place by the subclass's ApplyPalette.
/// </summary>
internal abstract class ColorQuantizer : PixelLoaderBase3, IStridedPixelLoader, global::SelneNo.IPartialArgb32PixelLoader
{
    private readonly global::SelneNo.ColorCompareMethod compareMethod;

    protected abstract global::SelneNo.ColorQuantizationMethod GetQuantizationMethod();
    public abstract void ApplyPalette(int[] pixels);
    public abstract int[] GenerateColors(int count);

    public int GetStride()
    {
        return 0x20000;
    }

    protected global::SelneNo.ColorCompareMethod GetCompareMethod()
    {
        return compareMethod;
    }

    /// <summary>
    /// Replaces every pixel in place with its nearest palette colour using Parallel.For. Each
    /// iteration writes only its own index, so iterations never touch the same element. With an
    /// empty palette every pixel keeps its value.
    /// </summary>
    public static void QuantizeParallel(int[] pixels, int[] palette)
    {
        ColorQuantizer.PaletteMapContext context = new ColorQuantizer.PaletteMapContext();
        context.sourcePixels = pixels;
        context.palette = palette;
        global::System.Threading.Tasks.Parallel.For(0, context.sourcePixels.Length, new global::System.Action<int>(context.MapPixel));
    }

    /// <summary>
    /// The default method returns null rather than a quantizer, Popularity returns a
    /// PopularityQuantizer, and any other method throws ArgumentException.
    /// </summary>
    public static ColorQuantizer Create(global::SelneNo.ColorQuantizationMethod method)
    {
        if (method == default(global::SelneNo.ColorQuantizationMethod))
        {
            return null;
        }
        else
        {
            if (method == global::SelneNo.ColorQuantizationMethod.Popularity)
            {
                return new PopularityQuantizer();
            }
        }

        throw new global::System.ArgumentException(StringDecoder.DecodeString(312930665));
    }

    /// <summary>
    /// Returns the palette entry with the smallest distance and stops at once on a distance of 0.
    /// Only a strictly smaller distance replaces the best, so ties keep the earlier entry, and an
    /// empty palette returns the input colour.
    /// </summary>
    public static int FindNearestColor(int color, int[] palette)
    {
        int distance;
        int bestDistance = global::System.Int32.MaxValue;
        int bestColor = color;
        foreach (int candidate in palette)
        {
            distance = ColorQuantizer.GetColorDistance(color, candidate, global::SelneNo.ColorCompareMethod.Euclidian);
            if (distance == 0)
            {
                return color;
            }

            if (distance < bestDistance)
            {
                bestDistance = distance;
                bestColor = candidate;
            }
        }

        return bestColor;
    }

    /// <summary>
    /// The whole buffer goes to ApplyPalette; the remapping depends only on the pixel values, not
    /// on where the rectangle lies.
    /// </summary>
    public void Process(global::SelneNo.Rectangle pixelsRectangle, int[] pixels, global::SelneNo.Point start, global::SelneNo.Point end)
    {
        ApplyPalette(pixels);
    }

    /// <summary>
    /// For the default compare method, the result is the sum of squared differences of the alpha,
    /// red, green and blue bytes. For example, 0xFF102030 against 0xFF112232 gives 0 + 1 + 4 + 4 =
    /// 9. The largest possible value, 4 * 255^2 = 260100, fits easily in an int. Every other method
    /// throws NotSupportedException.
    /// </summary>
    private static int GetColorDistance(int first, int second, global::SelneNo.ColorCompareMethod method)
    {
        int redDiff;
        int greenDiff;
        int blueDiff;
        if (method == default(global::SelneNo.ColorCompareMethod))
        {
            int alphaDiff = ((byte)(first >> 24)) - ((byte)(second >> 24));
            redDiff = ((byte)(first >> 16)) - ((byte)(second >> 16));
            greenDiff = ((byte)(first >> 8)) - ((byte)(second >> 8));
            blueDiff = ((byte)first) - ((byte)second);
            return (alphaDiff * alphaDiff) + (redDiff * redDiff) + (greenDiff * greenDiff) + (blueDiff * blueDiff);
        }

        throw new global::System.NotSupportedException();
    }

    /// <summary>
    /// Carries the pixel and palette arrays into the Parallel.For delegate; all iterations share
    /// one instance and write to distinct indices.
    /// </summary>
    private sealed class PaletteMapContext
    {
        public int[] sourcePixels;
        public int[] palette;

        internal void MapPixel(int index)
        {
            sourcePixels[index] = ColorQuantizer.FindNearestColor(sourcePixels[index], palette);
        }
    }
}

[Tag]
internal sealed class FormatConstants4
{
    /// <summary>
    /// primaryKey and secondaryKey are decoded from the same identifier.
    /// </summary>
    public static readonly string primaryKey = StringDecoder.DecodeString(312607342);
    public static readonly string secondaryKey = StringDecoder.DecodeString(312607342);
    public static readonly string tertiaryKey = StringDecoder.DecodeString(312607308);
    public static readonly int
    primaryLimit = 26,
    secondaryLimit = 11;
}

internal sealed class Jpeg2000ImageCreator : global::SelneNo.IImageCreator
{
    /// <summary>
    /// Accepts only Jpeg2000Options and throws ArgumentOutOfRangeException for any other options
    /// type. The image is built from width, height and those options alone.
    /// </summary>
    public global::SelneNo.Image Create(global::SelneNo.StreamContainer stream, global::SelneNo.ImageOptionsBase options, int width, int height)
    {
        global::SelneNo.ImageOptions.Jpeg2000Options jpeg2000Options;
        if ((jpeg2000Options = options as global::SelneNo.ImageOptions.Jpeg2000Options) == null)
        {
            throw new global::System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312533391), StringDecoder.DecodeString(312533378));
        }

        return new global::SelneNo.FileFormats.Jpeg2000.Jpeg2000Image(width, height, jpeg2000Options);
    }
}
