/// <summary>
/// Print mode option with its known values
/// </summary>
internal sealed class PrintModeOption : TypeNameReader
{
    /// <summary>
    /// One registry is built once by the static constructor and shared by every instance.
    /// GetKnownTypes returns this same object, so changes to it affect all users.
    /// </summary>
    private static Registry<ValueBase> knownTypes;

    static PrintModeOption()
    {
        knownTypes = new Registry<ValueBase>();
        // There are seven known values keyed by name. The default returned below must remain among
        // them.
        knownTypes.Add(StringDecoder.DecodeString(312695238), ValueCatalog.StandardProperties.Value1);
        knownTypes.Add(StringDecoder.DecodeString(312695256), ValueCatalog.StandardProperties.Value2);
        knownTypes.Add(StringDecoder.DecodeString(312695277), ValueCatalog.StandardProperties.Value3);
        knownTypes.Add(StringDecoder.DecodeString(312695290), ValueCatalog.StandardProperties.Value4);
        knownTypes.Add(StringDecoder.DecodeString(312695172), ValueCatalog.StandardProperties.Value5);
        knownTypes.Add(StringDecoder.DecodeString(312695186), ValueCatalog.StandardProperties.Value6);
        knownTypes.Add(StringDecoder.DecodeString(312695221), ValueCatalog.StandardProperties.Value7);
    }

    /// <summary>
    /// Gets the display name
    /// </summary>
    public override string DisplayName => StringDecoder.DecodeString(312674924);

    /// <summary>
    /// Gets the pixel mode
    /// </summary>
    public override CssProperty PixelMode => CssProperty.DropInitialAfterAdjust;

    /// <summary>
    /// Gets a value indicating whether the option is reversible
    /// </summary>
    public override bool IsReversible => false;

    /// <summary>
    /// Gets the default value
    /// </summary>
    /// <returns>Default value</returns>
    public override ValueBase get_DefaultValue()
    {
        // The default is Value4, which is registered above, so the default is always one of the
        // known values.
        return ValueCatalog.StandardProperties.Value4;
    }

    /// <summary>
    /// Gets the known values
    /// </summary>
    /// <returns>Known values</returns>
    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }
}
