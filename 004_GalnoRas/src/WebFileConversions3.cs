/*
 * Declares which web formats convert into which (CHM, HTM, HTML, MHTML and MHT into the four
 * non-CHM types) and supplies the pipeline's processors. Sources, steps and targets each build on
 * the same converter settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class WebFileConversions3 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(new FileType[] {
        WebFileType.Chm,
        WebFileType.Htm,
        WebFileType.Html,
        WebFileType.Mhtml,
        WebFileType.Mht
    }, new FileType[] {
        WebFileType.Htm,
        WebFileType.Html,
        WebFileType.Mhtml,
        WebFileType.Mht
    });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // Two targets are produced: an HTML post-processor and a converter built with the current
        // settings.
        yield return new HtmlPostProcessor();
        yield return new WebConvertProcessor(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetSources()
    {
        yield return new ConverterSettingsHolder(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterSteps.GetConverterSteps(GetConverterSettings());
    }
}
