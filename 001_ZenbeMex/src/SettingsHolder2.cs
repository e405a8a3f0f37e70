/// <summary>
/// Property holder with an extra settings value. Clone starts from MemberwiseClone, replaces a
/// non-null settings value with the result of its daot call, and reapplies cloned properties
/// through TabStops.
/// </summary>
internal sealed class SettingsHolder2 : PropertyHolderBase
{
    private AttributeValue settings = new AttributeValue();
    public SettingsHolder2()
    {
    }
    internal SettingsHolder2 Clone()
    {
        SettingsHolder2 copy = (SettingsHolder2)MemberwiseClone();
        if (settings != null)
        {
            copy.settings = settings.daot();
        }
        copy.TabStops(CloneProperties());
        return copy;
    }
    internal AttributeValue GetSettings()
    {
        return settings;
    }
}
