/// <summary>
/// Describes a single-valued margin-right CSS property. Its name and one known keyword come from
/// decoded strings, and that keyword maps to the standard auto value. The default is a zero length,
/// and the keyword registry is built once in the static constructor and shared by all instances.
/// </summary>
internal sealed class MarginRightDescriptor : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;
    static MarginRightDescriptor()
    {
        knownTypes = new Registry<ValueBase>();
        knownTypes.Register(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.AutoValue);
    }
    public override string GetName()
    {
        return StringDecoder.DecodeString(312702034);
    }
    public override CssProperty GetAlignment()
    {
        return CssProperty.MarginRight;
    }
    public override bool AllowsMultipleValues()
    {
        return false;
    }
    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.ZeroLength;
    }
    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }
}
