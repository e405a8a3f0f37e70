/// <summary>
/// Immutable record of a name, an alias and a component count. Five shared private instances cover
/// counts 1, 3, 4, 1 and 0, with their names and aliases fetched from the string table when the
/// type initializes.
/// </summary>
internal sealed class LookupEntry {
    private readonly string name;
    private readonly string alias;
    private readonly int componentCount;
    /// <summary>
    /// Being private, the constructor lets only this class create entries.
    /// </summary>
    private LookupEntry(string name, string alias, int componentCount) {
        this.name = name;
        this.alias = alias;
        this.componentCount = componentCount;
    }
    private static readonly LookupEntry Single = new LookupEntry(StringTable.Get(1625555356), StringTable.Get(1625570659), 1);
    private static readonly LookupEntry Triple = new LookupEntry(StringTable.Get(1625555341), StringTable.Get(1625555383), 3);
    private static readonly LookupEntry Quadruple = new LookupEntry(StringTable.Get(1625555069), StringTable.Get(1625555361), 4);
    private static readonly LookupEntry SingleAlternate = new LookupEntry(StringTable.Get(1625555054), StringTable.Get(1625570733), 1);
    /// <summary>
    /// The zero-count entry is the only one whose alias is the empty string.
    /// </summary>
    private static readonly LookupEntry Empty = new LookupEntry(StringTable.Get(1625571191), string.Empty, 0);
}
