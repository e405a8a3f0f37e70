/// <summary>
/// Represents boolean property value.
/// </summary>
[Tag]
internal sealed partial class BoolProperty : OptionValue<bool>
{
    public BoolProperty(CadGroupCode featureTag)
    {
        // The tag passed in is kept as the property's source.
        source = featureTag;
    }

    /// <summary>
    /// Reads the value from the specified attribute.
    /// </summary>
    public override void ReadValue(CadAttribute attribute)
    {
        Value = attribute.GetBoolValue();
    }

    /// <summary>
    /// Boxes the bool for callers that handle values of any type.
    /// </summary>
    internal override object GetBoxedValue()
    {
        return Value;
    }
}
