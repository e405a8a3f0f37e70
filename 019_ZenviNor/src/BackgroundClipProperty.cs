/*
 * Describes a constant CSS property for background clipping: its keyword text is resolved through
 * a shared static table of three entries, and its default is the first entry's value.
 */
using System.Runtime.CompilerServices;

internal sealed class BackgroundClipProperty : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    /// <summary>
    /// The table is filled once for the type, so every instance shares the same three
    /// keyword-to-value pairs.
    /// </summary>
    static BackgroundClipProperty()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.droj(ResourceStrings2.GetString(-923524314), StyleCatalog.Primitives2.fkfo);
        lookupTable.droj(ResourceStrings2.GetString(-923524299), StyleCatalog.Primitives2.fkfp);
        lookupTable.droj(ResourceStrings2.GetString(-923524349), StyleCatalog.Primitives2.fkfq);
    }

    [SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923508811);
    }

    [SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.BackgroundClip;
    }

    [SpecialName]
    public override bool IsConstant()
    {
        return true;
    }

    /// <summary>
    /// This is the same value as the first table entry, so an unset property reads as that keyword.
    /// </summary>
    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fkfo;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
