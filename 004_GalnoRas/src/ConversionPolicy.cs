/*
 * Configures a conversion pipeline: which source and target types it converts between, and which
 * processors it runs, with every settings-based processor built from GetConverterSettings().
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionPolicy : ConversionPipeline3
{
    /// <summary>
    /// Computed once: PDF types minus their excluded sources are paired with spreadsheet types
    /// minus their excluded targets.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(
        FileType.CreateExcludingEnumerable<PdfFileType>(PdfFileType.ExcludedSourceTypes),
        FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedTargetTypes)
        );

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new PdfConversionPreprocessor();
    }

    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterSettingsHolder2(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipelines.CreateConverters(GetConverterSettings());
    }
}
