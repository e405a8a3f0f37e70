/// <summary>
/// A StyledEntity whose only override returns one fixed size constant.
/// </summary>
[StringValue]
internal sealed class MarkerRecord2 : StyledEntity
{
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSize()
    {
        return 1399802949;
    }
}
