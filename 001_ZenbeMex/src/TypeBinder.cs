/// <summary>
/// Value converter whose Deserialize passes the target type and resolver to Diagnostics2.awnq, then
/// returns null without using the reader.
/// </summary>
internal sealed class TypeBinder : ValueConverterBase
{
    private readonly ITypeResolver2 resolver;

    public TypeBinder(ITypeResolver2 resolver)
    {
        this.resolver = resolver;
    }

    public override object Deserialize(ref Reader2 reader, System.Type type, SerializationContext context)
    {
        Diagnostics2.awnq(type, resolver);
        return null;
    }
}
