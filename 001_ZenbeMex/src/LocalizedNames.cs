/// <summary>
/// Resource whose four base-constructor arguments are fixed entries from the string table.
/// </summary>
internal sealed class LocalizedNames : ResourceBase
{
    internal LocalizedNames() : base(StringTable.GetString(1247611348), StringTable.GetString(1247618593),
                                     StringTable.GetString(1247618631), StringTable.GetString(1247618563))
    {
    }
}
