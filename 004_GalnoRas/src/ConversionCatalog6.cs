/*
 * Declares which source formats map to which PDF target types, and supplies the processors a base
 * conversion pipeline uses for them. The sources are image types minus an excluded set, plus EPS,
 * SVG and CGM. The processors are one image converter as the target, a fixed sequence of five
 * post-processors, and steps built by ConverterPipeline.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

/// <summary>Provides the supported image conversions and the processors used to perform them.</summary>
internal sealed class ConversionCatalog6 : ConversionPipeline3
{
    #region Constants

    /// <summary>Collection containing supported conversions sources and targets.</summary>
    public static readonly IEnumerable<ConversionPair> Conversions =
        ConversionPair.CreateSecondaryPairs(
            FileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedSourceTypes)
                .Concat(new FileType[]
                {
                    PageDescriptionLanguageFileType.Eps, PageDescriptionLanguageFileType.Svg,
                    PageDescriptionLanguageFileType.Cgm
                }),
            FileType.CreateExcludingEnumerable<PdfFileType>(PdfFileType.ExcludedTargetTypes));
    #endregion

    #region Methods

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new ImageConverter2(GetConverterSettings());
    }

    /// <summary>
    /// This is an iterator, so each enumeration builds fresh processors and calls
    /// GetConverterSettings once per processor. Callers receive the processors in the order they
    /// are yielded.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetPostProcessors()
    {
        yield return new OcrRasterConverter(GetConverterSettings());
        yield return new VectorizationConverter(GetConverterSettings());
        yield return new ConverterAdapter(GetConverterSettings());
        yield return new TrialPageRangeConverter(GetConverterSettings());
        yield return new DocumentPageTrimmer(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        // GetItems is not an iterator, so the settings are read as soon as it is called and passed
        // once to the step factory.
        return ConverterPipeline.CreateSteps(GetConverterSettings());
    }

    #endregion
}
