/// <summary>
/// Carries no state; its only member is an empty public constructor.
/// </summary>
internal sealed class EmptyTaskHolder
{
    public EmptyTaskHolder()
    {
    }
}
