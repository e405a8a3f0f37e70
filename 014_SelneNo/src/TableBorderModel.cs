/// <summary>
/// Describes the border-collapse property: a registry maps its two keywords to the Collapse and
/// Separate values, empty input is allowed, and Separate is the starting value.
/// </summary>
internal sealed class TableBorderModel : NamedValueReader
{
    private static Registry<ValueBase> Lookupstream;

    static TableBorderModel()
    {
        // The registry is static and filled once in the type initializer, so every instance shares
        // the same two entries.
        Lookupstream = new Registry<ValueBase>();
        Lookupstream.Add(StringDecoder.DecodeString(312695764), ValueCatalog.StandardProperties.Collapse);
        Lookupstream.Add(StringDecoder.DecodeString(312695783), ValueCatalog.StandardProperties.Separate);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312700936);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.BorderCollapse;
    }

    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.Separate;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return Lookupstream;
    }
}
