/*
 * Runs automatic graph-cut masking on a raster image along one of two paths. Without assumed
 * objects, the image is first split by k-means into two objects, and that result feeds the mask
 * step. With assumed objects, content bounds and background points are collected and the graph cut
 * runs. The resulting point sets are then written back into the options as default strokes and
 * object rectangles. A progress handler is built only when the options carry a precalculation
 * handler; otherwise null is passed through every step.
 */
using SelneNo;
using SelneNo.Masking.Options;
using SelneNo.ProgressManagement;

internal static class AutoMaskingRunner
{
    public static void Mask(RasterImage image, AutoMaskingGraphCutOptions options)
    {
        ProgressEventHandlerInfo progressInfo = null;
        if (options != null)
        {
            if (options.PrecalculationProgressEventHandler != null)
            {
                // The count of 1 covers the Initialization event raised next. Each path then
                // extends the range by the number of events it raises itself: 2 in the default
                // path and 3 with assumed objects.
                progressInfo = new ProgressEventHandlerInfo(1);
                progressInfo.SetEventHandler(options.PrecalculationProgressEventHandler);
            }
        }
        ProgressTracker.TryRaiseProgressEvent(progressInfo, EventType.Initialization);
        if (options.AssumedObjects != null && options.AssumedObjects.Count > 0)
        {
            RunMaskingWithAssumedObjects(image, options, progressInfo);
            return;
        }
        RunDefaultMasking(image, options, progressInfo);
    }

    private static void RunDefaultMasking(RasterImage image, AutoMaskingGraphCutOptions options, ProgressEventHandlerInfo progressInfo)
    {
        ProgressTracker.TryExtendProgressRange(progressInfo, 2);
        ProgressTracker.TryRaiseProgressEvent(progressInfo, EventType.PreProcessing);
        var maskingResult = DecomposeImage(image);
        ProgressTracker.TryRaiseProgressEvent(progressInfo, EventType.Processing);
        MaskingHelper.ApplyGraphCutMask(image, options, maskingResult, 5, 5, SelneNo.Color.Orange.ToArgb(), 1, (byte)0, (byte)20, progressInfo);
    }

    private static void RunMaskingWithAssumedObjects(RasterImage image, AutoMaskingGraphCutOptions options, ProgressEventHandlerInfo progressInfo)
    {
        ProgressTracker.TryExtendProgressRange(progressInfo, 3);
        // These three lists start empty, are handed to ApplyGraphCutMask and are read only after
        // it returns.
        var forObject = new System.Collections.Generic.List<Point>();
        var bg = new System.Collections.Generic.List<Point>();
        var preDefinedBg = new System.Collections.Generic.List<Point>();
        ProgressTracker.TryRaiseProgressEvent(progressInfo, EventType.PreProcessing);
        var contentBoundsList = new System.Collections.Generic.List<Rectangle>();
        Point[] bgPoints;
        MaskingHelper3.CollectAssumedBounds(image, options, contentBoundsList, out bgPoints);
        ProgressTracker.TryRaiseProgressEvent(progressInfo, EventType.Processing);
        MaskingHelper3.ApplyGraphCutMask(image, options, contentBoundsList, 70, 30, forObject, bg, preDefinedBg, progressInfo);
        ProgressTracker.TryRaiseProgressEvent(progressInfo, EventType.Finalization);
        var assumedForeground = new System.Collections.Generic.List<Point>();
        // Foreground strokes combine forObject with preDefinedBg. Background strokes combine the
        // points from CollectAssumedBounds with bg.
        assumedForeground.AddRange(forObject);
        assumedForeground.AddRange(preDefinedBg);
        var assumedBackground = new System.Collections.Generic.List<Point>();
        assumedBackground.AddRange(bgPoints);
        assumedBackground.AddRange(bg);
        options.SetDefaultBackgroundStrokes(assumedBackground.ToArray());
        options.SetDefaultForegroundStrokes(assumedForeground.ToArray());
        // Object rectangles are set only when the default masking area is neither the whole image
        // nor empty. In that case the pair is the image bounds followed by that area.
        if (options.GetDefaultMaskingArea() != image.Bounds)
        {
            if (options.GetDefaultMaskingArea() != Rectangle.Empty)
            {
                options.SetDefaultObjectsRectangles(new[] { image.Bounds, options.GetDefaultMaskingArea() });
            }
        }
    }

    private static SelneNo.Masking.Result.MaskingResult DecomposeImage(RasterImage image)
    {
        // Asks for two objects and at most 50 iterations. The export writes PNG with alpha into a
        // fresh in-memory stream, and the orange replacement colour matches the one the default
        // path passes to ApplyGraphCutMask.
        var parameters = new SelneNo.Masking.Options.MaskingOptions
        {
            Method = SelneNo.Masking.Options.SegmentationMethod.KMeans,
            Decompose = true,
            Args = new SelneNo.Masking.Options.AutoMaskingArgs
            {
                NumberOfObjects = 2,
                MaxIterationNumber = 50,
                Precision = 1
            },
            BackgroundReplacementColor = Color.Orange,
            ExportOptions = new SelneNo.ImageOptions.PngOptions
            {
                ColorType = SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha,
                Source = new SelneNo.Sources.StreamSource(new System.IO.MemoryStream())
            }
        };

        return new SelneNo.Masking.ImageMasking(image).Decompose(parameters);
    }
}
