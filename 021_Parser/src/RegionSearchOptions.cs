/*
 * Search settings for a bounded region. The constructor passes the rectangle and confidence level
 * to PlacedBounds and stores the query, four matching flags and an OCR options builder through
 * private setters. Because only the getters are public, the values are fixed once constructed.
 * None are checked, so a null query or scope is stored as given.
 */
using GalnoRas.Parser.Data;

internal sealed class RegionSearchOptions : PlacedBounds
{
    private string _query;
    private bool _ignoreCase;
    private bool _wholeWord;
    private bool _multiline;
    private bool _recursive;
    private OcrOptionsBuilder _scope;

    /// <summary>
    /// The setters run after the base constructor, so the bounds and confidence level are already
    /// set.
    /// </summary>
    public RegionSearchOptions(string query, bool ignoreCase, bool wholeWord, bool multiline, bool recursive, OcrOptionsBuilder scope, Rectangle bound, double confidencelevel)
        : base(bound, confidencelevel)
    {
        SetQuery(query);
        SetIgnoreCase(ignoreCase);
        SetWholeWord(wholeWord);
        SetMultiline(multiline);
        SetRecursive(recursive);
        SetScope(scope);
    }

    public string GetQuery()
    {
        return _query;
    }
    private void SetQuery(string value)
    {
        _query = value;
    }

    public bool GetIgnoreCase()
    {
        return _ignoreCase;
    }
    private void SetIgnoreCase(bool value)
    {
        _ignoreCase = value;
    }

    public bool GetWholeWord()
    {
        return _wholeWord;
    }
    private void SetWholeWord(bool value)
    {
        _wholeWord = value;
    }

    public bool GetMultiline()
    {
        return _multiline;
    }
    private void SetMultiline(bool value)
    {
        _multiline = value;
    }

    public bool GetRecursive()
    {
        return _recursive;
    }
    private void SetRecursive(bool value)
    {
        _recursive = value;
    }

    public OcrOptionsBuilder GetScope()
    {
        return _scope;
    }
    private void SetScope(OcrOptionsBuilder value)
    {
        _scope = value;
    }
}
