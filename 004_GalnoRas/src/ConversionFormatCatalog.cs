/*
 * Declares a conversion pipeline from word-processing types (minus their excluded source set) plus
 * database Log and Sql files to Ps and Pcl targets. It supplies one preparation processor, a
 * comment stripper followed by a page trimmer, and the shared item sequence.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionFormatCatalog : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair
        .CreatePrimaryPairs(FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedSourceTypes)
        .Concat(new FileType[] { DatabaseFileType.Log, DatabaseFileType.Sql }),
            new FileType[] { PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Pcl });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new WordLoadPreparer();
    }

    protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        yield return new CommentStripper();
        // The iterator body runs only when enumerated, so GetConverterSettings is read at that
        // point.
        yield return new DocumentPageTrimmer(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }
}
