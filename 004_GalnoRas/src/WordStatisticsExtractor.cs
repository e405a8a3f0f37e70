/*
 * Reads word-processing counts from the document's built-in properties. It either copies them into
 * a package and a statistics object after refreshing layout and word count, or builds a new
 * DocumentStatistics from them as they stand.
 */
using GalnoRas.Metadata.Formats.Document;

internal sealed class WordStatisticsExtractor : DocumentStatisticsProvider2
{
    private readonly DocumentContext context;

    internal WordStatisticsExtractor(DocumentContext documentContext)
    {
        context = documentContext;
    }

    internal void ExportProperties(WordProcessingPackage package, DocumentStatistics statistics)
    {
        // Both refreshes run before the properties are read, so whatever they update is in place
        // before copying.
        context.UpdatePageLayout();
        context.UpdateWordCount();

        var builtInDocProps = context.GetDocument().BuiltInDocumentProperties;

        // Either target may be null and is then skipped; the package gets six counts, the
        // statistics object three.
        if (package != null)
        {
            package.SetValue("Words", builtInDocProps.Words);
            package.SetValue("Characters", builtInDocProps.Characters);
            package.SetValue("CharactersWithSpaces", builtInDocProps.CharactersWithSpaces);
            package.SetValue("Paragraphs", builtInDocProps.Paragraphs);
            package.SetValue("Pages", builtInDocProps.Pages);
            package.SetValue("Lines", builtInDocProps.Lines);
        }

        if (statistics != null)
        {
            statistics.SetValue("PageCount", builtInDocProps.Pages);
            statistics.SetValue("WordCount", builtInDocProps.Words);
            statistics.SetValue("CharacterCount", builtInDocProps.Characters);
        }
    }

    protected override DocumentStatistics ComputeStatistics()
    {
        // No refresh happens here, so the counts are whatever the properties hold when this runs.
        var builtInDocProps = context.GetDocument().BuiltInDocumentProperties;

        var statistics = new DocumentStatistics();
        statistics.SetCharacterCount(builtInDocProps.Characters);
        statistics.SetPageCount(builtInDocProps.Pages);
        statistics.SetWordCount(builtInDocProps.Words);

        return statistics;
    }
}
