/// <summary>
/// Keeps a BindingMetadata, an fwx and a nullable bool behind typed getters and setters. The
/// constructor registers each one in the inherited adhe collection as a BindingDescriptor that
/// holds object-typed get and set delegates, the value's type and two name strings. The private
/// object wrappers let that generic binding code read and write the fields by boxing and casting.
/// </summary>
internal sealed class ConfigurationBindings : SettingsBase
{
    private BindingMetadata primaryOptions;
    private fwx secondaryOptions;
    private System.Nullable<bool> enabledFlag;

    public ConfigurationBindings()
    {
        adhe.Add(new BindingDescriptor(
            new Provider<object>(GetPrimaryOptionsObject),
            new System.Action<object>(SetPrimaryOptionsObject),
            typeof(BindingMetadata),
            new string[] { StringTable.DecodeString(2109652002), StringTable.DecodeString(2109500516) }));
        adhe.Add(new BindingDescriptor(
            new Provider<object>(GetSecondaryOptionsObject),
            new System.Action<object>(SetSecondaryOptionsObject),
            typeof(fwx),
            new string[] { StringTable.DecodeString(2109652014), StringTable.DecodeString(2109497394) }));
        // Unlike the two option entries, the flag is registered with an empty second name.
        adhe.Add(new BindingDescriptor(
            new Provider<object>(GetEnabledFlagObject),
            new System.Action<object>(SetEnabledFlagObject),
            typeof(System.Nullable<bool>),
            new string[] { StringTable.DecodeString(2109652053), string.Empty }));
    }

    public BindingMetadata GetPrimaryOptions()
    {
        return primaryOptions;
    }

    public void SetPrimaryOptions(BindingMetadata value)
    {
        primaryOptions = value;
    }

    public fwx GetSecondaryOptions()
    {
        return secondaryOptions;
    }

    public void SetSecondaryOptions(fwx value)
    {
        secondaryOptions = value;
    }

    public System.Nullable<bool> GetEnabledFlag()
    {
        return enabledFlag;
    }

    public void SetEnabledFlag(System.Nullable<bool> value)
    {
        enabledFlag = value;
    }

    private object GetPrimaryOptionsObject()
    {
        return GetPrimaryOptions();
    }

    private void SetPrimaryOptionsObject(object value)
    {
        SetPrimaryOptions((BindingMetadata)value);
    }

    private object GetSecondaryOptionsObject()
    {
        return GetSecondaryOptions();
    }

    private void SetSecondaryOptionsObject(object value)
    {
        SetSecondaryOptions((fwx)value);
    }

    private object GetEnabledFlagObject()
    {
        return GetEnabledFlag();
    }

    /// <summary>
    /// Casting null gives a flag with no value; a boxed value of any type other than bool throws
    /// InvalidCastException.
    /// </summary>
    private void SetEnabledFlagObject(object value)
    {
        SetEnabledFlag((System.Nullable<bool>)value);
    }
}
