/*
 * Registers conversions from spreadsheet formats, minus the excluded source types, to the Ps and
 * Pcl targets. It also supplies the processors the inherited pipeline runs: three preprocessors, a
 * spreadsheet converter with a page setup step, and the item sequence.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionRegistry11 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedSourceTypes), new FileType[] { PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Pcl });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new SpreadsheetConverter2();

        yield return new WorksheetPageSetupProcessor();
    }

    protected override IEnumerable<IConvertProcessor> GetPreprocessors()
    {
        // Each settings-dependent preprocessor gets the result of its own GetConverterSettings
        // call.
        yield return new DocumentPageTrimmer(GetConverterSettings());

        yield return new CommentStripper();

        yield return new ConverterOptionsHolder(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }
}
