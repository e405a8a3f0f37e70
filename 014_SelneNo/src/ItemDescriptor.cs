/// <summary>
/// Parameter FontSpacing
/// </summary>
internal sealed class ItemDescriptor : TypeNameReader
{
    /// <summary>
    /// Runs once per type and fills the shared static registry with one entry whose value is the
    /// same bvji that GetDefaultKey returns.
    /// </summary>
    static ItemDescriptor()
    {
        knownTypes = new Registry<ValueBase>();
        knownTypes.ceqf(StringDecoder.DecodeString(312695121), ValueCatalog.StandardProperties.bvji);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetLabelText()
    {
        return StringDecoder.DecodeString(312702257);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetTextSpacing()
    {
        // The text spacing is always CssProperty.LetterSpacing.
        return CssProperty.LetterSpacing;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEnabled()
    {
        // Always reports enabled; nothing in this class turns it off.
        return true;
    }

    public override ValueBase GetDefaultKey()
    {
        return ValueCatalog.StandardProperties.bvji;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        // Returns the single static registry, so every instance shares its entries and any change
        // made through one of them.
        return knownTypes;
    }

    private static Registry<ValueBase> knownTypes;
}
