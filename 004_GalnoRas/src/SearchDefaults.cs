using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using GalnoRas.Search.Results;

/// <summary>
/// Empty values class
/// </summary>
internal static class SearchDefaults
{
    /// <summary>
    /// Each field is a single instance shared by every caller that uses the default. readonly stops
    /// reassignment, not changes to the object.
    /// </summary>
    public static readonly Cancellation DefaultCancellation = new Cancellation();
    public static readonly IndexingOptions DefaultIndexingOptions = new IndexingOptions();
    public static readonly TextOptions DefaultTextOptions = new TextOptions();
    public static readonly UpdateOptions DefaultUpdateOptions = new UpdateOptions();
    public static readonly MergeOptions DefaultMergeOptions = new MergeOptions();
    public static readonly SearchOptions DefaultSearchOptions = new SearchOptions();
    public static readonly HighlightOptions DefaultHighlightOptions = new HighlightOptions();
    public static readonly ImageSearchOptions DefaultImageSearchOptions = new ImageSearchOptions();
    /// <summary>
    /// Zero-length arrays shared so empty results allocate nothing.
    /// </summary>
    public static readonly string[] EmptyStrings = new string[0];
    public static readonly Document[] EmptyDocuments = new Document[0];
    public static readonly FoundImageFrame[] EmptyImageFrames = new FoundImageFrame[0];
}
