/*
 * Mutable record pairing a class name, a reference id, an integer id and a source node. The
 * constructor sets all four, with no checks on any value.
 */
#pragma warning disable CS1591
internal sealed class TextEntry3
{
    private string className;
    private string referenceId;
    private int id;
    private SourceNode entity;

    public TextEntry3(string cl, string refId, int id, SourceNode en)
    {
        this.className = cl;
        this.referenceId = refId;
        this.id = id;
        this.entity = en;
    }

    /// <summary>
    /// Accessor names differ from the fields: the label is the class name, the description is the
    /// reference id, and the sort order is the id.
    /// </summary>
    public string GetLabel()
    {
        return this.className;
    }

    public void SetLabel(string cl)
    {
        this.className = cl;
    }

    public string GetDescription()
    {
        return this.referenceId;
    }

    public void SetDescription(string refId)
    {
        this.referenceId = refId;
    }

    public int GetSortOrder()
    {
        return this.id;
    }

    public void SetSortOrder(int id)
    {
        this.id = id;
    }

    public SourceNode GetSource()
    {
        return this.entity;
    }

    public void SetSource(SourceNode en)
    {
        this.entity = en;
    }
}
#pragma warning restore CS1591
