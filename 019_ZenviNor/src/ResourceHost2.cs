/// <summary>
/// Renders an image-points record by passing it and the render state to a DefaultComponentHandler
/// created with this host.
/// </summary>
internal sealed class ResourceHost2 : RecordWriterBase
{
    private readonly DefaultComponentHandler handler;

    public ResourceHost2()
    {
        handler = new DefaultComponentHandler(this);
    }

    public override ShapeRenderer9 GetInner()
    {
        return handler;
    }

    protected override void WriteRecordBody(ImagePointsRecord record, RenderState11 state)
    {
        GetInner().RenderEntity(record, state);
    }
}
