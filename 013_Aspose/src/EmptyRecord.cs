/// <summary>
/// Empty sealed record class with only a parameterless constructor and no state.
/// </summary>
internal sealed class EmptyRecord
{
    public EmptyRecord()
    {
    }
}
