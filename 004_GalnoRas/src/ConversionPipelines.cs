/*
 * Builds the PDF-to-image conversion pairs once and gives the base pipeline three groups of
 * processors. Each group comes from an overridden iterator method.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionPipelines : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions;

    static ConversionPipelines()
    {
        // The pairs combine every PDF type except those in ExcludedSourceTypes with every image
        // type except those in ExcludedTargetTypes. The static constructor computes them once for
        // the whole type.
        Conversions = ConversionPair.CreatePrimaryPairs(
            FileType.CreateExcludingEnumerable<PdfFileType>(PdfFileType.ExcludedSourceTypes),
            FileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedTargetTypes));
    }

    /// <summary>
    /// Each enumeration runs the iterator again, so it creates new processor instances in the order
    /// written here.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new TiffResolutionConverter();
        yield return new PdfConversionPreprocessor();
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new WatermarkConverter2();
    }

    protected override IEnumerable<IConvertProcessor> GetConverters()
    {
        yield return new ImageConversionStep(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield return new InputStep();
        yield return new ConversionHandlerRouter();
        yield return new PageRotationConverter();
        yield return new TrialPageRangeConverter(GetConverterSettings());
        yield return new FinalizeStep();
    }
}
