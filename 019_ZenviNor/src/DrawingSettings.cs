// ReSharper disable once CheckNamespace

using System;
using System.Collections.Generic;

[StringValueAttribute]
internal sealed class DrawingSettings : SettingsBase2
{
    private ProcessingOptions primarySettings;
    private DashPatternDefaults secondarySettings;

    /// <summary>
    /// Rebuilds both sub-settings from nested dictionaries stored under two resource-string keys. A
    /// missing key throws KeyNotFoundException, and a value of another type throws
    /// InvalidCastException.
    /// </summary>
    public DrawingSettings(Dictionary<string, object> values) : base(values)
    {
        SetPrimarySettings(new ProcessingOptions((Dictionary<string, object>) values[ResourceStrings2.GetString(-923782361)]));
        SetSecondarySettings(new DashPatternDefaults((Dictionary<string, object>) values[ResourceStrings2.GetString(-923782350)]));
        SubscribeToChanges();
    }

    /// <summary>
    /// Builds default sub-settings and stores their property dictionaries under the same two keys,
    /// so the stored values can later feed the dictionary constructor.
    /// </summary>
    public DrawingSettings()
    {
        SetPrimarySettings(new ProcessingOptions(true));
        SetSecondarySettings(new DashPatternDefaults());
        SetValue(ResourceStrings2.GetString(-923782361), PrimarySettings().GetProperties());
        SetValue(ResourceStrings2.GetString(-923782350), SecondarySettings().GetProperties());
        SubscribeToChanges();
    }

    public ProcessingOptions PrimarySettings()
    {
        return primarySettings;
    }

    private void SetPrimarySettings(ProcessingOptions settings)
    {
        primarySettings = settings;
    }

    public DashPatternDefaults SecondarySettings()
    {
        return secondarySettings;
    }

    private void SetSecondarySettings(DashPatternDefaults settings)
    {
        secondarySettings = settings;
    }

    /// <summary>
    /// Both sub-settings report their changes through OnChanged2. This must run after both setters,
    /// because it dereferences both fields and would throw on a null one.
    /// </summary>
    private void SubscribeToChanges()
    {
        PrimarySettings().AddHandler(new EventHandler(OnChanged2));
        SecondarySettings().AddHandler(new EventHandler(OnChanged2));
    }
}
