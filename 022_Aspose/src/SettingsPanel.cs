internal sealed partial class SettingsPanel : PropertyBagBase
{
    private SettingsHolder settings;

    public SettingsPanel()
    {
        // Creates the holder with true and stores its value as the panel's first named property
        // before AcceptChanges is called.
        this.Settings = new SettingsHolder(true);
        this.SetProperty(StringTable.GetString(1625628482), this.Settings.GetValue());
        this.AcceptChanges();
    }
}
