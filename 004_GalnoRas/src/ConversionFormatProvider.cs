/*
 * Conversion pipeline from presentation file types to PostScript and PCL. Conversions pairs every
 * presentation file type with those two targets as primary pairs. Each override yields its
 * processors lazily, each built from the current converter settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionFormatProvider : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair
        .CreatePrimaryPairs(FileType.GetAll<PresentationFileType>(), new FileType[] { PageDescriptionLanguageFileType.Ps,
            PageDescriptionLanguageFileType.Pcl });

    /// <summary>
    /// An iterator: each enumeration creates new processor instances, yields them in this order and
    /// calls GetConverterSettings again.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new MetadataCleaner();
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new CommentStripper();
    }

    protected override IEnumerable<IConvertProcessor> InitializeImageLoaders()
    {
        yield return new ConverterAdapter(GetConverterSettings());
        yield return new ConverterOptionsHolder(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }
}
