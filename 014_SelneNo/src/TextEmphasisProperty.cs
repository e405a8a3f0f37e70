/// <summary>
/// Reads the TextEmphasisColor property. An incoming value that is null or equals the default bwjz
/// is resolved through cshh with the Color property's index, and any other value goes to the base
/// resolver. IsDefault always reports false.
/// </summary>
internal sealed class TextEmphasisProperty : ColorSpecBase
{
    public override string Identifier()
    {
        return StringDecoder.DecodeString(312676756);
    }

    public override CssProperty Category()
    {
        return CssProperty.TextEmphasisColor;
    }

    public override bool IsDefault()
    {
        return false;
    }

    public override ValueBase DefaultValue()
    {
        return ValueCatalog.StandardProperties.bwjz;
    }

    public override ValueBase ResolveValue(
        IDocumentContainer context,
        ParseContext decl,
        string str,
        ItemTable pmap,
        ValueBase bval,
        int bidx)
    {
        if (bval != null && ValueCatalog.StandardProperties.bwjz != bval)
        {
            return base.ResolveValue(context, decl, str, pmap, bval, bidx);
        }
        else
        {
            return decl.cshh(context, str, decl.cshl(CssProperty.Color));
        }
    }
}
