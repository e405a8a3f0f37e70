/*
 * Supplies a ConversionPipeline3 with its processors: no targets, a ConverterContext and a
 * ConverterAdapter, and the steps from ConverterPipeline.CreateSteps, each built from
 * GetConverterSettings. Conversions pairs, through CreateSecondaryPairs, the GisFileType set less
 * its ExcludedSourceTypes with the PdfFileType set less its ExcludedTargetTypes.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using ZenbeMex;

#nullable enable
internal sealed class ConversionRuleProvider3 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.GisFileType>(GalnoRas.Conversion.FileTypes.GisFileType.ExcludedSourceTypes), FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.PdfFileType>(GalnoRas.Conversion.FileTypes.PdfFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // Yields an empty sequence rather than null.
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetConverters()
    {
        yield return new ConverterContext(GetConverterSettings());
        yield return new ConverterAdapter(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        IEnumerable<IConvertProcessor> converters_ = ConverterPipeline.CreateSteps(GetConverterSettings());

        return converters_;
    }
}
