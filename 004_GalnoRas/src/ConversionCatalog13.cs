/*
 * Builds GIS-to-spreadsheet conversion pairs from GIS types outside
 * GisFileType.ExcludedSourceTypes and spreadsheet types outside
 * SpreadsheetFileType.ExcludedTargetTypes. It also overrides three processor sequences of
 * ConversionPipeline3, each built from GetConverterSettings().
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionCatalog13 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(FileType.CreateExcludingEnumerable<GisFileType>(GisFileType.ExcludedSourceTypes), FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedTargetTypes));

    #region Overrides

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // Yields an empty sequence, so this override adds no processors.
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        yield return new ConverterContext(GetConverterSettings());
        // Each of these two processors gets its own GetConverterSettings() call.
        yield return new ConverterSettingsHolder2(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems() => ConverterPipelines.CreateConverters(GetConverterSettings());
    #endregion
}
