/*
 * Declares which source types can be converted into PostScript and PCL, and supplies the
 * converters and processors the base pipeline uses for them. The overrides hand back lazy
 * sequences, so each object is created only when the base class enumerates it.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Source file types that supported by PageDescriptionLanguage file type.
/// </summary>
internal sealed class SupportedFormatCatalog : ConversionPipeline3
{
    /// <summary>
    /// Source conversions of PageDescriptionLanguageFileType.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions =
        ConversionPair.CreateSecondaryPairs(FileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedSourceTypes).Concat(new FileType[] { PageDescriptionLanguageFileType.Eps, PageDescriptionLanguageFileType.Svg, PageDescriptionLanguageFileType.Cgm }), new FileType[] { PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Pcl });

    /// <inheritdoc />
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // Targets are yielded in this order, and each one gets the result of a separate
        // GetConverterSettings call.
        yield return new ImageConverter2(GetConverterSettings());
        yield return new OcrRasterConverter(GetConverterSettings());
        yield return new VectorizationConverter(GetConverterSettings());
    }

    /// <inheritdoc />
    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        // Processors come back in a fixed order: options first, then the trial page range, then
        // trimming.
        yield return new ConverterOptionsHolder(GetConverterSettings());
        yield return new TrialPageRangeConverter(GetConverterSettings());
        yield return new DocumentPageTrimmer(GetConverterSettings());
    }

    /// <inheritdoc />
    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        // Items are not built here but taken from ItemSequence.
        return ItemSequence.ProduceItems();
    }
}
