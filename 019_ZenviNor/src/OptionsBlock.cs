/*
 * Wraps a DrawingStyle2 created with the given read-only flag, publishes its properties under one
 * resource-string key through SetValue and again in each GetProperties call, and subscribes
 * OnChanged2 to the options.
 */
using System;
using System.Collections.Generic;

[StringValue]
internal sealed class OptionsBlock : SettingsBase2
{
    private DrawingStyle2 options;

    public OptionsBlock(bool isReadOnly)
    {
        SetOptions(new DrawingStyle2(isReadOnly));
        // Runs after SetOptions because it reads the options field to attach the handler.
        InitializeEvents();
    }

    public DrawingStyle2 GetOptions()
    {
        return options;
    }

    private void SetOptions(DrawingStyle2 value)
    {
        this.options = value;
        this.SetValue(ResourceStrings2.GetString(-923782011), value.GetProperties());
    }

    internal override Dictionary<string, object> GetProperties()
    {
        // Built afresh on each call from the current options.
        var result = new Dictionary<string, object>();

        result.Add(ResourceStrings2.GetString(-923782011), GetOptions().GetProperties());

        return result;
    }

    private void InitializeEvents()
    {
        var asCadNamed = GetOptions();
        asCadNamed.AddHandler(new EventHandler(OnChanged2));
    }
}
