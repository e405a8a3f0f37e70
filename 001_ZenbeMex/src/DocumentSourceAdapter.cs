/// <summary>
/// Provides the text of a node range as a source.
/// </summary>
internal class DocumentSourceAdapter : SourceProviderInterface
{
    private readonly NodeRange range;

    FieldValueBase SourceProviderInterface.anzb()
    {
        // Text is extracted anew on each call, so later changes to the range are reflected.
        return new CursorWrapper(TextExtractor.ExtractText(range, true));
    }

    NodeRange SourceProviderInterface.anzc()
    {
        return range;
    }

    internal DocumentSourceAdapter(NodeRange currentRange)
    {
        range = currentRange;
    }

}
