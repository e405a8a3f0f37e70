/*
 * Supplies the conversion pairs from GIS source types to word-processing target types, leaving out
 * each side's excluded types. It also supplies the three pipeline stages, each built from the same
 * converter settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionProvider9 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(FileType.CreateExcludingEnumerable<GisFileType>(GisFileType.ExcludedSourceTypes), FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new ConverterContext(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        yield return new ConverterOptionsHolder(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        // Unlike the other two stages, this one returns the sequence the factory builds instead of
        // yielding a single processor.
        return ConverterPipeline2.CreatePipeline(GetConverterSettings());
    }
}
