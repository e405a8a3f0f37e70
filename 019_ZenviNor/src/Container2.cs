/// <summary>
/// Exposes a glyph index map, a glyph descriptor and a 16-bit identifier through getters, and
/// reports its type name from the resource string table.
/// </summary>
internal sealed class Container2 : HandleBase2
{
    private GlyphIndexMap primaryValue;
    private ushort identifier;
    private GlyphDescriptor descriptor;

    public GlyphIndexMap GetPrimaryValue()
    {
        return primaryValue;
    }

    public GlyphDescriptor GetDescriptor()
    {
        return descriptor;
    }

    public ushort GetIdentifier()
    {
        return identifier;
    }

    internal override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923716260);
    }
}
