/// <summary>
/// Sets up one conversion pipeline. It holds a static table of source-to-target file-type pairs and
/// three overrides that give the base ConversionPipeline3 its processors. Two of the overrides are
/// iterators, so every enumeration builds new processor instances, and each processor that takes
/// settings calls GetConverterSettings() itself.
/// </summary>
internal sealed class ConverterRegistry3 : ConversionPipeline3
{
    /// <summary>
    /// Sources are what CreateExcludingEnumerable builds from
    /// WordProcessingFileType.ExcludedSourceTypes, with Log and Sql appended. Targets come from the
    /// same call on SpreadsheetFileType.ExcludedTargetTypes.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(System.Linq.Enumerable.Concat<GalnoRas.Conversion.FileTypes.FileType>(GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable(GalnoRas.Conversion.FileTypes.WordProcessingFileType.ExcludedSourceTypes), new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.DatabaseFileType.Log, GalnoRas.Conversion.FileTypes.DatabaseFileType.Sql }), GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable(GalnoRas.Conversion.FileTypes.SpreadsheetFileType.ExcludedTargetTypes));

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new WordLoadPreparer();
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new CommentStripper();
        yield return new ConverterSettingsHolder2(GetConverterSettings());
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipelines.CreateConverters(GetConverterSettings());
    }
}
