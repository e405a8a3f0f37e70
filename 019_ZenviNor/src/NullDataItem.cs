/// <summary>
/// Does nothing when accepted, reports index 0 for any name, and prints the text separator followed
/// by the same string GetName returns.
/// </summary>
internal class NullDataItem : NumericFormatBase
{
    public override string GetName() => ResourceStrings2.GetString(-922797614);
    public override int IndexOf(string name) => 0;
    public override void Accept(IDocumentState context)
    {
    }
    public override string ToString()
    {
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797614);
    }
}
