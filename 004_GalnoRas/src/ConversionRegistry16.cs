/*
 * Declares conversion pairs built from all CAD file types and the spreadsheet types outside
 * SpreadsheetFileType.ExcludedTargetTypes. It supplies the base pipeline with an empty target
 * list, two processors and the converters, and each of these is built from GetConverterSettings().
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionRegistry16 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(
        FileType.GetAll<CadFileType>(), 
        FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedTargetTypes)
    );

    protected override IEnumerable<IConvertProcessor> GetTargets() => Enumerable.Empty<IConvertProcessor>();

    /// <summary>
    /// Processors are yielded lazily, so each one is constructed only when the sequence is
    /// enumerated.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        yield return new ConverterSettingsHolder2(GetConverterSettings());
        yield return new DocumentPageTrimmer(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipelines.CreateConverters(GetConverterSettings());
    }
}
