/// <summary>
/// Returns its type key as a string looked up in StringTable by numeric id.
/// </summary>
[Label]
internal sealed class ObjectNameProvider : CadValueBase
{
    public override string GetTypeKey()
    {
        return StringTable.GetString(1522679293);
    }
}
