/*
 * Defines the conversion pipeline for web source files. It lists the supported source-to-target
 * pairs and supplies the target, post-processor and item sequences that the base pipeline asks
 * for.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// A resource handler for web source files.
/// </summary>
internal sealed class FormatCatalog5 : ConversionPipeline3
{
    /// <summary>
    /// Sources are CHM, HTM, HTML, MHTML and MHT. Targets are the page description language types,
    /// leaving out the shared excluded types plus SVG, PS and PCL.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(new FileType[] { WebFileType.Chm, WebFileType.Htm, WebFileType.Html,
        WebFileType.Mhtml, WebFileType.Mht },
        FileType.CreateExcludingEnumerable<PageDescriptionLanguageFileType>(PageDescriptionLanguageFileType.ExcludedTargetTypes
            .Concat(new FileType[] { PageDescriptionLanguageFileType.Svg, PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Pcl })
            .ToArray()));

    /// <summary>
    /// HtmlPostProcessor is yielded ahead of the converter adapter, and each enumeration builds
    /// fresh processors.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new HtmlPostProcessor();
        yield return new ConverterAdapter(this.GetConverterSettings());
    }

    /// <summary>
    /// Page trimming is yielded before page numbering.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetPostProcessors()
    {
        yield return new DocumentPageTrimmer(this.GetConverterSettings());
        yield return new PageNumberingConverter();
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }
}
