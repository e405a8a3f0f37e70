/*
 * Sets up a conversion pipeline. Its supported pairs come from CreateSecondaryPairs, given every
 * presentation file type and the spreadsheet file types not listed in
 * SpreadsheetFileType.ExcludedTargetTypes. It also yields the processors the base pipeline runs.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ItemProvider : ConversionPipeline3
{
    /// <summary>
    /// The 'new' modifier hides the base class's Conversions field, so code that reads it through
    /// the base type sees the base value, not this one.
    /// </summary>
    public new static readonly IEnumerable<ConversionPair> Conversions =
        ConversionPair.CreateSecondaryPairs(FileType.GetAll<PresentationFileType>(), FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new MetadataCleaner();
    }

    protected override IEnumerable<IConvertProcessor> GetExtraItems()
    {
        // These are yielded lazily, so each processor is constructed only when a caller enumerates
        // this far.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new CommentStripper();
        yield return new ConverterSettingsHolder2(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipelines.CreateConverters(GetConverterSettings());
    }
}
