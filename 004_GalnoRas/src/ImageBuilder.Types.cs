/*
 * Declares which conversions this pipeline offers and what it runs for them. Spreadsheet sources,
 * minus their excluded source types, are paired with page-description-language targets, minus the
 * excluded target types and also SVG, PS and PCL. The overrides lazily yield the target
 * processors, the processing steps and the item sequence that the base pipeline consumes.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

internal sealed class ImageBuilder : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedSourceTypes),
        FileType.CreateExcludingEnumerable<PageDescriptionLanguageFileType>(
            Enumerable.Concat<FileType>(
                PageDescriptionLanguageFileType.ExcludedTargetTypes,
                new FileType[]
                {
                    PageDescriptionLanguageFileType.Svg,
                    PageDescriptionLanguageFileType.Ps,
                    PageDescriptionLanguageFileType.Pcl
                }).ToArray()));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new SpreadsheetConverter2();
        yield return new WorksheetPageSetupProcessor();
    }

    protected override IEnumerable<IConvertProcessor> GetSteps()
    {
        // GetConverterSettings is called once per step, so the trimmer and the PDL step each get
        // the result of their own call.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new CommentStripper();
        yield return new PdlConversionStep(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }
}
