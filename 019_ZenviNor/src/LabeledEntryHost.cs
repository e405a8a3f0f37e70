/// <summary>
/// Holds a label, a stream loader and a collection of name entries that is created once in the
/// constructor. INamedEntry.GetValue and GetEntryList return that same collection, so a change made
/// through either one is seen through both. GetName inserts the label into a resource format
/// string. The label and the host stay null until SetLabel and SetHost are called.
/// </summary>
internal sealed class LabeledEntryHost : ComponentBase, INamedEntry, IStyleInfo
{
    private string label;

    private IStreamLoader host;

    private NameEntryCollection entries;

    public LabeledEntryHost(XmlBindingContext bindingContext, IStyleInfo style)
        : base(bindingContext, style, 3)
    {
        entries = new NameEntryCollection();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return string.Format(ResourceStrings2.GetString(-923509320), GetName6());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetName6()
    {
        return label;
    }

    internal void SetLabel(string value)
    {
        label = value;
    }

    IStringList2 INamedEntry.GetValue()
    {
        return entries;
    }

    public NameEntryCollection GetEntryList()
    {
        return entries;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IStreamLoader GetChild()
    {
        return host;
    }

    internal void SetHost(IStreamLoader value)
    {
        host = value;
    }
}
