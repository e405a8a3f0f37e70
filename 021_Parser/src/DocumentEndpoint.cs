/*
 * Builds request paths from resource format strings and passes them to XmlApiClient to read one
 * item, search a list, post export entries and read them back. The user id is looked up once in
 * the constructor and is the first format argument of every request. Search turns the term list
 * into one string and may replace the plain name with a shortened full name before formatting.
 */
using System;
using System.Collections.Generic;

internal sealed partial class DocumentEndpoint
{
    private readonly XmlApiClient _client;
    private readonly string _userId;

    public DocumentEndpoint(XmlApiClient client)
    {
        _client = client;
        // Resolved once at construction, so every later request from this instance uses this id.
        _userId = client.GetUserInfo().fda();
    }

    public FileMetadata GetPageInfo(long id)
    {
        return _client.FetchItem(string.Format(ResourceStrings.azv(844088265), _userId, id));
    }

    public ISessionSource SearchDocuments(string name, List<string> terms, int? from, int? count, string fullName, string order)
    {
        // A null term list gives an empty string.
        string joinedTerms = JoinTerms(terms);
        // A full name longer than 32 characters replaces name with its first part; otherwise the
        // caller's name is kept, so a 40-character full name gives its first 8 characters.
        string trimmedName = TrimSignature(fullName);
        if (trimmedName == null)
        {
            trimmedName = name;
        }
        name = trimmedName;
        // Argument order is user id, name, joined terms, from, count, untrimmed full name, order;
        // null from or count format as empty text.
        return _client.FetchList(string.Format(ResourceStrings.azv(844088294), new object[] { _userId, name, joinedTerms, from, count, fullName, order }));
    }

    private string JoinTerms(List<string> terms)
    {
        TermAccumulator accumulator = new TermAccumulator();
        accumulator.joined = string.Empty;
        if (terms != null)
        {
            // cnl is called once per term in list order and builds up accumulator.joined.
            terms.ForEach(new Action<string>(accumulator.cnl));
        }
        return accumulator.joined;
    }

    private string TrimSignature(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return null;
        }

        // Removes the last 32 characters; a value of 32 characters or fewer yields null.
        int length = value.Length - 32;
        if (length <= 0)
        {
            return null;
        }

        return value.Substring(0, length);
    }

    public void RequestPageInfo(long id, ExportEntryList entries)
    {
        // Uses the same path format as FetchPageData, so it posts entries to the path that
        // FetchPageData reads.
        _client.PostBody(string.Format(ResourceStrings.azv(844087883), _userId, id), entries);
    }

    public ExportEntryList FetchPageData(long id)
    {
        return _client.FetchCollection(string.Format(ResourceStrings.azv(844087883), _userId, id));
    }

    private sealed partial class TermAccumulator
    {
        public string joined;
    }
}
