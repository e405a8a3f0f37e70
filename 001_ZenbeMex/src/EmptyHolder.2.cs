/// <summary>
/// Has no fields and no logic; its constructor does nothing.
/// </summary>
internal sealed class EmptyHolder
{
    public EmptyHolder()
    {
    }
}
