/// <summary>
/// Describes a default setting with its known value types.
/// </summary>
internal sealed class DefaultSettingProvider : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;

    static DefaultSettingProvider()
    {
        knownTypes = new Registry<ValueBase>();
        // Registers the single known value type, the ASCII text value, under the key returned by
        // the string decoder.
        knownTypes.Add(StringDecoder.DecodeString(312703992), ValueCatalog.StandardProperties.AsciiText);
    }

    public override string Caption
    {
        get
        {
            return "ExifDateTime";
        }
    }

    public override CssProperty PlayMode
    {
        get
        {
            return CssProperty.MarqueePlayCount;
        }
    }

    public override bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    public override ValueBase DefaultValue()
    {
        return ValueCatalog.StandardProperties.Empty;
    }

    /// <summary>
    /// Returns the shared static registry itself, so anything added through the returned object is
    /// seen by every later caller and every instance.
    /// </summary>
    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }
}
