/// <summary>
/// Options backed by a ViewportLayout that is kept both as an object and, as its dictionary, under
/// one fixed key; both constructors subscribe OnSourceChanged to the layout's changes.
/// </summary>
[Label]
internal sealed class RectangleOptions : ImageOptionsBase2
{
    private ViewportLayout options;
    public RectangleOptions(System.Collections.Generic.Dictionary<string, object> values) : base(values)
    {
        // The values dictionary must hold the key with a Dictionary<string, object> value; a
        // missing key throws KeyNotFoundException, and a value of another type throws
        // InvalidCastException.
        this.SetOptions(new ViewportLayout((System.Collections.Generic.Dictionary<string, object>)values[StringTable.GetString(1522753163)]));
        this.SubscribeChanges();
    }
    public RectangleOptions(SelneNo.Rectangle bounds = default(SelneNo.Rectangle))
    {
        this.SetOptions(new ViewportLayout(bounds));
        // Writes the new layout's dictionary under the same key the dictionary constructor reads,
        // so both construction paths agree.
        this.SetOption(StringTable.GetString(1522753163), this.GetOptions().GetOptionsDictionary());
        this.SubscribeChanges();
    }
    public ViewportLayout GetOptions()
    {
        return this.options;
    }
    private void SetOptions(ViewportLayout value)
    {
        this.options = value;
    }
    private void SubscribeChanges()
    {
        this.GetOptions().AddHandler(new System.EventHandler(this.OnSourceChanged));
    }
}
