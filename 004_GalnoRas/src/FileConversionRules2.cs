/*
 * Declares a conversion pipeline whose Conversions pair every GisFileType source type outside
 * GisFileType.ExcludedSourceTypes with every EBookFileType target type outside
 * EBookFileType.ExcludedTargetTypes. The overrides give the base ConversionPipeline3 its
 * processors: two target processors, one EBookConvertStep, and the steps listed by
 * ConverterPipeline3. Each processor is built from GetConverterSettings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class FileConversionRules2 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(FileType.CreateExcludingEnumerable<GisFileType>(GisFileType.ExcludedSourceTypes), FileType.CreateExcludingEnumerable<EBookFileType>(EBookFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new ConverterContext(this.GetConverterSettings());

        yield return new ConverterAdapter(this.GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetSteps()
    {
        yield return new EBookConvertStep(this.GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline3.EnumerateSteps(this.GetConverterSettings());
    }
}
