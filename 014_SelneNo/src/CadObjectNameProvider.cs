/// <summary>
/// Reports a fixed type key taken from the string table, with no other behavior.
/// </summary>
[Label]
internal class CadObjectNameProvider : CadValueBase
{
    public CadObjectNameProvider()
    {
    }

    public override string GetTypeKey()
    {
        return StringTable.GetString(1522679054);
    }
}
