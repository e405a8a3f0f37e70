/// <summary>
/// Render state for a given type that sets adkv to ConverterKind.Object and holds a compiled
/// delegate, which stays null until assigned.
/// </summary>
internal sealed class ObjectHolder : ImageRenderState
{
    private CompiledDelegate<object> cache;
    public ObjectHolder(System.Type type) : base(type)
    {
        this.adkv = ConverterKind.Object;
    }
    public CompiledDelegate<object> Cache
    {
        get
        {
            return this.cache;
        }
        set
        {
            this.cache = value;
        }
    }
}
