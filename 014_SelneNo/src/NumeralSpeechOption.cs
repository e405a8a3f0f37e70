/// <summary>
/// Describes the CssProperty.SpeakNumeral property for the value reader. A static lookup, filled
/// once in the static constructor and shared by all instances, maps two decoded keywords to the
/// Digits and Continuous standard values. Empty input is allowed, and CreateRoot supplies
/// Continuous.
/// </summary>
internal sealed class NumeralSpeechOption : NamedValueReader
{
    #region Static Fields

    private static Registry<ValueBase> lookup;

    #endregion

    #region Constructors

    static NumeralSpeechOption()
    {
        lookup = new Registry<ValueBase>();
        lookup.Add(StringDecoder.DecodeString(312699500), ValueCatalog.StandardProperties.Digits);
        lookup.Add(StringDecoder.DecodeString(312699431), ValueCatalog.StandardProperties.Continuous);
    }

    #endregion

    #region Methods

    public override string GetName()
    {
        return StringDecoder.DecodeString(312702504);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.SpeakNumeral;
    }

    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.Continuous;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }

    #endregion
}
