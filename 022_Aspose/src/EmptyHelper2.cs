/// <summary>
/// Declares no fields or methods and has only an empty public constructor.
/// </summary>
internal sealed class EmptyHelper2
{
    public EmptyHelper2()
    {
    }
}
