using System;
using System.Collections.Generic;

[Label]
internal sealed class ExtendedSettings : ImageOptionsBase2
{
    private DefaultLayoutOptions metadata;

    private ExportSettingsWrapper layout;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExtendedSettings" /> class from an attributes dictionary.
    /// </summary>
    /// <param name="attributes">The attributes dictionary.</param>
    public ExtendedSettings(Dictionary<string, object> attributes)
        : base(attributes)
    {
        this.SetLayout(new ExportSettingsWrapper((Dictionary<string, object>)attributes[StringTable.GetString(1522741136)]));

        this.SetMetadata(new DefaultLayoutOptions((Dictionary<string, object>)attributes[StringTable.GetString(1522741135)]));

        // Subscribing on the children options property change.
        this.SubscribeOnOptionsChange();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ExtendedSettings" /> class.
    /// </summary>
    public ExtendedSettings()
    {
        this.SetLayout(new ExportSettingsWrapper(false));
        this.SetMetadata(new DefaultLayoutOptions());

        this.SetOption(StringTable.GetString(1522741136), this.GetLayout().GetOptionsDictionary());

        this.SetOption(StringTable.GetString(1522741135), this.GetMetadata().GetOptionsDictionary());
        // Subscribing on the children options property change.
        this.SubscribeOnOptionsChange();
    }

    public DefaultLayoutOptions GetMetadata()
    {
        return this.metadata;
    }

    private void SetMetadata(DefaultLayoutOptions value)
    {
        this.metadata = value;
    }

    public ExportSettingsWrapper GetLayout()
    {
        return this.layout;
    }

    private void SetLayout(ExportSettingsWrapper value)
    {
        this.layout = value;
    }

    /// <summary>
    /// Subscribe to options properties change events.
    /// </summary>
    private void SubscribeOnOptionsChange()
    {
        this.GetLayout().SubscribePropertyChanged(new EventHandler(this.RaiseOnPropertyChanged));

        this.GetMetadata().SubscribePropertyChanged(new EventHandler(this.RaiseOnPropertyChanged));
    }
}
