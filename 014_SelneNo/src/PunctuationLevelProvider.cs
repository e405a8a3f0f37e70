/// <summary>
/// Describes the SpeakPunctuation CSS property to NamedValueReader: its name, a two-entry lookup
/// from text to the code and none values, permission for empty input, and none as the starting
/// value.
/// </summary>
internal sealed class PunctuationLevelProvider : NamedValueReader
{
    /// <summary>
    /// Filled once by the static constructor and shared by every instance; GetLookup hands out this
    /// same registry.
    /// </summary>
    private static Registry<ValueBase> lookup;

    static PunctuationLevelProvider()
    {
        lookup = new Registry<ValueBase>();
        lookup.Register(StringDecoder.DecodeString(312699444), ValueCatalog.StandardProperties.PunctuationCode);
        lookup.Register(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.PunctuationNone);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312702516);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.SpeakPunctuation;
    }

    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.PunctuationNone;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}
