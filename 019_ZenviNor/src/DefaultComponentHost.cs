/// <summary>
/// Builds one DefaultComponentHandler bound to this host at construction and returns that same
/// instance from every GetInner call.
/// </summary>
internal sealed class DefaultComponentHost : AbstractItemCommand
{
    private readonly ShapeRenderer9 renderer;

    public DefaultComponentHost()
    {
        renderer = new DefaultComponentHandler(this);
    }

    public override ShapeRenderer9 GetInner()
    {
        return renderer;
    }
}
