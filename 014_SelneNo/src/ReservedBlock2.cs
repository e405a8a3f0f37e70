/// <summary>
/// Empty sealed class marked with LabelAttribute, having only a parameterless constructor.
/// </summary>
[LabelAttribute]
internal sealed class ReservedBlock2
{
    public ReservedBlock2()
    {
    }
}
