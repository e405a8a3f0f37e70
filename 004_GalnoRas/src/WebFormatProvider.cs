/*
 * Pairs the Json type with the Htm and Html types. The pipeline has no items, one target, and
 * three processors yielded in a fixed order, each built from the current converter settings.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class WebFormatProvider : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.WebFileType.Json }, new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.WebFileType.Htm, GalnoRas.Conversion.FileTypes.WebFileType.Html });

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return Enumerable.Empty<IConvertProcessor>();
    }

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new QuavaLioptionsResolver(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConversionRouter(GetConverterSettings());
        yield return new ConverterSettingsHolder(GetConverterSettings());
    }
}
