/*
 * Holds a BmpSettingsPanel and a list of Setting items and mirrors their data into the base
 * class's keyed values. The constructor creates a panel and a one-item list, sets the identifiers
 * to {5} and the version to 1, and stores the panel's properties and the list's extracted sources
 * under two keys. It then subscribes OnChanged2 to changes on both. MergeSettings copies another
 * list into this one and refreshes the sources key. GetProperties builds a new four-entry
 * dictionary from the current state.
 */
using System;
using System.Collections.Generic;

[StringValue]
internal sealed partial class SettingsHolder : SettingsBase2
{
    //
    // Fields
    //
    private ItemList2<Setting> settings;

    private BmpSettingsPanel options;

    //
    // Constructors
    //
    public SettingsHolder() {
        // The options must be set first, because the SetValue call and RegisterHandlers below read
        // them through GetOptions.
        this.SetOptions(new BmpSettingsPanel());
        this.settings = new ItemList2<Setting>();
        Setting setting = new Setting();
        this.settings.AddItem(setting);
        this.SetIdentifiers(new System.Collections.Generic.List<int>
        {
            5
        });
        this.SetVersion(1);
        // These keys are the same ones GetProperties uses for the panel properties and the
        // sources.
        this.SetValue(ResourceStrings2.GetString(-923777904), this.GetOptions().GetProperties());
        this.SetValue(ResourceStrings2.GetString(-923775312), this.settings.ExtractSources());
        this.RegisterHandlers();
    }

    //
    // Methods
    //
    public BmpSettingsPanel GetOptions()
    {
        SettingsHolder holder = this;
        return holder.options;
    }

    private void SetOptions(BmpSettingsPanel value)
    {
        this.options = value;
    }

    public ItemList2<Setting> GetSettings()
    {
        SettingsHolder holder = this;
        return holder.settings;
    }

    /// <summary>
    /// Copies source's items into the existing list, so the handler attached to that list stays in
    /// place. It then stores source's extracted sources under the sources key.
    /// </summary>
    public void MergeSettings(ItemList2<Setting> source)
    {
        this.settings.CopyFrom(source);
        this.SetValue(ResourceStrings2.GetString(-923775312), source.ExtractSources());
    }

    public void SetVersion(int version)
    {
        this.SetValue(ResourceStrings2.GetString(-923777978), version);
    }

    /// <summary>
    /// Builds a new dictionary on every call. It holds the panel properties, the sources, the
    /// identifiers copied into a new List&lt;object&gt; by PdfValueEncoder.CopyToObjects, and the
    /// version, under the same key strings the setters use.
    /// </summary>
    internal override System.Collections.Generic.Dictionary<string, object> GetProperties()
    {
        System.Collections.Generic.Dictionary<string, object> dictionary = new 
            System.Collections.Generic.Dictionary<string, object>();
        dictionary.Add(ResourceStrings2.GetString(-923777904), GetOptions().GetProperties());
        dictionary.Add(ResourceStrings2.GetString(-923775312), this.settings.ExtractSources());
        dictionary.Add(ResourceStrings2.GetString(-923777941), PdfValueEncoder.CopyToObjects<int>(new System.Collections.Generic.List<object>(), GetIdentifiers()));
        dictionary.Add(ResourceStrings2.GetString(-923777978), GetVersion());
        return dictionary;
    }

    /// <summary>
    /// Changes on both the options panel and the settings list are reported to OnChanged2 through
    /// an EventHandler.
    /// </summary>
    private void RegisterHandlers()
    {
        this.GetOptions().AddHandler(new EventHandler(OnChanged2));
        this.GetSettings().AddHandler(new EventHandler(OnChanged2));
    }
}
