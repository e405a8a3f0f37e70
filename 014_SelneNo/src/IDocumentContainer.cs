/// <summary>
/// Extends IContextHolder with reading and replacing item tables by name, plus a name list, a
/// lookup index and a style source.
/// </summary>
internal interface IDocumentContainer : IContextHolder
{
    ItemTable GetTable(string name);
    void SetTable(string name, ItemTable table);
    IStringList GetNames();
    ILookupIndex GetIndex();
    StyleSource GetStyleSource();
}
