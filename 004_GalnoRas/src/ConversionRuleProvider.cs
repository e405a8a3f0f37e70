/*
 * Declares the conversion pairs from GIS file types, minus their excluded source types, to
 * presentation file types, minus their excluded target types. It feeds the base pipeline three
 * processor groups: no targets, two converters, and items from ConversionBuilder, each built from
 * GetConverterSettings().
 */
using System.Collections.Generic;

internal sealed class ConversionRuleProvider : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.GisFileType>(GalnoRas.Conversion.FileTypes.GisFileType.ExcludedSourceTypes), GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.PresentationFileType>(GalnoRas.Conversion.FileTypes.PresentationFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // Empty iterator: this pipeline contributes no target processors.
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetConverters()
    {
        yield return new ConverterContext(this.GetConverterSettings());
        yield return new ConverterSettingsHolder3(this.GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems() => ConversionBuilder.CreateProcessors(this.GetConverterSettings());
}
