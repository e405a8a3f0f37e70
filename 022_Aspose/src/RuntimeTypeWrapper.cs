/// <summary>
/// ISerializer implementation that keeps the System.Type passed to its constructor in a readonly
/// field.
/// </summary>
internal sealed class RuntimeTypeWrapper : ISerializer
{
    private readonly System.Type type;

    public RuntimeTypeWrapper(System.Type wrappedType)
    {
        this.type = wrappedType;
    }
}
