/*
 * Holds export settings made of a DrawingSettings object and a list of ViewOptions, mirrored into
 * the base class's keyed values. The constructor seeds one default ViewOptions, passes a list
 * holding 5 to dvuh, sets level 1, then subscribes OnChanged2 to change events from both child
 * objects. GetProperties builds the same keyed entries again from the current objects.
 */
using System;
using System.Collections.Generic;

[StringValue]
internal sealed partial class ExportOptionsState : SettingsBase2
{
    private DrawingSettings header;
    private ItemList2<ViewOptions> dimensionStyle;

    public ExportOptionsState()
    {
        SetSettings(new DrawingSettings());
        SetItems(new ItemList2<ViewOptions>());
        ViewOptions item = new ViewOptions();
        GetItems().AddItem(item);
        dvuh(new List<int>{5});
        SetLevel(1);

        // These keyed entries are written once here; GetProperties reads the settings and items
        // afresh rather than returning these stored entries.
        this.SetValue(ResourceStrings2.GetString(-923777904), GetSettings().GetProperties());
        this.SetValue(ResourceStrings2.GetString(-923775312), GetItems().ExtractSources());
        DefineAspects();
    }

    public DrawingSettings GetSettings()
    {
        return this.header;
    }

    private void SetSettings(DrawingSettings value)
    {
        this.header = value;
    }

    public ItemList2<ViewOptions> GetItems()
    {
        return this.dimensionStyle;
    }

    internal void SetItems(ItemList2<ViewOptions> value)
    {
        this.dimensionStyle = value;
    }

    /// <summary>
    /// The level is written straight to the keyed store, and GetProperties reads it back through
    /// dvui.
    /// </summary>
    public void SetLevel(int value)
    {
        this.SetValue(ResourceStrings2.GetString(-923777978), value);
    }

    internal override Dictionary<string, object> GetProperties()
    {
        Dictionary<string, object> returnVal = new Dictionary<string, object>();
        returnVal.Add(ResourceStrings2.GetString(-923777904), this.GetSettings().GetProperties());
        returnVal.Add(ResourceStrings2.GetString(-923775312), this.GetItems().ExtractSources());
        // The ints returned by dvug are copied into a new object list.
        returnVal.Add(ResourceStrings2.GetString(-923777941), PdfValueEncoder.CopyToObjects<int>(new List<object>(), this.dvug()));
        returnVal.Add(ResourceStrings2.GetString(-923777978), this.dvui());
        return returnVal;
    }

    private void DefineAspects()
    {
        this.GetSettings().AddHandler(new EventHandler(this.OnChanged2));
        this.GetItems().AddHandler(new EventHandler(this.OnChanged2));
    }
}
