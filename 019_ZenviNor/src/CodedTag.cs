/*
 * Exposes a GlyphIndexMap payload and a ushort code through getters, and reports its type name
 * from a ResourceStrings2 lookup.
 */
using System.Text;

internal sealed class CodedTag : HandleBase2
{
    private GlyphIndexMap payload;

    private ushort code;

    public GlyphIndexMap GetPayload()
    {
        return payload;
    }

    public ushort GetCode()
    {
        return code;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923715771);
    }
}
