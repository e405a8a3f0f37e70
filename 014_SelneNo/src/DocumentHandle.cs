/// <summary>
/// Wraps a style value together with the CssLength built from it at construction; IsValid returns
/// true exactly when that length reports auto.
/// </summary>
internal sealed class DocumentHandle : StyleValueBase
{
    private readonly CssLength handle;

    private DocumentHandle(ValueCodeBase value)
        : base(value)
    {
        this.handle = CssLength.Create(value);
    }

    internal static DocumentHandle Create(ValueCodeBase value)
    {
        return new DocumentHandle(value);
    }

    public CssLength GetHandle()
    {
        return this.handle;
    }

    public bool IsValid()
    {
        return this.handle.IsAuto();
    }
}
