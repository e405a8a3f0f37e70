/*
 * Lists which source and target formats pair up and supplies three groups of processors to the
 * base pipeline. The pair list is built once, during type initialization. Sources are image types
 * minus ImageFileType.ExcludedSourceTypes, with EPS, SVG and CGM added. Targets are page
 * description language types minus ExcludedTargetTypes, and also minus SVG, PS and PCL.
 */
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Declares the supported image and page description language conversions.
/// </summary>
internal sealed class SupportedConversions : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(
        FileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedSourceTypes)
            .Concat(new FileType[]
            {
                PageDescriptionLanguageFileType.Eps,
                PageDescriptionLanguageFileType.Svg,
                PageDescriptionLanguageFileType.Cgm
            }),

        FileType.CreateExcludingEnumerable<PageDescriptionLanguageFileType>(
            PageDescriptionLanguageFileType.ExcludedTargetTypes
                .Concat(new FileType[]
                {
                    PageDescriptionLanguageFileType.Svg,
                    PageDescriptionLanguageFileType.Ps,
                    PageDescriptionLanguageFileType.Pcl
                })
                .ToArray()));

    /// <summary>
    /// These are lazy iterators: each enumeration creates new processors in the order shown, and
    /// each processor gets its own GetConverterSettings() call.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new ImageConverter2(GetConverterSettings());
        yield return new OcrRasterConverter(GetConverterSettings());
        yield return new VectorizationConverter(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        yield return new ConverterAdapter(GetConverterSettings());
        yield return new TrialPageRangeConverter(GetConverterSettings());
        yield return new DocumentPageTrimmer(GetConverterSettings());
    }

    /// <summary>
    /// Items come entirely from ItemSequence.ProduceItems.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }
}
