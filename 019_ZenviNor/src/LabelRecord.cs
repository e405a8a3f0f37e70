/// <summary>
/// Keeps a label cut from its input by dropping the first two characters, so input shorter than two
/// throws; IndexOf always returns 0, Accept does nothing, and ToString formats the name with the
/// label.
/// </summary>
internal sealed class LabelRecord : NumericFormatBase
{
    private string label;

    public override string GetName() => ResourceStrings2.GetString(-922801072);

    internal string GetLabel() => this.label;

    internal void SetLabel(string a) => this.label = a;

    public override int IndexOf(string a)
    {
        this.SetLabel(a.Substring(2));
        return 0;
    }

    public override void Accept(IDocumentState a)
    {
    }

    public override string ToString() => string.Format(ResourceStrings2.GetString(-922801113), (object)ResourceStrings2.GetString(-922801072), (object)this.GetLabel());
}
