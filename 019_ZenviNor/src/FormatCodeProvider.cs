/// <summary>
/// Sealed StyledEntity subtype whose GetSize override always returns one fixed constant.
/// </summary>
[StringValue]
internal sealed class FormatCodeProvider : StyledEntity
{
    public override int GetSize()
    {
        return 1399802980;
    }
}
