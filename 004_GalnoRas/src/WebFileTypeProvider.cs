/*
 * Declares conversions from five web formats (CHM, HTM, HTML, MHTML, MHT) to SVG and supplies this
 * pipeline's stages: an HTML post-processor as the target, four processors for options, page
 * trimming, watermarks and margins, and no items.
 */
using System.Collections.Generic;

using GalnoRas.Conversion.FileTypes;

internal sealed class WebFileTypeProvider : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(new FileType[] { WebFileType.Chm, WebFileType.Htm, WebFileType.Html, WebFileType.Mhtml, WebFileType.Mht }, new FileType[] { PageDescriptionLanguageFileType.Svg });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new HtmlPostProcessor();
    }

    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        yield return new ConverterOptionsHolder(GetConverterSettings());
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new WatermarkApplier();
        yield return new PageMarginApplier();
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        // yield break returns an empty sequence, not null.
        yield break;
    }
}
