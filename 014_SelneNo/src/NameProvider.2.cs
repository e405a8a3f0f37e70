/// <summary>
/// Supplies a CadValueBase whose type key is a fixed string-table entry.
/// </summary>
[global::LabelAttribute]
internal sealed class NameProvider : CadValueBase
{
    public NameProvider()
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetTypeKey()
    {
        return StringTable.GetString(1522664174);
    } }
