/// <summary>
/// Describes one named property whose value is resolved through a static registry. The static
/// constructor fills that registry with seven keys, each mapped to a value from
/// ValueCatalog.StandardProperties, and GetLookup exposes it. The property reports a fixed name and
/// the FontVariantCaps kind, and it accepts an empty value. It starts from bvji, which is also the
/// value registered for the first key.
/// </summary>
internal sealed class FontVariantProperty : NamedValueReader
{
    static FontVariantProperty()
    {
        // This runs once per type before first use, so every instance shares the same registry.
        FontVariantProperty.lookup = new Registry<ValueBase>();
        FontVariantProperty.lookup.ceqf(" 0xBA_FL_R_RESTOREDC", ValueCatalog.StandardProperties.bvji);
        FontVariantProperty.lookup.ceqf(" 0x01C3_FL_R_SETWINDOWORG", ValueCatalog.StandardProperties.bvqp);
        FontVariantProperty.lookup.ceqf(" 0x020B_FL_R_SETWINDOWORG", ValueCatalog.StandardProperties.bvqq);
        FontVariantProperty.lookup.ceqf(" 0x020C_FL_R_SETWINDOWEXT", ValueCatalog.StandardProperties.bvqr);
        FontVariantProperty.lookup.ceqf(" 0x020D_FL_R_SETVIEWPORTORG", ValueCatalog.StandardProperties.bvqs);
        FontVariantProperty.lookup.ceqf(" 0xF15", ValueCatalog.StandardProperties.bvqt);
        FontVariantProperty.lookup.ceqf(" 0xF43", ValueCatalog.StandardProperties.bvqu);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return " 0xF7 3/7E";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.FontVariantCaps;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvji;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return FontVariantProperty.lookup;
    }

    private static Registry<ValueBase> lookup;
}
