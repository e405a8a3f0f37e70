using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageOptions;
using SelneNo.Masking.Options;
using SelneNo.ProgressManagement;
using SelneNo.Sources;

internal static class ObjectRegionFinder
{
    #region Methods
    /// <summary>
    /// Collects the source, target and boundary points used for automatic masking.
    /// </summary>
    public static void BuildAutoMask(RasterImage sourceImage, AutoMaskingGraphCutOptions options,
        List<Rectangle> overlaps, int overlapImageIndex, int imageOverlappingMaximumDistance, List<Point> sourcePoints,
        List<Point> targetPoints, List<Point> outPoints, ProgressEventHandlerInfo eventHandler)
    {
        SelneNo.ImageOptions.PngOptions options1;
        RasterImage image;
        ProgressHelper.AddToMax(eventHandler, 5);
        options1 = new PngOptions();
        options1.Source = new StreamSource(new System.IO.MemoryStream());
        using (image = (RasterImage)Image.Create(options1, sourceImage.Width, sourceImage.Height))
        {
            ProgressHelper.HasEvent(eventHandler, EventType.RelativeProgress);
            image.SaveArgb32Pixels(sourceImage.Bounds, sourceImage.LoadArgb32Pixels(sourceImage.Bounds));
            image.Grayscale();
            EdgeDetector.Detect(image, image, options.GetObjectsArea());
            ProgressHelper.HasEvent(eventHandler, EventType.RelativeProgress);
            ScanlineAnalyzer.CollectBoundaryPoints(image, overlaps, overlapImageIndex, sourcePoints);
            ProgressHelper.HasEvent(eventHandler, EventType.RelativeProgress);

            List<Rectangle> overlapsObjects;
            List<Point> targetPointsCut = new List<Point>();

            overlapsObjects = new List<Rectangle>();
            foreach (AssumedObjectData one in options.AssumedObjects)
            {
                if (one.Type == DetectedObjectType.Human)
                {
                    overlapsObjects.Add(one.Bounds);
                }
            }
            ImageRegionAnalyzer.SegmentRegions(overlapsObjects.ToArray(), image, overlaps, targetPoints, targetPointsCut,
                imageOverlappingMaximumDistance);
            ProgressHelper.HasEvent(eventHandler, EventType.RelativeProgress);

            ImageRegionAnalyzer.AddBoundaryPoints(image, overlapsObjects.ToArray(), outPoints);
            ProgressHelper.HasEvent(eventHandler, EventType.RelativeProgress);
            outPoints.AddRange(targetPointsCut);
        }
    }

    public static void ComputeGraphCut(RasterImage sourceImage, AutoMaskingGraphCutOptions options,
                                                  List<Rectangle> overlaps, out Point[] outRects)
    {
        foreach (AssumedObjectData item in options.AssumedObjects)
        {
            overlaps.Add(item.Bounds);
        }
        outRects = PointGeometryUtils.GetUncoveredPoints(sourceImage.Bounds, overlaps.ToArray());
    }

    public static Rectangle GetAssumedBounds(List<AssumedObjectData> assumedObjects)
    {
        Rectangle rect = Rectangle.Empty;
        List<Rectangle> rects = new List<Rectangle>();
        if (assumedObjects != null && assumedObjects.Count > 0)
        {
            foreach (AssumedObjectData one in assumedObjects)
            {
                rects.Add(one.Bounds);
            }
        }

        if (rects.Count > 0)
        {
            rect = PointGeometryUtils.GetBoundingRectangle(rects.ToArray());
        }

        return rect;
    }
    #endregion
}
