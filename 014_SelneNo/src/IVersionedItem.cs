/// <summary>
/// Versioned item with a FontKind tag and an int version that can be read and set.
/// </summary>
internal interface IVersionedItem
{
    FontKind GetTag();
    int GetVersion();
    void SetVersion(int version);
}
