/*
 * Creates an OptionsBlock, stores its properties as a value under a fixed resource key, and
 * registers OnChanged2 with the block so that option changes reach this panel.
 */
using System;

[StringValue]
internal sealed class BmpSettingsPanel : SettingsBase2
{
    private OptionsBlock settings;

    public BmpSettingsPanel()
    {
        this.SetSettings(new OptionsBlock(true));
        this.SetValue(ResourceStrings2.GetString(-923781962), this.GetSettings().GetProperties());
        this.SubscribeToChanges();
    }

    public OptionsBlock GetSettings()
    {
        return this.settings;
    }

    private void SetSettings(OptionsBlock value)
    {
        this.settings = value;
    }

    private void SubscribeToChanges()
    {
        OptionsBlock options = this.GetSettings();
        options.AddHandler(new EventHandler(this.OnChanged2));
    }
}
