/*
 * Builds the primary conversion pairs from Epub, Mobi and Azw3 sources to
 * page-description-language targets, leaving out ExcludedTargetTypes as well as Svg, Ps and Pcl.
 * The pipeline it feeds declares no targets, runs a page trimmer and then a style rule, and takes
 * its items from ItemSequence.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

internal sealed class EbookConversionRules : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        new FileType[] { EBookFileType.Epub, EBookFileType.Mobi, EBookFileType.Azw3 },
        FileType.CreateExcludingEnumerable<PageDescriptionLanguageFileType>(
            PageDescriptionLanguageFileType.ExcludedTargetTypes
                .Concat<FileType>(new FileType[] { PageDescriptionLanguageFileType.Svg, PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Pcl })
                .ToArray()));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        // Both processors take their settings from GetConverterSettings, and the trimmer is
        // yielded before the style rule.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new StyleRule(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }
}
