/// <summary>
/// Collection of metadata sources that can be reached by a uint index or looked up by name, plus a
/// visibility switch. Because the index and count use uint, a negative index cannot be passed.
/// </summary>
internal interface ICellGrid
{
    void SetVisible(bool visible);
    uint GetCount();
    IMetadataSource this[uint index] { get; }
    IMetadataSource Lookup(string name);
}
