/// <summary>
/// Value whose name is always "Nop"; setting a name always throws CodedException 15.
/// </summary>
internal sealed class ReadOnlyLabel : CodedValue
{
[System.Runtime.CompilerServices.SpecialName]
public override string BuildName()
{
return "Nop";}
[System.Runtime.CompilerServices.SpecialName]
public override void SetName(string value)
{
throw new CodedException((ushort)15);}
}
