/*
 * Immutable holder of extraction options, whose getter names differ from its fields: GetLimit
 * returns the first record, GetMaxDepth the result count, GetLabel the text filter, and IsActive
 * the attachments flag.
 */
using System;

/// <summary>
/// Settings used when text is extracted
/// </summary>
internal sealed partial class ParserSettings2
{
    private readonly int? _firstRecord;
    private readonly int _maxResults;
    private readonly string _textFilter;
    private readonly Boolean _includeAttachments;

    /// <summary>
    /// Initializes a new instance of the <see cref="ParserSettings2"/> class.
    /// </summary>
    public ParserSettings2(int? firstRecord, int? maxResults, string textFilter, bool includeAttachments)
    {
        _firstRecord = firstRecord;
        // A null result count falls back to 2, the same value Default passes explicitly.
        _maxResults = maxResults.HasValue ? maxResults.Value : 2;
        _textFilter = textFilter;
        _includeAttachments = includeAttachments;
    }

    public static readonly ParserSettings2 Empty = new ParserSettings2();
    public static readonly ParserSettings2 Default = new ParserSettings2(null, 2, null, true);

    public int? GetLimit()
    {
        return _firstRecord;
    }

    public int GetMaxDepth() { return _maxResults; }

    public string GetLabel() { return _textFilter; }

    /// <summary>
    /// TextFormatter skips its outer tag when this is true, and maps GetLabel to a tag only when it
    /// is false.
    /// </summary>
    public Boolean IsActive() { return _includeAttachments; }
}
