/// <summary>
/// Seeds the inherited items list at construction with seven fixed StringTable entries, appended in
/// the order listed.
/// </summary>
internal class ReservedKeywords : StringCollectionBase
{
    public ReservedKeywords()
    {
        items.AddRange(new string[]
        {
            StringTable.GetString(1522561450),
            StringTable.GetString(1523536603),
            StringTable.GetString(1523536573),
            StringTable.GetString(1522936102),
            StringTable.GetString(1522690803),
            StringTable.GetString(1522563011),
            StringTable.GetString(1522947004)
        });
    }
}
