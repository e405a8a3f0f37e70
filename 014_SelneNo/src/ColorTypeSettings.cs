/// <summary>
/// Type settings that report a fixed display name, bottom vertical alignment, not hidden, and
/// StandardProperties.DefaultValue as the default. The known-types registry is a static created
/// once in the static constructor and holds one entry that maps a single name to that same default
/// value.
/// </summary>
internal sealed class ColorTypeSettings : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;

    static ColorTypeSettings()
    {
        knownTypes = new Registry<ValueBase>();
        knownTypes.Register(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.DefaultValue);
    }

    public override string DisplayName()
    {
        return StringDecoder.DecodeString(312694383);
    }

    public override CssProperty VerticalAlignment()
    {
        return CssProperty.Bottom;
    }

    public override bool IsHidden()
    {
        return false;
    }

    public override ValueBase CreateDefault()
    {
        return ValueCatalog.StandardProperties.DefaultValue;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }
}
