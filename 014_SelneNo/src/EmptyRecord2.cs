/// <summary>
/// Carries no data or behavior; it has only a public parameterless constructor.
/// </summary>
internal sealed class EmptyRecord2
{
    public EmptyRecord2()
    {
    }
}
