/// <summary>
/// Describes the HangingPunctuation property to the reader base. It allows an empty value, starts
/// from None, and offers a keyword table that maps five names from StringDecoder to catalog values.
/// </summary>
internal sealed class HangingPunctuationProperty : AbstractValueReader {
    /// <summary>
    /// Built once by the static constructor and shared. GetLookup hands the same instance to every
    /// caller, so changing it would affect all readers.
    /// </summary>
    private static Registry<ValueBase> lookup;
    static HangingPunctuationProperty() {
        lookup = new Registry<ValueBase>();
        lookup.Add(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.None);
        lookup.Add(StringDecoder.DecodeString(312698335), ValueCatalog.StandardProperties.First);
        lookup.Add(StringDecoder.DecodeString(312698323), ValueCatalog.StandardProperties.ForceEnd);
        lookup.Add(StringDecoder.DecodeString(312698358), ValueCatalog.StandardProperties.AllowEnd);
        lookup.Add(StringDecoder.DecodeString(312698342), ValueCatalog.StandardProperties.Last);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() {
        return StringDecoder.DecodeString(312675470);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind() {
        return CssProperty.HangingPunctuation;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed() {
        return true;
    }
    public override ValueBase CreateRoot() {
        return ValueCatalog.StandardProperties.None;
    }
    public override Registry<ValueBase> GetLookup() {
        return lookup;
    }
}
