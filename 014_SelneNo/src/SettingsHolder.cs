/*
 * Holds a single frame options object, created with false and subscribed to at construction, and
 * reports its values nested under one key.
 */
using System;
using System.Collections.Generic;
using Aspose.Drawing.Drawing2D;
using SelneNo.FileFormats.Gif;

[Tag]
internal sealed class SettingsHolder : ParameterBag
{
    private SerializableOptions settings;

    public SettingsHolder()
    {
        SetSettings(new SerializableOptions(false));
        // This must follow SetSettings, because SubscribeToChanges reads the field, which would
        // still be null.
        SubscribeToChanges();
    }

    public SerializableOptions GetSettings()
    {
        return settings;
    }

    private void SetSettings(SerializableOptions value)
    {
        settings = value;
    }

    internal override Dictionary<string, object> GetValues()
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        // The options' own value dictionary is stored as a single nested entry.
        dictionary.Add("_frameOptions", GetSettings().GetValues());
        return dictionary;
    }

    private void SubscribeToChanges()
    {
        GetSettings().AddHandler(new EventHandler(OnSourceChanged));
    }
}
