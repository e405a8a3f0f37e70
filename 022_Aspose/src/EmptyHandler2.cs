/// <summary>
/// Has no fields or behaviour, only an empty parameterless constructor.
/// </summary>
internal sealed class EmptyHandler2
{
    public EmptyHandler2()
    {
    }
}
