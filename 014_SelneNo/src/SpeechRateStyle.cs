/// <summary>
/// Describes the speech-rate style property.
/// </summary>
internal sealed class SpeechRateStyle : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;

    /// <summary>
    /// Initialize static fields
    /// </summary>
    static SpeechRateStyle()
    {
        knownTypes = new Registry<ValueBase>();
        // Seven keywords map to shared standard values. The registry is built once, and
        // GetKnownTypes returns this same instance.
        knownTypes.Add(StringDecoder.DecodeString(312700363), ValueCatalog.StandardProperties.XSlow);
        knownTypes.Add(StringDecoder.DecodeString(312698466), ValueCatalog.StandardProperties.Slow);
        knownTypes.Add(StringDecoder.DecodeString(312694573), ValueCatalog.StandardProperties.Medium);
        knownTypes.Add(StringDecoder.DecodeString(312698489), ValueCatalog.StandardProperties.Fast);
        knownTypes.Add(StringDecoder.DecodeString(312700380), ValueCatalog.StandardProperties.XFast);
        knownTypes.Add(StringDecoder.DecodeString(312700369), ValueCatalog.StandardProperties.Faster);
        knownTypes.Add(StringDecoder.DecodeString(312700386), ValueCatalog.StandardProperties.Slower);
    }

    /// <summary>
    /// Gets the property name.
    /// </summary>
    public override string CssName
    {
        get { return StringDecoder.DecodeString(312703452); }
    }

    /// <summary>
    /// Gets the described property.
    /// </summary>
    public override CssProperty Property
    {
        get { return CssProperty.SpeechRate; }
    }

    /// <summary>
    /// Gets a value indicating whether the property is inherited.
    /// </summary>
    public override bool IsInherited
    {
        get { return false; }
    }

    /// <summary>
    /// Gets the initial value.
    /// </summary>
    public override ValueBase InitialValue()
    {
        // Medium is both the initial value and one of the registered keywords.
        return ValueCatalog.StandardProperties.Medium;
    }

    /// <summary>
    /// Gets the known keyword values.
    /// </summary>
    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }

    /// <summary>
    /// Reads the value and rejects lengths with an unsupported unit.
    /// </summary>
    public override ValueBase ReadValue(Context2 context, ParseContext parseContext)
    {
        // Keywords and other non-length values pass through unchanged. Only a length value gets
        // the extra unit check.
        ValueBase value = base.ReadValue(context, parseContext);
        if (value is LengthValue)
        {
            // A length whose code is anything other than 1 is rejected, so only one unit is
            // accepted. The error is built from the current context code.
            if (((LineStyleBase)value).GetCode2() != 1)
            {
                throw ErrorFactory.CreateShortError(context.GetCurrentCode());
            }
        }
        return value;
    }
}
