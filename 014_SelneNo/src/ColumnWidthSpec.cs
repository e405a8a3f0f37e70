/// <summary>
/// Describes the column-width property for the TypeNameReader base. A static constructor registers
/// one known value under a decoded name, and that same catalog value is returned as the default.
/// The property reports the ColumnWidth kind, is never hidden, and takes its name from a decoded
/// string.
/// </summary>
internal sealed class ColumnWidthSpec : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;
    static ColumnWidthSpec()
    {
        knownTypes = new Registry<ValueBase>();
        knownTypes.ceqf(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.bvjg);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312675041);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.ColumnWidth;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsHidden()
    {
        return false;
    }
    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.bvjg;
    }
    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }
}
