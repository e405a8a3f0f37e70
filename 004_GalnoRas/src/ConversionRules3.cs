/*
 * Defines a conversion pipeline whose static Conversions pairs diagram types, minus
 * ExcludedSourceTypes, with spreadsheet types, minus ExcludedTargetTypes; it yields no targets,
 * two processors built from GetConverterSettings, and the converters that ConverterPipelines
 * creates.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionRules3 : ConversionPipeline3
{
    /// <summary>
    /// Excluded conversions
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions =
        ConversionPair.CreateSecondaryPairs(
            FileType.CreateExcludingEnumerable<DiagramFileType>(DiagramFileType.ExcludedSourceTypes),
            FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // Yields nothing, so enumerating the targets gives an empty sequence.
        yield break;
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
