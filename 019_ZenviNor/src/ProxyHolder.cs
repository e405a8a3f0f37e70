/// <summary>
/// Payload writer whose inner renderer is a DefaultComponentHandler, created once in the
/// constructor and bound to this holder.
/// </summary>
internal sealed class ProxyHolder : PayloadWriterBase
{
    private readonly ShapeRenderer9 inner;

    public ProxyHolder()
    {
        inner = new DefaultComponentHandler(this);
    }

    public override ShapeRenderer9 GetInner() => this.inner;
}
