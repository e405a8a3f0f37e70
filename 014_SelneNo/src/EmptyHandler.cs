/// <summary>
/// Holds no fields or logic, only a public parameterless constructor.
/// </summary>
internal sealed class EmptyHandler
{
    public EmptyHandler()
    {
    }
}
