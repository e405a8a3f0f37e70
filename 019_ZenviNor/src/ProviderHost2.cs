/// <summary>
/// Creates one RasterOperation2 bound to this host at construction and returns it from GetTarget.
/// </summary>
internal sealed class ProviderHost2 : ElementArrayCommand
{
    private readonly RecordHandlerBase2 target;

    public override RecordHandlerBase2 GetTarget()
    {
        return this.target;
    }

    public ProviderHost2()
    {
        target = new RasterOperation2(this);
    }
}
