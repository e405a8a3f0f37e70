/*
 * Declares a conversion pipeline that pairs every spreadsheet source type not in the
 * excluded-source list with every word-processing target type not in the excluded-target list. It
 * hands its base class three processor sequences. Two of them are fixed, ordered lists, and the
 * third is built from the converter settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionPipeline : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(
            FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedSourceTypes),
            FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes)
        );

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new SpreadsheetConverter2();
        yield return new WorksheetPageSetupProcessor();
    }

    protected override IEnumerable<IConvertProcessor> GetPreparationSteps()
    {
        // These three preparation steps are yielded lazily in this order. GetConverterSettings is
        // called again for each step that needs it.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new CommentStripper();
        yield return new ConverterOptionsHolder(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        // The item stage is delegated wholly to ConverterPipeline2, built from the current
        // settings.
        IEnumerable<IConvertProcessor> pipeline = ConverterPipeline2.CreatePipeline(GetConverterSettings());
        return pipeline;
    }
}
