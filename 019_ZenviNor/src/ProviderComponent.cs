/// <summary>
/// Creates one DefaultComponentHandler bound to itself at construction, and returns that same
/// handler from every GetInner call.
/// </summary>
internal sealed class ProviderComponent : BaseRecordWriter3
{
    private readonly ShapeRenderer9 handler;

    public ProviderComponent()
    {
        this.handler = new DefaultComponentHandler(this);
    }

    public override ShapeRenderer9 GetInner()
    {
        return this.handler;
    }
}
