/// <summary>
/// Has no fields and no behavior beyond a public parameterless constructor.
/// </summary>
internal sealed class EmptyBuilder
{
    public EmptyBuilder()
    {
    }
}
