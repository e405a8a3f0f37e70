/*
 * Carries a search as either plain text or a SearchQuery; each constructor leaves the other one
 * null. It serializes with a leading bool that says which one follows.
 */
using System.IO;
using GalnoRas.Search;

internal sealed class SearchInput
{
    private readonly string text;

    private readonly SearchQuery query;

    public SearchInput(SearchQuery query)
    {
        this.text = null;
        this.query = query;
    }

    public SearchInput(string text)
    {
        this.text = text;
        this.query = null;
    }

    public static SearchInput FromStream(Stream stream)
    {
        // Reads the flag written by Write: true means a query follows, false means a string.
        SearchInput result = (BinarySerializer.ReadBool(stream) ? new SearchInput(SearchQuery.ReadQuery(stream)) : new SearchInput(BinarySerializer.ReadString(stream)));
        return result;
    }

    public bool HasQuery()
    {
        return this.query != null;
    }

    public string GetText()
    {
        return this.text;
    }

    public SearchQuery GetQuery()
    {
        return this.query;
    }

    public void Write(Stream stream)
    {
        BinarySerializer.Write(this.HasQuery(), stream);
        if (this.HasQuery())
        {
            this.query.WriteTo(stream);
        }
        else
        {
            BinarySerializer.Write(this.text, stream);
        }
    }

    public override string ToString()
    {
        // A query takes precedence; for text input the raw text is returned.
        string result = ((this.query != null) ? this.query.ToString() : this.text);
        return result;
    }
}
