/// <summary>
/// Creates its inner renderer once, as a DefaultComponentHandler given this instance, and returns
/// that same instance from GetInner.
/// </summary>
internal sealed class HostProvider : RecordSerializer3
{
    private readonly ShapeRenderer9 inner;

    public HostProvider()
    {
        inner = new DefaultComponentHandler(this);
    }

    public override ShapeRenderer9 GetInner()
    {
        return inner;
    }
}
