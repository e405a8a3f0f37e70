/*
 * Declares secondary conversions from GIS file types, minus their excluded source types, to
 * page-description-language types, minus their excluded targets and also Svg, Ps and Pcl. It
 * supplies the pipeline base with no targets, two converters and the items produced by
 * ItemSequence.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionProvider2 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(
        FileType.CreateExcludingEnumerable<GisFileType>(GisFileType.ExcludedSourceTypes),
        FileType.CreateExcludingEnumerable<PageDescriptionLanguageFileType>(PageDescriptionLanguageFileType.ExcludedTargetTypes.Concat(new FileType[]{PageDescriptionLanguageFileType.Svg, PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Pcl}).ToArray()));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetConverters()
    {
        // GetConverterSettings is called separately for each of the two converters.
        yield return new ConverterContext(GetConverterSettings());
        yield return new ConverterAdapter(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }
}
