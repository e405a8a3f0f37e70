/// <internal>
/// Provides the type key of the format.
/// </internal>
[Label]
internal sealed class FormatNameProvider : CadObjectNameProvider
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetTypeKey()
    {
        // The key comes from the string table, so the literal is not visible here.
        return StringTable.GetString(1522679059);
    }
}
