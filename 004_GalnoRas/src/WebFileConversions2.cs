/*
 * Declares conversions from five web formats (CHM, HTM, HTML, MHTML, MHT) to target types built
 * from PresentationFileType minus its excluded target types. It also supplies the processors that
 * run these conversions, each built from a fresh GetConverterSettings call.
 */
using System.Collections.Generic;

internal sealed class WebFileConversions2 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(new List<GalnoRas.Conversion.FileTypes.FileType>
    {
        GalnoRas.Conversion.FileTypes.WebFileType.Chm,
        GalnoRas.Conversion.FileTypes.WebFileType.Htm,
        GalnoRas.Conversion.FileTypes.WebFileType.Html,
        GalnoRas.Conversion.FileTypes.WebFileType.Mhtml,
        GalnoRas.Conversion.FileTypes.WebFileType.Mht
    }, GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.PresentationFileType>(GalnoRas.Conversion.FileTypes.PresentationFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new HtmlPostProcessor();
    }

    /// <summary>
    /// The iterator runs lazily: processors are created only when enumerated, always in this order,
    /// and each enumeration makes new instances.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        yield return new ConverterOptionsHolder(GetConverterSettings());
        yield return new ConverterSettingsHolder4(GetConverterSettings());
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterSettingsHolder3(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConversionBuilder.Build(GetConverterSettings());
    }
}
