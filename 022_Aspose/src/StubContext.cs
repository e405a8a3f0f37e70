/// <summary>
/// Holds no state; its constructor does nothing.
/// </summary>
internal sealed class StubContext
{
    public StubContext()
    {
    }
}
