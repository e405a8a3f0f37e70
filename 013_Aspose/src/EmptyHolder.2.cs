/// <summary>
/// Has no fields and no members beyond a public parameterless constructor.
/// </summary>
internal sealed class EmptyHolder
{
    public EmptyHolder()
    {

    }
}
