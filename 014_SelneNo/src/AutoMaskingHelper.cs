    /*
     * Builds default foreground and background strokes for graph-cut auto masking of a raster
     * image. ApplyAutoMask picks one of two paths. With assumed objects, it runs
     * ObjectRegionFinder and writes the gathered points and rectangles back into the options.
     * Without them, it runs a two-cluster k-means decomposition and hands the result to
     * MaskRegionBuilder. Progress goes through one ProgressEventHandlerInfo, which each path
     * enlarges before raising its own stage events.
     */
    using System.Collections.Generic;

    using SelneNo;
    using SelneNo.FileFormats.Png;
    using SelneNo.ImageOptions;
    using SelneNo.Masking;
    using SelneNo.Masking.Options;
    using SelneNo.Masking.Result;
    using SelneNo.ProgressManagement;
    using System.IO;

/// <summary>Generates automatic masks.</summary>
internal static class AutoMaskingHelper
{
    /// <summary>
    /// Performs autogenerate mask.
    /// </summary>
    /// <param name="image">
    /// The image.
    /// </param>
    /// <param name="opt">
    /// The options.
    /// </param>
    public static void ApplyAutoMask(RasterImage image, AutoMaskingGraphCutOptions opt)
    {
        // The info stays null when no precalculation handler is set, and that null is passed down
        // whichever path runs.
        ProgressEventHandlerInfo progressEventHandlerInfo = null;
        if (opt != null && opt.PrecalculationProgressEventHandler != null)
        {
            // The 1 pairs with the Initialization event raised below, just as each path's AddToMax
            // count pairs with the stage events that path raises.
            progressEventHandlerInfo = new ProgressEventHandlerInfo(1);
            progressEventHandlerInfo.dpbc(opt.PrecalculationProgressEventHandler);
        }

        ProgressHelper.HasEvent(progressEventHandlerInfo, EventType.Initialization);

        // Assumed objects take precedence; a null or empty list falls back to static background
        // segmentation.
        if (opt.AssumedObjects != null && opt.AssumedObjects.Count > 0)
        {
            AssumedObjectsLocalizationWithPreviewBackground(image, opt, progressEventHandlerInfo);
        }
        else
        {
            StaticBackgroundSegmentation(image, opt, progressEventHandlerInfo);
        }
    }

    /// <summary>
    /// Performs automask generation using static backround segmentation.
    /// </summary>
    /// <param name="image">
    /// The image.
    /// </param>
    /// <param name="opt">
    /// The opt.
    /// </param>
    /// <param name="progressEventHandlerInfo">
    /// The progress event handler info.
    /// </param>
    static void StaticBackgroundSegmentation(RasterImage image, AutoMaskingGraphCutOptions opt, ProgressEventHandlerInfo progressEventHandlerInfo)
    {
        // Two stages follow: PreProcessing before the k-means run and Processing before the cut.
        ProgressHelper.AddToMax(progressEventHandlerInfo, 2);
        ProgressHelper.HasEvent(progressEventHandlerInfo, EventType.PreProcessing);
        var maskingResult = RunMaskMachine(image);
        ProgressHelper.HasEvent(progressEventHandlerInfo, EventType.Processing);
        MaskRegionBuilder.ApplyMaskingCut(
                                             image,
                                             opt,
                                             maskingResult,
                                             5, 5,
                                             Color.Orange.ToArgb(), 1,
                                             0, 20,
                                             progressEventHandlerInfo);
    }

    /// <summary>
    /// Performs an automask generation using assumed objects localization.
    /// </summary>
    /// <param name="image">
    /// The image.
    /// </param>
    /// <param name="opt">
    /// The options.
    /// </param>
    /// <param name="progressEventHandlerInfo">
    /// The progress event handler info.
    /// </param>
    static void AssumedObjectsLocalizationWithPreviewBackground(RasterImage image, AutoMaskingGraphCutOptions opt, ProgressEventHandlerInfo progressEventHandlerInfo)
    {
        // Three stages follow here: PreProcessing, Processing and Finalization.
        ProgressHelper.AddToMax(progressEventHandlerInfo, 3);
        var objects = new List<Point>();
        var backgroung = new List<Point>();
        var whitePoints = new List<Point>();

        ProgressHelper.HasEvent(progressEventHandlerInfo, EventType.PreProcessing);
        var userRectangles = new List<Rectangle>();
        Point[] objectsFromUser;
        // ComputeGraphCut fills userRectangles and returns objectsFromUser. Both are used later:
        // the rectangles by BuildAutoMask and the points as background strokes.
        ObjectRegionFinder.ComputeGraphCut(image, opt, userRectangles, out objectsFromUser);

        ProgressHelper.HasEvent(progressEventHandlerInfo, EventType.Processing);

        // The three empty point lists are filled by this call and merged into strokes below.
        ObjectRegionFinder.BuildAutoMask(
                                             image,
                                             opt,
                                             userRectangles,
                                             70,
                                             30,
                                             objects,
                                             backgroung,
                                             whitePoints,
                                             progressEventHandlerInfo);

        ProgressHelper.HasEvent(progressEventHandlerInfo, EventType.Finalization);
        // Foreground strokes are objects followed by whitePoints; background strokes are
        // objectsFromUser followed by backgroung.
        var trueObjects = new List<Point>();
        trueObjects.AddRange(objects);
        trueObjects.AddRange(whitePoints);

        var nonObjects = new List<Point>();
        nonObjects.AddRange(objectsFromUser);
        nonObjects.AddRange(backgroung);

        opt.SetDefaultBackgroundStrokes(nonObjects.ToArray());
        opt.SetDefaultForegroundStrokes(trueObjects.ToArray());

        // Rectangles are replaced only when the objects area is neither the whole image nor empty.
        // In that case the image bounds are listed first and the area second. An area equal to
        // image.Bounds leaves the default rectangles untouched.
        if (opt.GetObjectsArea() != image.Bounds && opt.GetObjectsArea() != Rectangle.Empty)
        {
            opt.SetDefaultObjectsRectangles(new Rectangle[] { image.Bounds, opt.GetObjectsArea() });
        }
    }

    /// <summary>
    /// Runs the mask machine processing.
    /// </summary>
    /// <param name="image">
    /// The image.
    /// </param>
    /// <returns>
    /// The result of mask machine.
    /// </returns>
    static MaskingResult RunMaskMachine(RasterImage image)
    {
        // The decomposition asks for two k-means objects with at most 50 iterations. Its PNG
        // export is written to an in-memory stream that is never returned.
        var opt = new MaskingOptions
                    {
                        Method = SegmentationMethod.KMeans,
                        Decompose = true,
                        Args = new AutoMaskingArgs { NumberOfObjects = 2, MaxIterationNumber = 50, Precision = 1 },
                        BackgroundReplacementColor = Color.Orange,
                        ExportOptions = new PngOptions { ColorType = PngColorType.TruecolorWithAlpha, Source = new SelneNo.Sources.StreamSource(new MemoryStream()) }
                    };

        var engine = new ImageMasking(image);
        return engine.Decompose(opt);
    }
}
