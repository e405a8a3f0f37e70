/*
 * CAD value entry whose type key comes from the string table.
 */
using System.Runtime.CompilerServices;

[LabelAttribute]
internal sealed class ProfileEntry : CadValueBase
{
    [SpecialName]
    public override string GetTypeKey() => StringTable.GetString(1522664062);
}
