/// <summary>
/// Defines a conversion pipeline from spreadsheet sources to e-book targets. Conversions pairs
/// every spreadsheet type except those excluded as sources with every e-book type except those
/// excluded as targets. The overrides supply processors lazily: five ordered target steps, one
/// e-book output step, and the common steps from ConverterPipeline3. Each enumeration creates fresh
/// processor instances that read the current converter settings.
/// </summary>
internal sealed class ParagraphSource : ConversionPipeline3
{
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.SpreadsheetFileType>(GalnoRas.Conversion.FileTypes.SpreadsheetFileType.ExcludedSourceTypes), GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.EBookFileType>(GalnoRas.Conversion.FileTypes.EBookFileType.ExcludedTargetTypes));

    /// <summary>
    /// Order matters: the sheet is converted and its page setup applied before pages are trimmed,
    /// comments stripped and the adapter runs.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new SpreadsheetConverter2();
        yield return new WorksheetPageSetupProcessor();
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new CommentStripper();
        yield return new ConverterAdapter(GetConverterSettings());
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetOutputSteps()
    {
        yield return new EBookConvertStep(GetConverterSettings());
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline3.EnumerateSteps(GetConverterSettings());
    }
}
