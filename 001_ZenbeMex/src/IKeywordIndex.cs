/*
 * Returns keyword and tag collections for given text and a default for each, and holds a text
 * buffer source that can be set.
 */
using System.Collections.ObjectModel;

internal interface IKeywordIndex
{
    Collection<string> GetKeywords(string text);

    Collection<string> GetTags(string text);

    string GetDefaultKeyword();

    string GetDefaultTag();

    ITextBuffer GetSource();

    void SetSource(ITextBuffer source);
}
