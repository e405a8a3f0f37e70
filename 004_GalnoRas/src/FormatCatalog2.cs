/*
 * Declares the file-type pairs this conversion pipeline supports and hands the base pipeline its
 * processor steps. GetSources and GetTargets are iterators and GetItems calls a factory, so each
 * enumeration builds new processor objects. All of them except TiffResolutionConverter receive
 * GetConverterSettings.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

internal sealed class FormatCatalog2 : ConversionPipeline3
{
    /// <summary>
    /// Built once per type. The first list holds image types minus
    /// ImageFileType.ExcludedSourceTypes, plus EPS, SVG and CGM. The second list holds image types
    /// minus ExcludedTargetTypes.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions =
        ConversionPair.CreatePrimaryPairs(
            FileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedSourceTypes).Concat(new FileType[]
            {
                PageDescriptionLanguageFileType.Eps,
                PageDescriptionLanguageFileType.Svg,
                PageDescriptionLanguageFileType.Cgm,
            }),
            FileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedTargetTypes)
            );

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new TiffResolutionConverter();
        yield return new DocumentPageTrimmer(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetSources()
    {
        yield return new ImageConversionHandler(GetConverterSettings());
        yield return new ImageConversionStep(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return PipelineFactory2.CreateSteps(GetConverterSettings());
    }
}
