/*
 * Builds a parameter bag holding a settings object and a one-item collection, and stores their
 * values under decoded keys. It forwards change notifications from both to OnSourceChanged.
 * GetValues builds a fresh dictionary from the current settings, items, indexes and count on each
 * call, rather than returning the stored values.
 */
using System;
using System.Collections.Generic;

[Tag]
internal sealed partial class SerializableBlock2 : ParameterBag
{
    private CompositeSettings settings;
    private ItemCollection4<ChangeTrackingSettings> items;

    public SerializableBlock2()
    {
        // Settings and items must be set first, because the SetValue calls and SubscribeToChanges
        // below read them through the getters.
        SetSettings(new CompositeSettings());
        SetItems(new ItemCollection4<ChangeTrackingSettings>());
        ChangeTrackingSettings item = new ChangeTrackingSettings();
        GetItems().Add(item);
        // Starts with the index list containing 5 and a count of 1.
        SetIndexes(new List<int>() { 5 });
        SetCount(1);
        SetValue(StringDecoder.DecodeString(312901511), GetSettings().GetValues());
        SetValue(StringDecoder.DecodeString(312900062), GetItems().GetValues());
        SubscribeToChanges();
    }

    public CompositeSettings GetSettings()
    {
        return settings;
    }

    private void SetSettings(CompositeSettings value)
    {
        settings = value;
    }

    public ItemCollection4<ChangeTrackingSettings> GetItems()
    {
        return items;
    }

    internal void SetItems(ItemCollection4<ChangeTrackingSettings> value)
    {
        items = value;
    }

    public void SetCount(int value)
    {
        SetValue(StringDecoder.DecodeString(312901565), value);
    }

    internal override Dictionary<string, object> GetValues()
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        values.Add(StringDecoder.DecodeString(312901511), GetSettings().GetValues());
        values.Add(StringDecoder.DecodeString(312900062), GetItems().GetValues());
        // Indexes are copied into a new object list rather than stored as the List<int> itself.
        values.Add(StringDecoder.DecodeString(312901520), PdfValueSerializer.CopyToObjectList<int>(new List<object>(), GetIndexes()));
        values.Add(StringDecoder.DecodeString(312901565), GetCount());
        return values;
    }

    private void SubscribeToChanges()
    {
        // Both sources share one handler. If settings or items are later replaced through their
        // setters, the handler stays attached to the old objects.
        GetSettings().AddHandler(new EventHandler(this.OnSourceChanged));
        GetItems().AddHandler(new EventHandler(OnSourceChanged));
    }
}
