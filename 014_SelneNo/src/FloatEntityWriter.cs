/// <summary>
/// Sets two float properties, LeadingValue and TrailingValue, by name through the base class's
/// SetProperty.
/// </summary>
internal sealed class FloatEntityWriter : PropertyEntity
{
    public FloatEntityWriter(CommandContext xmlPacket, ConfigBundle xmlSchema , bool createNew = false)
        : base(xmlPacket, xmlSchema, createNew)
    {
    }

    public void SetLeadingValue(float value)
    {
        SetProperty("LeadingValue", value);
    }

    public void SetTrailingValue(float value)
    {
        SetProperty("TrailingValue", value);
    }
}
