/*
 * Sets up conversion from every presentation file type to SVG and lists the processors that run,
 * in a fixed order.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionProvider : ConversionPipeline3
{
    /// <summary>
    /// Every type returned by FileType.GetAll&lt;PresentationFileType&gt;() is paired with the
    /// single SVG target.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.GetAll<PresentationFileType>(), new FileType[] { PageDescriptionLanguageFileType.Svg });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new MetadataCleaner();
        // Processors are built lazily on each enumeration, so the converter settings are read at
        // that time and not when the provider is created.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new CommentStripper();
        yield return new WatermarkConverter();
        yield return new ConverterContext(GetConverterSettings());
        yield return new PageDescriptionSizer();
    }

    protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        // Both remaining stages yield nothing and contribute no processors.
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
