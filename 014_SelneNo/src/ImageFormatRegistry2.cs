/*
 * Keeps one static list of IImageSizeEstimator objects and uses it to pick an estimator for an
 * image and produce its estimate. The static constructor creates the list and then runs a
 * reflective initializer; RegisterFormat and UnregisterFormat change the list, FindFormat searches
 * it newest first, and CreateImage delegates to whatever FindFormat returns.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Registry of image size estimators
/// </summary>
[Tag]
internal static class ImageFormatRegistry2
{
    private static readonly List<IImageSizeEstimator> s_Estimators;

    /// <summary>
    /// Initializes the <see cref="ImageFormatRegistry2" /> class.
    /// </summary>
    static ImageFormatRegistry2()
    {
        s_Estimators = new List<IImageSizeEstimator>();

        // The list is assigned before this call, so any RegisterFormat made while the initializer
        // runs finds it ready.
        ReflectiveLoader.InvokeInitializer(ProviderKind.ImageSizeEstimators);
    }

    public static List<SelneNo.FileFormat> GetAllFormats()
    {
        var supportedTypes = new List<SelneNo.FileFormat>();

        foreach (var sizeEstimator in s_Estimators)
        {
            // Formats are appended per estimator with no duplicate removal, so a format named by
            // two estimators appears twice.
            supportedTypes.AddRange(sizeEstimator.FormatsOption());
        }

        return supportedTypes;
    }

    public static IImageSizeEstimator[] GetFormatsArray()
    {
        // Returns a new array, so later registrations do not change what the caller holds.
        return s_Estimators.ToArray();
    }

    public static IImageSizeEstimator FindFormat(ImageBase2 image)
    {
        // Searching from the end lets the most recently registered estimator that accepts the
        // image take precedence over earlier ones.
        for (var index = s_Estimators.Count - 1; index >= 0; index--)
        {
            var estimator = s_Estimators[index];
            if (estimator.CanEstimateSize(image))
            {
                return estimator;
            }
        }

        return null;
    }

    public static IMeasureSource CreateImage(ImageBase2 image, int frameNumber)
    {
        IMeasureSource estimatedImageRamUsage = null;
        var estimator = FindFormat(image);
        if (estimator != null)
        {
            estimatedImageRamUsage = estimator.EstimateSize(image, frameNumber);
        }

        // Null means no registered estimator accepted the image.
        return estimatedImageRamUsage;
    }

    /// <summary>
    /// Adds the size estimator.
    /// </summary>
    /// <param name="sizeEstimator">The size estimator.</param>
    /// <exception cref="System.ArgumentNullException">sizeEstimator</exception>
    public static void RegisterFormat(IImageSizeEstimator sizeEstimator)
    {
        if (sizeEstimator == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312937592));
        }

        // Duplicates are not rejected; the same estimator can be added more than once and is then
        // searched twice.
        s_Estimators.Add(sizeEstimator);
    }

    /// <summary>
    /// Removes the size estimator.
    /// </summary>
    /// <param name="sizeEstimator">The size estimator.</param>
    /// <exception cref="System.ArgumentNullException">sizeEstimator</exception>
    public static void UnregisterFormat(IImageSizeEstimator sizeEstimator)
    {
        if (sizeEstimator == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312937487));
        }

        // List.Remove drops only the first matching entry and does nothing when the estimator is
        // absent.
        s_Estimators.Remove(sizeEstimator);
    }
}
