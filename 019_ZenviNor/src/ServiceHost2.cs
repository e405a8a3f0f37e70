/// <summary>
/// Builds one DefaultComponentHandler bound to itself at construction and returns that same
/// instance as its inner renderer.
/// </summary>
internal sealed class ServiceHost2 : EntityWriterBase3
{
    private readonly ShapeRenderer9 renderer;

    public ServiceHost2()
    {
        this.renderer = new DefaultComponentHandler(this);
    }

    public override ShapeRenderer9 GetInner()
    {
        return this.renderer;
    }
}
