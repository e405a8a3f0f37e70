using System;
using System.IO;

internal static class MaskingFactory
{
    /// <summary>
    /// Create an instance of concrete class from segmentationMethod
    /// </summary>
    /// <param name="image">Image for processing.</param>
    /// <param name="options">The options.</param>
    /// <returns>MaskingTask</returns>
    /// <exception cref="ArgumentNullException">If options is null.</exception>
    /// <exception cref="ArgumentNullException">If options.Args is null.</exception>
    /// <exception cref="ArgumentException">If options or options.Args is wrong.</exception>
    /// <exception cref="NotSupportedException"></exception>
    public static MaskingTask CreateMasker(SelneNo.RasterImage image, SelneNo.Masking.Options.MaskingOptions options)
    {
        if (options == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312911592));

        if (options.Args == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312911493));

        // Manual masking needs ManualMaskingArgs, and every other method needs AutoMaskingArgs.
        if (options.Method == SelneNo.Masking.Options.SegmentationMethod.Manual)
        {
            if (options.Args is SelneNo.Masking.Options.ManualMaskingArgs)
                return new ManualMasker(image, options);
            throw new ArgumentException(StringDecoder.DecodeString(312911548));
        }
        // The args type is checked before the method. An unknown method with the wrong args
        // therefore raises ArgumentException rather than NotSupportedException.
        if (!(options.Args is SelneNo.Masking.Options.AutoMaskingArgs))
            throw new ArgumentException(StringDecoder.DecodeString(312912270));
        switch (options.Method)
        {
            case SelneNo.Masking.Options.SegmentationMethod.KMeans:
                return new KMeansMasker(image, options);
            case SelneNo.Masking.Options.SegmentationMethod.FuzzyCMeans:
                return new FuzzyCMeansMasker(image, options);
            case SelneNo.Masking.Options.SegmentationMethod.Watershed:
                return new WatershedMasker(image, options);
            case SelneNo.Masking.Options.SegmentationMethod.GraphCut:
                return new GraphCutMasker(image, options);
            default:
                throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312911419), options.Method));
        }

    }

    /// <summary>
    /// Deserializer from binary reader.
    /// </summary>
    /// <param name="image">Image for processing.</param>
    /// <param name="options">The options.</param>
    /// <param name="reader">Binary reader.</param>
    /// <returns>MaskingTask</returns>
    /// <exception cref="NotSupportedException"></exception>
    public static MaskingTask ReadMasker(
        SelneNo.RasterImage image,
        SelneNo.Masking.Options.MaskingOptions options,
        BinaryReader reader)
    {
        // The masker's type name is stored as a length-prefixed string. Only GraphCutMasker can be
        // restored, and it reads its own state from the reader positioned just after the name. Any
        // other name throws NotSupportedException after the name has been consumed.
        string methodName = reader.ReadString();
        if (methodName == typeof(GraphCutMasker).Name)
            return new GraphCutMasker(image, options, reader);
        throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312912241), methodName));
    }
}
