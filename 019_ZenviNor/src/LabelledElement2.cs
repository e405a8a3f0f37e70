/// <summary>
/// Joins a header collection and a list of entries under one styled component. GetName formats a
/// resource template with the header's text as the alias and the entries as the bounds. SetName
/// appends the given value to the entries rather than replacing anything.
/// </summary>
internal sealed class LabelledElement2 : ComponentBase, IStyledItem, IStyleInfo {
    private ObjectCollection header;
    private EntryCollection10 entries;
    public LabelledElement2(XmlBindingContext context, IStyleInfo parent) : base(context, parent, 1) {
        header = new ObjectCollection(this);
        entries = new WrappedSourceBlock(this);
    }
    public ObjectCollection GetHeader() {
        return header;
    }
    public void SetHeader(ObjectCollection value) {
        header = value;
    }
    public override string GetName() {
        string format = ResourceStrings2.GetString(-923509417);
        string alias = GetAlias();
        return string.Format(format, (object)alias, (object)GetBounds());
    }
    public override void SetName(string value) {
        entries.Add(value);
    }
    public string GetAlias() {
        return header.ToString();
    }
    public IStringList GetBounds() {
        return entries;
    }
}
