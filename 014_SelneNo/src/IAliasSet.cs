/// <summary>
/// Contract for adding and removing string aliases one at a time; how duplicates or unknown aliases
/// are handled is left to each implementer.
/// </summary>
internal interface IAliasSet
{
    void Add(string alias);
    void Remove(string alias);
}
