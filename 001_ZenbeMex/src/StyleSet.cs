/// <summary>
/// Holds a title, an author, a settings object and arrays of headers, footers, tables and sections,
/// each behind a getter and setter that store references without validation. FindSection is the
/// only lookup and returns the first section whose id equals the one given.
/// </summary>
internal sealed class StyleSet : CloneableNode
{
    private HeaderInfo[] headers;
    private HeaderInfo[] footers;
    private NameIndexHolder[] tables;
    private string title;
    private string author;
    private FirstResult settings;
    private SectionEntry[] sections;

    public StyleSet()
    {
    }

    internal string GetTitle()
    {
        return title;
    }

    internal void SetTitle(string value)
    {
        title = value;
    }

    internal string GetAuthor()
    {
        return author;
    }

    internal void SetAuthor(string value)
    {
        author = value;
    }

    internal FirstResult GetSettings()
    {
        return settings;
    }

    internal void SetSettings(FirstResult value)
    {
        settings = value;
    }

    internal SectionEntry[] GetSections()
    {
        return sections;
    }

    internal void SetSections(SectionEntry[] value)
    {
        sections = value;
    }

    internal NameIndexHolder[] GetTables()
    {
        return tables;
    }

    internal void SetTables(NameIndexHolder[] value)
    {
        tables = value;
    }

    internal HeaderInfo[] GetHeaders()
    {
        return headers;
    }

    internal void SetHeaders(HeaderInfo[] value)
    {
        headers = value;
    }

    internal HeaderInfo[] GetFooters()
    {
        return footers;
    }

    internal void SetFooters(HeaderInfo[] value)
    {
        footers = value;
    }

    public SectionEntry FindSection(string id)
    {
        // Ids that TextUtilities.HasContent rejects return null before sections is touched.
        if (!TextUtilities.HasContent(id))
        {
            return null;
        }

        // sections must be set before a search with content, since foreach over a null array
        // throws NullReferenceException; no match gives null.
        foreach (SectionEntry section in sections)
        {
            // String == compares ordinally and case-sensitively, so "Intro" does not match
            // "intro".
            if (section.GetId() == id)
            {
                return section;
            }
        }

        return null;
    }
}
