/// <summary>
/// Data record. GetDescription returns the title stored through SetTitle, and entries have a
/// matching getter and setter. Owner and metadata are exposed read-only, and nothing in this class
/// assigns them.
/// </summary>
internal sealed class DisplayRecord : RecordBase8
{
    private string title;
    private System.Collections.Generic.IList<ReaderOptions> entries;
    private FormatInfo owner;
    private ValueWrapper5 metadata;
    [System.Runtime.CompilerServices.SpecialName]
    public string GetDescription()
    {
        return title;
    }
    public void SetTitle(string value)
    {
        title = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public System.Collections.Generic.IList<ReaderOptions> GetEntries()
    {
        return entries;
    }
    public void SetEntries(System.Collections.Generic.IList<ReaderOptions> value)
    {
        entries = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public FormatInfo GetOwner()
    {
        return owner;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public ValueWrapper5 GetMetadata()
    {
        return metadata;
    }
}
