/// <summary>
/// Creates one DefaultComponentHandler bound to this host and returns that same renderer from every
/// GetInner call.
/// </summary>
internal sealed class SurfaceHost : IdentifiedObjectWriter
{
    private readonly ShapeRenderer9 renderer;

    public SurfaceHost()
    {
        renderer = new DefaultComponentHandler(this);
    }

    public override ShapeRenderer9 GetInner()
    {
        return renderer;
    }
}
