/*
 * Declares the conversions this pipeline handles by pairing every note file type with the Ps and
 * Pcl page description targets. It also builds the pipeline's stages: no targets, three processors
 * that each receive their own GetConverterSettings() result, and items taken from ItemSequence.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Conversion of note documents to page description languages.
/// </summary>
internal sealed class FileConversionProvider : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        FileType.GetAll<NoteFileType>(),
        new FileType[] { PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Pcl });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // yield break makes this an iterator that hands back an empty sequence, not null.
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterAdapter(GetConverterSettings());
        yield return new ConverterOptionsHolder(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }
}
