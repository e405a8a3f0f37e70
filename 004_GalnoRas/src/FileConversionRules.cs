/*
 * Builds a conversion pipeline whose secondary pairs come from image types minus their excluded
 * source types and e-book types minus their excluded target types. The three target converters,
 * the two post-processors and the step list each receive settings from their own
 * GetConverterSettings call.
 */
using System.Collections.Generic;

/// <summary>
/// Conversion rules with image and e-book sub-conversions.
/// </summary>
internal sealed class FileConversionRules : ConversionPipeline3
{
    /// <summary>
    /// Sub-conversions.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(
        GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.ImageFileType>(GalnoRas.Conversion.FileTypes.ImageFileType.ExcludedSourceTypes),
        GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.EBookFileType>(GalnoRas.Conversion.FileTypes.EBookFileType.ExcludedTargetTypes));

    /// <inheritdoc/>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // Converters are yielded lazily, in the order image, OCR, vectorization, each built with
        // its own GetConverterSettings call.
        yield return new ImageConverter2(GetConverterSettings());
        yield return new OcrRasterConverter(GetConverterSettings());
        yield return new VectorizationConverter(GetConverterSettings());
    }

    /// <inheritdoc/>
    protected override IEnumerable<IConvertProcessor> GetPostProcessors()
    {
        // The e-book step is yielded before the page trimmer.
        yield return new EBookConvertStep(GetConverterSettings());
        yield return new DocumentPageTrimmer(GetConverterSettings());
    }

    /// <inheritdoc/>
    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline3.EnumerateSteps(GetConverterSettings());
    }
}
