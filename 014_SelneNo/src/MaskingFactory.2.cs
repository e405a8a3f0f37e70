/*
 * Turns masking options into a concrete masking operation. Create rejects null options or
 * arguments. It sends the Manual method to ManualMaskingProcessor only when the arguments are
 * ManualMaskingArgs, and sends KMeans, FuzzyCMeans, Watershed and GraphCut to their classes only
 * when the arguments are AutoMaskingArgs. Read restores an operation from a stream by the type
 * name written first, and it recognises only GraphCutMasker.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.Masking.Options;

internal static class MaskingFactory
{
    public static MaskingOperationBase Create(RasterImage image, MaskingOptions options)
    {
        if (options == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522790755));
        }

        if (options.Args == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522790734));
        }

        if (options.Method == SegmentationMethod.Manual)
        {
            if (options.Args is ManualMaskingArgs)
            {
                return new ManualMaskingProcessor(image, options);
            }

            throw new ArgumentException(StringTable.GetString(1522790679));
        }

        // A non-manual method with any other argument type ends in the ArgumentException below. An
        // AutoMaskingArgs paired with a method outside the four listed throws
        // NotSupportedException instead.
        if (options.Args is AutoMaskingArgs)
        {
            switch (options.Method)
            {
                case SegmentationMethod.KMeans:
                    return new KMeansColorQuantizer(image, options);
                case SegmentationMethod.FuzzyCMeans:
                    return new ColorWeightMasking(image, options);
                case SegmentationMethod.Watershed:
                    return new RegionGrowingMasker(image, options);
                case SegmentationMethod.GraphCut:
                    return new GraphCutMasker(image, options);
                default:
                    throw new NotSupportedException(string.Format(StringTable.GetString(1522790800), options.Method));
            }
        }

        throw new ArgumentException(StringTable.GetString(1522790469));
    }

    public static MaskingOperationBase Read(RasterImage image, MaskingOptions options, BinaryReader reader)
    {
        string typeName = reader.ReadString();
        if (typeName == typeof(GraphCutMasker).Name)
        {
            return new GraphCutMasker(image, options, reader);
        }

        throw new NotSupportedException(string.Format(StringTable.GetString(1522790618), typeName));
    }
}
